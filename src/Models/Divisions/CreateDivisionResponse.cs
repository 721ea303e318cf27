using System.Collections.Generic;

namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The new division, or the errors that kept it from being made.
    /// </summary>
    public class CreateDivisionResponse
    {
        public List<string> Errors { get; set; }
        public DivisionInformation Division { get; set; }
    }
}
