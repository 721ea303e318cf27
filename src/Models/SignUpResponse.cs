namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Token of the new account.
    /// </summary>
    public class SignUpResponse
    {
        public string Token { get; set; }
    }
}
