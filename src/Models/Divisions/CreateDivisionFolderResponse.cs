namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Id of the new folder.
    /// </summary>
    public class CreateDivisionFolderResponse
    {
        public string FolderId { get; set; }
    }
}
