namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The member after the change.
    /// </summary>
    public class UpdateTeamMemberResponse
    {
        public GetTeamMembersInfoResponse.TeamMemberInfo TeamMemberInfo { get; set; }
    }
}
