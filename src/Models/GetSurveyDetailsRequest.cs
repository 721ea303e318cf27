namespace UPSClient_PCL.src.Models
{
    /// <summary>
    /// Email and token pair of the account asked about.
    /// </summary>
    public class GetSurveyDetailsRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
    }
}
