using System.Collections.Generic;

namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The account's settings by name.
    /// </summary>
    public class SettingsResponse
    {
        public Dictionary<string, string> Settings { get; set; }
    }
}
