namespace UPSClient_PCL.src.Models
{
    /// <summary>
    /// The account's company size and industry.
    /// </summary>
    public class SetMoreDetailsRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string CompanySize { get; set; }
        public string Industry { get; set; }
    }
}
