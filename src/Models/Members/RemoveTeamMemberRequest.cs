namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The member to remove from the team.
    /// </summary>
    public class RemoveTeamMemberRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MemberEmail { get; set; }
    }
}
