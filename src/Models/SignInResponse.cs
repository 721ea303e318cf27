namespace UPSClient_PCL.src.Models
{
    /// <summary>
    /// Token of the signed-in account.
    /// </summary>
    public class SignInResponse
    {
        public string Token { get; set; }
    }
}
