namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Email and token pair of the account whose settings are read.
    /// </summary>
    public class SettingsRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
    }
}
