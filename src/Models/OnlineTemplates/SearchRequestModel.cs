namespace UPSClient_PCL.Models.OnlineTemplates
{
    /// <summary>
    /// Text to search templates for, and its priority.
    /// </summary>
    public class SearchRequestModel
    {
        public string Query { get; set; }
        public int Priority { get; set; }
    }
}
