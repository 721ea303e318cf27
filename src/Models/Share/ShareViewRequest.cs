namespace UPSClient_PCL.src.Models.Share
{
    /// <summary>
    /// A view of a file to share with the addresses in ToEmails.
    /// </summary>
    public class ShareViewRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string ToEmails { get; set; }
        public string Message { get; set; }
        public string FileId { get; set; }
        public string ProjectName { get; set; }
        public string ViewType { get; set; }
        public string ViewName { get; set; }
        public string AppCode { get; set; }
    }
}
