using System.Collections.Generic;

namespace UPSClient_PCL.src.Models.Subprojects
{
    /// <summary>
    /// The subprojects to store for a master project.
    /// </summary>
    public class SaveSubprojectsInfoRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MasterProjectId { get; set; }
        public List<SubprojectInfoResponse> SubprojectsInfo { get; set; }
    }
}
