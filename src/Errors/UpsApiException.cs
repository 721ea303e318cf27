using System;

namespace UPSClient_PCL.src.Errors
{
    /// <summary>
    /// Carries the service's error reply; the message is the reply's Message.
    /// </summary>
    public class UpsApiException : Exception
    {
        public UpsApiException(UpsApiErrorResponse errorResponse) : base(errorResponse.Message)
        {
            ErrorResponse = errorResponse;
        }

        public UpsApiErrorResponse ErrorResponse { get; set; }
    }
}
