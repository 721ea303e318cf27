namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The member whose password was reset.
    /// </summary>
    public class ResetMemberPasswordResponse
    {
        public GetTeamMembersInfoResponse.TeamMemberInfo TeamMemberInfo { get; set; }
    }
}
