namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// Email and token pair of the account whose team is read.
    /// </summary>
    public class GetTeamMembersInfoRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
    }
}
