/*
 * JSON body posted to start a trial: Email, Token and Product.
 */
namespace UPSClient_PCL
{
    public class StartTrialRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string Product { get; set; }
    }
}
