namespace UPSClient_PCL.src.Models.Share
{
    /// <summary>
    /// The file and the address asked about.
    /// </summary>
    public class IsFileSharedWithRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string FileId { get; set; }
        public string ToEmail { get; set; }
    }
}
