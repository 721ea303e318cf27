namespace UPSClient_PCL.src.Models.Share
{
    /// <summary>
    /// A file to share with one address.
    /// </summary>
    public class ShareRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string FileId { get; set; }
        public string ToEmail { get; set; }
        public string Message { get; set; }
    }
}
