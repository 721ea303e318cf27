namespace UPSClient_PCL.src.Models
{
    /// <summary>
    /// Gives SurveyClient the signed-in account's email and token; the library's caller
    /// implements it.
    /// </summary>
    public abstract class AbstractUserInformationProvider
    {
        public abstract string UpsEmail { get; }
        public abstract string UpsToken { get; }
    }
}
