/*
 * Request body naming the user by Email and Token, plus the OrganizationID.
 */
namespace UPSWebSite.Api.Models
{
    public class CreateDrive365FolderRequest
    {
        public string Email { get; set; }

        public string Token { get; set; }

        public int OrganizationID { get; set; }
    }
}
