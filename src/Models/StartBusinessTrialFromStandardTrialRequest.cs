namespace UPSClient_PCL.src.Models
{
    /// <summary>
    /// Email and token pair of the account whose trial becomes a business trial.
    /// </summary>
    public class StartBusinessTrialFromStandardTrialRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
    }
}
