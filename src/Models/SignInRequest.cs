namespace UPSClient_PCL.src.Models
{
    /// <summary>
    /// Body posted to SignIn.
    /// </summary>
    public class SignInRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
