namespace UPSClient_PCL.src.Util
{
    /// <summary>
    /// Joins address parts with exactly one "/" between them.
    /// </summary>
    public static class UrlUtils
    {
        public static string JoinUrl(string baseUrl, string path)
        {
            return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
        }
    }
}
