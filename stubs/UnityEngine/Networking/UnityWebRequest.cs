// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest and UnityWebRequestAsyncOperation (outside code, not available here).
// Real HTTP through HttpClient. Every request goes to UnityWebRequest.ServerOverride (default: the GAME_SERVER
// setting) keeping path and query, with the named host in X-Forwarded-Host; with no override only loopback hosts
// and local files are reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        const int DefaultTimeoutSeconds = 10;
        static string serverOverride;

        public static string ServerOverride
        {
            get { return serverOverride ?? Environment.GetEnvironmentVariable("GAME_SERVER"); }
            set { serverOverride = value; }
        }

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            AllowAutoRedirect = false,
            UseProxy = false,
            UseCookies = false,
            RequestHeaderEncodingSelector = (_, _) => Encoding.UTF8,
        }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly string method;
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile Dictionary<string, string> responseHeaders;
        volatile bool done, aborted, disposed;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = string.IsNullOrEmpty(method) ? "GET" : method.ToUpperInvariant();
        }

        public string url { get; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return !isNetworkError && responseCode >= 400; } }
        internal bool IsFinished { get { return done; } }
        // Bytes received over the reply's length; -1 before the request is sent, 1 when done.
        public float downloadProgress { get { return done ? 1f : contentLength > 0 ? (float)received / contentLength : started ? 0f : -1f; } }
        long received, contentLength;
        volatile bool started;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer() };
            request.uploadHandler = new UploadHandlerRaw(formData.data) { payloadType = formData.headers["Content-Type"] };
            return request;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var field in formFields) form.AddField(field.Key, field.Value);
            return Post(uri, form);
        }

        public static string EscapeURL(string s)
        {
            if (s == null) throw new ArgumentNullException(nameof(s));
            return WebUtility.UrlEncode(s);
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a request header with a null or empty name");
            if (value == null) throw new ArgumentException("Cannot set a request header with a null value");
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be changed");
            requestHeaders[name] = value;
        }

        public string GetResponseHeader(string name)
        {
            var headers = responseHeaders;
            return headers != null && name != null && headers.TryGetValue(name, out var value) ? value : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            var headers = responseHeaders;
            return headers == null ? null : new Dictionary<string, string>(headers, StringComparer.OrdinalIgnoreCase);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (disposed) throw new ObjectDisposedException(nameof(UnityWebRequest));
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; it cannot be sent again");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            started = true;
            var destination = Route(url, out var failure);
            if (destination == null)
            {
                Fail(failure);
                Finish();
            }
            else
            {
                Task.Run(Run);
            }
            return operation;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (operation != null && !done)
            {
                aborted = true;
                cancel.Cancel();
            }
            downloadHandler?.Dispose();
        }

        static Uri Route(string target, out string failure)
        {
            failure = "Malformed URL";
            if (string.IsNullOrEmpty(target)) return null;
            if (!target.Contains("://"))
            {
                if (Path.IsPathRooted(target)) return new Uri(Path.GetFullPath(target));
                target = "http://" + target;
            }
            if (!Uri.TryCreate(target, UriKind.Absolute, out var uri)) return null;
            if (uri.IsFile) return uri;
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                failure = "Unsupported protocol";
                return null;
            }
            var server = ServerOverride;
            if (!string.IsNullOrEmpty(server))
            {
                if (!Uri.TryCreate(server, UriKind.Absolute, out var baseUri)) return null;
                // The override's own path is kept as a prefix. With an override whose path is
                // /api/ and a url whose path and query are /a?b=1, the request goes to /api/a?b=1
                // on the override's host and port.
                return new Uri(baseUri.GetLeftPart(UriPartial.Authority) + baseUri.AbsolutePath.TrimEnd('/') + uri.PathAndQuery);
            }
            if (uri.IsLoopback) return uri;
            failure = "Cannot resolve destination host";
            return null;
        }

        async Task Run()
        {
            try
            {
                // Unity treats a timeout of 0 as no limit. Here, 0 or less falls back to
                // DefaultTimeoutSeconds, so a request with no timeout set is cancelled after 10
                // seconds.
                cancel.CancelAfter(TimeSpan.FromSeconds(timeout > 0 ? timeout : DefaultTimeoutSeconds));
                string target = url, verb = method;
                byte[] body = uploadHandler?.payload;
                for (int redirects = 0; ; redirects++)
                {
                    var destination = Route(target, out var failure);
                    if (destination == null)
                    {
                        Fail(failure);
                        return;
                    }
                    if (destination.IsFile)
                    {
                        ReadFile(destination.LocalPath);
                        return;
                    }
                    using var message = new HttpRequestMessage(new HttpMethod(verb), destination);
                    var original = new Uri(target.Contains("://") ? target : "http://" + target);
                    // The header is added only when the routed authority differs from the named
                    // one, so a loopback request with no override carries none.
                    if (original.Authority != destination.Authority) message.Headers.TryAddWithoutValidation("X-Forwarded-Host", original.Authority);
                    requestHeaders.TryGetValue("Content-Type", out var contentType);
                    if (body != null || contentType != null)
                    {
                        message.Content = new ByteArrayContent(body ?? Array.Empty<byte>());
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? uploadHandler?.payloadType ?? "application/octet-stream");
                    }
                    foreach (var header in requestHeaders)
                    {
                        if (header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                            message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    using var response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                    int code = (int)response.StatusCode;
                    if (code >= 300 && code < 400 && code != 304 && response.Headers.Location != null && redirects < 32)
                    {
                        target = new Uri(original, response.Headers.Location).ToString();
                        if (code == 303 || ((code == 301 || code == 302) && verb == "POST"))
                        {
                            verb = "GET";
                            body = null;
                        }
                        continue;
                    }
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var header in response.Headers.Concat(response.Content.Headers))
                        headers[header.Key] = string.Join(", ", header.Value);
                    responseCode = code;
                    responseHeaders = headers;
                    contentLength = response.Content.Headers.ContentLength ?? 0;
                    using (var stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        var buffer = new byte[81920];
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                        {
                            downloadHandler?.Receive(buffer, read);
                            received += read;
                        }
                    }
                    if (code >= 400) error = "HTTP/1.1 " + code + " " + response.ReasonPhrase;
                    return;
                }
            }
            catch (OperationCanceledException)
            {
                Fail(aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                Fail(e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound
                    ? "Cannot resolve destination host" : "Cannot connect to destination host");
            }
            catch (Exception e)
            {
                Fail(e.Message);
            }
            finally
            {
                Finish();
            }
        }

        void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                Fail("Cannot connect to destination host");
                return;
            }
            var bytes = File.ReadAllBytes(path);
            downloadHandler?.Receive(bytes, bytes.Length);
            responseCode = 200;
        }

        void Fail(string message)
        {
            isNetworkError = true;
            error = message;
        }

        void Finish()
        {
            done = true;
            operation.SetDone();
        }
    }
}
