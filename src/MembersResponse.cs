/*
 * Members reply: a list of name-and-email entries, plus a message key and parameter.
 */
using System.Collections.Generic;

namespace UPSClient_PCL
{
    public class MembersResponse
    {
        public List<MemberModel> MembersList { get; set; }

        public string MessageKey { get; set; }
        public string MessageParam { get; set; }

        public class MemberModel
        {
            public string Name { get; set; }
            public string Email { get; set; }
        }
    }
}
