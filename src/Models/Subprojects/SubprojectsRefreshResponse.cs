using System.Collections.Generic;

namespace UPSClient_PCL.src.Models.Subprojects
{
    /// <summary>
    /// For each subproject sent, whether to refresh it.
    /// </summary>
    public class SubprojectsRefreshResponse
    {
        public List<SubprojectsRefresh> SubprojectsRefreshList { get; set; }
    }
}
