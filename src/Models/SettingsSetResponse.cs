using System.Collections.Generic;

namespace UPSClient_PCL.Models
{
    /// <summary>
    /// The account's settings after the merge.
    /// </summary>
    public class SettingsSetResponse
    {
        public Dictionary<string, string> Settings { get; set; }
    }
}
