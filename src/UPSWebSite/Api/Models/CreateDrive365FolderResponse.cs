/*
 * Folder reply: a status, a message and a public Drive365FolderId field.
 */
namespace UPSWebSite.Api.Models
{
    public class CreateDrive365FolderResponse
    {
        public CreateDrive365FolderStatus Status { get; set; }

        public string Message { get; set; }

        public string Drive365FolderId;
    }
}
