// Stand-in for the game's server (which can't be had here): a small HTTP server on 127.0.0.1 that answers
// the paths the game calls from seed.json (or the seed file that SERVER_SEED names) and keeps what the game
// posts in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using GameServerStandIn;

/// <summary>
/// The game server stand-in. Start it with <see cref="Start"/>, point the engine's GAME_SERVER (or
/// UnityWebRequest.ServerOverride) at <see cref="Url"/>, and <see cref="Stop"/> it at the end.
/// </summary>
public sealed class GameServer
{
    readonly HttpListener listener = new HttpListener();
    readonly CancellationTokenSource stopping = new CancellationTokenSource();
    readonly Routes routes;
    readonly object gate = new object();
    readonly List<string> requestLog = new List<string>();
    readonly Dictionary<string, int> hits = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    /// <summary>"http://127.0.0.1:PORT", no trailing slash.</summary>
    public string Url { get; }
    public int Port { get; }

    /// <summary>Lines written when something goes wrong (unknown path, bad request). Console by default.</summary>
    public Action<string> Log { get; set; } = line => Console.WriteLine("[GameServer] " + line);

    GameServer(int port, JsonObject seed)
    {
        Port = port;
        Url = "http://127.0.0.1:" + port;
        routes = new Routes(this, seed);
        listener.Prefixes.Add(Url + "/");
    }

    /// <summary>Starts the server on 127.0.0.1; port 0 picks a free loopback port.</summary>
    public static GameServer Start(int port = 0)
    {
        var seed = Resources.Seed();
        for (int attempt = 0; ; attempt++)
        {
            int p = port != 0 ? port : FreePort();
            var server = new GameServer(p, seed);
            try
            {
                server.listener.Start();
            }
            catch (HttpListenerException) when (port == 0 && attempt < 10)
            {
                continue;
            }
            server.Run();
            return server;
        }
    }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int p = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return p;
    }

    public void Stop()
    {
        if (stopping.IsCancellationRequested) return;
        stopping.Cancel();
        try { listener.Stop(); } catch (ObjectDisposedException) { }
        try { listener.Close(); } catch (ObjectDisposedException) { }
    }

    /// <summary>Test-facing switch: membership answers "not a member" unless this is set to true.</summary>
    public void SetMember(bool member) => routes.SetMember(member);

    /// <summary>How many requests reached a path ending with the given one (e.g. "burying/dance/submits").</summary>
    public int Hits(string pathEnd)
    {
        pathEnd = "/" + pathEnd.Trim('/');
        lock (gate) return hits.Where(h => h.Key.EndsWith(pathEnd, StringComparison.OrdinalIgnoreCase)).Sum(h => h.Value);
    }

    /// <summary>The log files uploaded so far (burying/dance/log/submit), oldest first.</summary>
    public IReadOnlyList<string> Logs => routes.Logs();

    /// <summary>"METHOD /path?query" of every request so far, oldest first.</summary>
    public IReadOnlyList<string> Requests
    {
        get { lock (gate) return requestLog.ToArray(); }
    }

    void Run()
    {
        Task.Run(async () =>
        {
            while (!stopping.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (stopping.IsCancellationRequested)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Serve(context));
            }
        });
    }

    void Serve(HttpListenerContext context)
    {
        var response = context.Response;
        try
        {
            var request = Request.Read(context.Request);
            Reply reply;
            try
            {
                reply = routes.Answer(request);
            }
            catch (Exception e)
            {
                Log("error answering " + request.Method + " " + request.Path + ": " + e.Message);
                reply = Reply.Json(500, new JsonObject { ["code"] = 500, ["msg"] = "server error: " + e.Message, ["data"] = null });
            }
            // Counted once answered, so a count seen by a test means the server's state already shows the request.
            lock (gate)
            {
                requestLog.Add(request.Method + " " + context.Request.Url.PathAndQuery);
                hits.TryGetValue(request.Path, out int n);
                hits[request.Path] = n + 1;
            }
            if (reply.Status == 404) Log("unknown path: " + request.Method + " " + context.Request.Url.PathAndQuery + (request.Host != null ? " (host " + request.Host + ")" : ""));
            response.StatusCode = reply.Status;
            response.ContentType = reply.ContentType;
            response.Headers["Date"] = DateTime.UtcNow.ToString("R");
            response.ContentLength64 = reply.Body.Length;
            response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
        }
        catch (Exception e)
        {
            if (!stopping.IsCancellationRequested) Log("request failed: " + e.Message);
        }
        finally
        {
            try { response.Close(); } catch (Exception) { }
        }
    }
}

namespace GameServerStandIn
{
    /// <summary>One request as the routes see it.</summary>
    internal sealed class Request
    {
        public string Method;
        public string Path;          // slashes collapsed, no trailing slash
        public string Host;          // X-Forwarded-Host: the host the game named
        public Dictionary<string, string> Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Body = "";
        public JsonNode Json;

