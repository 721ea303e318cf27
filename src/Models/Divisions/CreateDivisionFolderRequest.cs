namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The division that gets a folder.
    /// </summary>
    public class CreateDivisionFolderRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public int DivisionId { get; set; }
    }
}
