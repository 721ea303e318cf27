using System.Collections.Generic;

namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Errors of the removal; empty when it was done.
    /// </summary>
    public class RemoveDivisionResponse
    {
        public List<string> Errors { get; set; }
    }
}
