namespace UPSClient_PCL.Models
{
    /// <summary>
    /// A kit page: its app code and name.
    /// </summary>
    public class KitModel
    {
        public string AppCode { get; set; }
        public string Name { get; set; }
    }
}
