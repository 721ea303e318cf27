namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The member to add to the team.
    /// </summary>
    public class AddMemberRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string Name { get; set; }
        public string MemberEmail { get; set; }
        public string Role { get; set; }
    }
}
