/*
 * Request shape holding only an Email and a Token.
 */
namespace UPSClient_PCL
{
    public class SubscriptionRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
    }
}
