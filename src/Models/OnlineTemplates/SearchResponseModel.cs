namespace UPSClient_PCL.Models.OnlineTemplates
{
    /// <summary>
    /// A template found: its name, category and image address.
    /// </summary>
    public class SearchResponseModel
    {
        public string Name { get; set; }
        public string Category { get; set; }
        public string ImageUrl { get; set; }
    }
}
