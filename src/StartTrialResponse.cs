/*
 * Trial-start reply holding a StartTrialStatus value and a message.
 */
namespace UPSClient_PCL
{
    public class StartTrialResponse 
    {
        public StartTrialStatus Status { get; set; }

        public string Message { get; set; }
    }
}
