using System;

namespace UPSClient_PCL.src.Models.Subprojects
{
    /// <summary>
    /// A subproject and when it last changed.
    /// </summary>
    public class SubprojectInfoResponse
    {
        public string SubprojectId { get; set; }
        public string Name { get; set; }
        public DateTime LastModified { get; set; }
    }
}
