namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Body posted to SignUp.
    /// </summary>
    public class SignUpRequest
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
