using System.Collections.Generic;

namespace UPSClient_PCL.src.Models.Subprojects
{
    /// <summary>
    /// The subprojects the caller holds, to compare with the stored ones.
    /// </summary>
    public class SubprojectRefreshRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MasterProjectId { get; set; }
        public List<SubprojectInfoResponse> SubprojectsInfo { get; set; }
    }
}
