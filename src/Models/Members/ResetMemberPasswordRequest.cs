namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The member whose password is reset.
    /// </summary>
    public class ResetMemberPasswordRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MemberEmail { get; set; }
    }
}
