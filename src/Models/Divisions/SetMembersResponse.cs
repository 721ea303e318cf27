using System.Collections.Generic;

namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Errors of setting a division's members; empty or missing when they were set.
    /// </summary>
    public class SetMembersResponse
    {
        public List<string> Errors { get; set; }
    }
}
