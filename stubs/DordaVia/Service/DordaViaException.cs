// Stand-in for the DordaVia back-office service client library: the error the service calls raise, with the service's status.
using System;
using DordaVia.Contracts.Data;

namespace DordaViaServicePCL
{
    public class DordaViaException : Exception
    {
        public DordaViaException(StatusCode statusCode, string message, Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
        }

        public StatusCode StatusCode { get; private set; }
    }
}
