namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The member whose role is changed, and the new role.
    /// </summary>
    public class UpdateTeamMemberRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MemberEmail { get; set; }
        public string Role { get; set; }
    }
}
