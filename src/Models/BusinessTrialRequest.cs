namespace UPSClient_PCL.src.Models
{
    /// <summary>
    /// Email and token pair of the account whose business trial is started or cancelled.
    /// </summary>
    public class BusinessTrialRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
    }
}
