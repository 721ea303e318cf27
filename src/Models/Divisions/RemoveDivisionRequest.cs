namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The division to remove, and what becomes of its files.
    /// </summary>
    public class RemoveDivisionRequest : BaseDivisionRequest
    {
        public int DivisionId { get; set; }
        public FilesActions FilesAction { get; set; }

        public enum FilesActions
        {
            Keep,
            Delete
        }
    }
}
