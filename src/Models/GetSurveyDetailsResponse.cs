namespace UPSClient_PCL.src.Models
{
    /// <summary>
    /// Whether to show the survey, and the details already given.
    /// </summary>
    public class GetSurveyDetailsResponse
    {
        public bool ShouldShowSurvey { get; set; }
        public AccountDetails AccountDetails { get; set; }
    }
}
