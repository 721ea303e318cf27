namespace UPSClient_PCL.src.Models.Subprojects
{
    /// <summary>
    /// The master project whose subprojects are read.
    /// </summary>
    public class GetSubprojectsInfoRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string MasterProjectId { get; set; }
    }
}
