// Stand-in for IPV6Tools, a third-party helper that rewrites URLs for IPv6-only networks (outside code, not available here).
// The network here is not IPv6-only, so a URL is used as it is.
public static class IPV6Tools
{
    public static string FinalUrl(string url)
    {
        return url;
    }
}
