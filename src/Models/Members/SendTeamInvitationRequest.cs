namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The address invited to the team.
    /// </summary>
    public class SendTeamInvitationRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MemberEmail { get; set; }
    }
}
