namespace UPSClient_PCL.src.Models.Share
{
    /// <summary>
    /// Who shared the file with whom, and the file id.
    /// </summary>
    public class GetSharedFileInfoResponse
    {
        public string ToEmail { get; set; }
        public string FromEmail { get; set; }
        public string Drive365FileId { get; set; }
    }
}
