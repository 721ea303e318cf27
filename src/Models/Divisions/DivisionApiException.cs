using System;
using System.Collections.Generic;

namespace UPSClient_PCL.src.Models.Divisions
{
    /// <summary>
    /// Carries the errors of a division reply; the message joins them.
    /// </summary>
    public class DivisionApiException : Exception
    {
        public DivisionApiException(List<string> errors) : base(string.Join("; ", errors))
        {
            Errors = errors;
        }

        public List<string> Errors { get; set; }
    }
}
