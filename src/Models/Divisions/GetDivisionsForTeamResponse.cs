using System.Collections.Generic;

namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The team's divisions, or the errors of the call.
    /// </summary>
    public class GetDivisionsForTeamResponse
    {
        public List<string> Errors { get; set; }
        public DivisionInformation[] Divisions { get; set; }
    }
}
