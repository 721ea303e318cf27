namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The divisions a member is put into.
    /// </summary>
    public class SetDivisionsRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MemberEmail { get; set; }
        public int[] DivisionIds { get; set; }
    }
}
