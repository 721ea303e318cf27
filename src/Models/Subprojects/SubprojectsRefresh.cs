namespace UPSClient_PCL.src.Models.Subprojects
{
    /// <summary>
    /// Whether one subproject should be refreshed.
    /// </summary>
    public class SubprojectsRefresh
    {
        public string SubprojectId { get; set; }
        public bool ShouldRefresh { get; set; }
    }
}
