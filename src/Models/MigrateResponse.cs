namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Whether the team was migrated, with the server's text.
    /// </summary>
    public class MigrateResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
