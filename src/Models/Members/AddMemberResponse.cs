namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The member added.
    /// </summary>
    public class AddMemberResponse
    {
        public GetTeamMembersInfoResponse.TeamMemberInfo MemberInfo { get; set; }
    }
}
