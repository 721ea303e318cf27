/*
 * Request body for the members calls, carrying Email, Token and an optional InsertList of members.
 */
using System.Collections.Generic;

namespace UPSClient_PCL
{
    public class MembersRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }

        public List<MembersResponse.MemberModel> InsertList { get; set; }
    }
}
