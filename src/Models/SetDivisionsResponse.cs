namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The team's divisions after the change.
    /// </summary>
    public class SetDivisionsResponse
    {
        public DivisionInformation[] Divisions { get; set; }
    }
}
