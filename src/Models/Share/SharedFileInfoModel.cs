namespace UPSClient_PCL.Models.Share
{
    /// <summary>
    /// Who shared a file with whom, and the file id.
    /// </summary>
    public class SharedFileInfoModel
    {
        public string ToEmail { get; set; }
        public string FromEmail { get; set; }
        public string Drive365FileId { get; set; }
    }
}
