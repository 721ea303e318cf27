namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Name of the division to create.
    /// </summary>
    public class CreateDivisionRequest : BaseDivisionRequest
    {
        public string Name { get; set; }
    }
}
