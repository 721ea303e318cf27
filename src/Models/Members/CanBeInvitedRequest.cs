namespace UPSClient_PCL.src.Models.Members
{
    /// <summary>
    /// The address asked about.
    /// </summary>
    public class CanBeInvitedRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MemberEmail { get; set; }
    }
}
