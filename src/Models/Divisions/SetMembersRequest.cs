namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The members a division is given.
    /// </summary>
    public class SetMembersRequest : BaseDivisionRequest
    {
        public int DivisionId { get; set; }
        public string[] MemberEmails { get; set; }
    }
}
