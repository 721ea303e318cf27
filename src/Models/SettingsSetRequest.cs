using System.Collections.Generic;

namespace UPSClient_PCL.Models
{
    /// <summary>
    /// Settings to merge into the account's own.
    /// </summary>
    public class SettingsSetRequest
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
