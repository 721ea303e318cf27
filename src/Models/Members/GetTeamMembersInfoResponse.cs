/*
 * Reply of the team-members call, whose nested TeamMemberInfo is also the member record in the
 * add, update and reset-password replies.
 */
using System.Collections.Generic;

namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The caller's team: its id and members.
    /// </summary>
    public class GetTeamMembersInfoResponse
    {
        public int TeamId { get; set; }
        public List<TeamMemberInfo> TeamMembers { get; set; }

        public class TeamMemberInfo
        {
            public string Name { get; set; }
            public string Email { get; set; }
            public string Role { get; set; }
        }
    }
}
