namespace UPSClient_PCL.src.Models.Share
{
    /// <summary>
    /// The share asked about, by its external id.
    /// </summary>
    public class GetSharedFileInfoRequest
    {
        public string ExternalId { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }
    }
}
