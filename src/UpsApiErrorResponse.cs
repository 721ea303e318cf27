/*
 * Describes an error reply whose message and details default to empty values, never null.
 */
namespace UPSClient_PCL.src
{
    public class UpsApiErrorResponse
    {
        public string Message {get; set;} = "";
        public string[] ErrorDetails {get; set;} = new string[0];
        public bool IsLangKey { get; set; }
    }
}