        public static Request Read(HttpListenerRequest r)
        {
            var q = new Request { Method = r.HttpMethod.ToUpperInvariant() };
            string path = Uri.UnescapeDataString(r.Url.AbsolutePath);
            while (path.Contains("//")) path = path.Replace("//", "/");
            q.Path = path.Length > 1 ? path.TrimEnd('/') : path;
            foreach (string key in r.Headers.AllKeys) q.Headers[key] = r.Headers[key];
            q.Headers.TryGetValue("X-Forwarded-Host", out q.Host);
            var query = HttpUtility.ParseQueryString(r.Url.Query);
            foreach (string key in query.AllKeys) if (key != null) q.Query[key] = query[key];
            if (r.HasEntityBody)
            {
                using var ms = new MemoryStream();
                r.InputStream.CopyTo(ms);
                var bytes = ms.ToArray();
                string type = r.ContentType ?? "";
                if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
                {
                    q.Body = "(multipart, " + bytes.Length + " bytes)";
                    foreach (var field in Multipart.TextFields(bytes, type)) q.Form[field.Key] = field.Value;
                }
                else
                {
                    q.Body = Encoding.UTF8.GetString(bytes);
                    string trimmed = q.Body.TrimStart();
                    if (trimmed.StartsWith("{") || trimmed.StartsWith("["))
                    {
                        try { q.Json = JsonNode.Parse(q.Body); } catch (JsonException) { }
                    }
                    else if (q.Body.Contains('='))
                    {
                        var form = HttpUtility.ParseQueryString(q.Body);
                        foreach (string key in form.AllKeys) if (key != null) q.Form[key] = form[key];
                    }
                }
            }
            return q;
        }

        /// <summary>A field from the JSON body, the form or the query, in that order (null if absent).</summary>
        public string Field(string name)
        {
            if (Json is JsonObject o && o.TryGetPropertyValue(name, out var v) && v != null)
                return v is JsonValue jv && jv.TryGetValue(out string s) ? s : v.ToJsonString();
            if (Form.TryGetValue(name, out var f)) return f;
            if (Query.TryGetValue(name, out var qv)) return qv;
            return null;
        }

        public int IntField(string name, int fallback = 0)
        {
            var s = Field(name);
            return s != null && int.TryParse(s.Trim('"'), out int v) ? v : fallback;
        }

        /// <summary>The player the request is for (header player-id / playerid, or the body's playerId); null if none.</summary>
        public string Player
        {
            get
            {
                foreach (var key in new[] { "player-id", "playerid" })
                    if (Headers.TryGetValue(key, out var v) && !string.IsNullOrEmpty(v)) return v;
                return Field("playerId");
            }
        }
    }

    internal sealed class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body = Array.Empty<byte>();

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static Reply Json(int status, JsonNode node) =>
            new Reply { Status = status, Body = Encoding.UTF8.GetBytes(node == null ? "null" : node.ToJsonString(Options)) };

        public static Reply Text(string text, int status = 200) =>
            new Reply { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };

        public static Reply Bytes(byte[] bytes, string type) => new Reply { ContentType = type, Body = bytes };
    }

    internal static class Multipart
    {
        /// <summary>The fields of a multipart/form-data body; a file part (such as an uploaded log) gives its content as text.</summary>
        public static IEnumerable<KeyValuePair<string, string>> TextFields(byte[] body, string contentType)
        {
            int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (at < 0) yield break;
            string boundary = "--" + contentType.Substring(at + 9).Trim('"');
            string text = Encoding.UTF8.GetString(body);
            foreach (var part in text.Split(boundary))
            {
                int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headEnd < 0) continue;
                string head = part.Substring(0, headEnd);
                int n = head.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                if (n < 0) continue;
                int end = head.IndexOf('"', n + 6);
                string value = part.Substring(headEnd + 4);
                if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                yield return new KeyValuePair<string, string>(head.Substring(n + 6, end - n - 6), value);
            }
        }
    }

    internal static class Resources
    {
        static string Text(string name)
        {
            using var s = typeof(Resources).Assembly.GetManifestResourceStream(name);
            if (s == null) return null;
            using var r = new StreamReader(s, Encoding.UTF8);
            return r.ReadToEnd();
        }

        /// <summary>The seed: the file that the setting SERVER_SEED names, else the seed.json built in.</summary>
        public static JsonObject Seed()
        {
            string path = Environment.GetEnvironmentVariable("SERVER_SEED");
            string text = string.IsNullOrEmpty(path) ? Text("seed.json") : File.ReadAllText(path);
            return JsonNode.Parse(text, documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
        }
    }
}
