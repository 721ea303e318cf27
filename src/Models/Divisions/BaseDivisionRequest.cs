namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Credentials and app secret sent with every division call.
    /// </summary>
    public class BaseDivisionRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string AppSecret { get; set; }
    }
}
