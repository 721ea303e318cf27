namespace UPSWebSite.Api.Models
{
    /// <summary>
    /// Outcome of the organization folder request.
    /// </summary>
    public enum CreateDrive365FolderStatus
    {
        Created,
        AlreadyExists
    }
}
