using System.Collections.Generic;

namespace UPSClient_PCL.src.Models.Subprojects
{
    /// <summary>
    /// The subprojects stored for a master project.
    /// </summary>
    public class GetSubprojectsInfoResponse
    {
        public List<SubprojectInfoResponse> SubprojectsInfo { get; set; }
    }
}
