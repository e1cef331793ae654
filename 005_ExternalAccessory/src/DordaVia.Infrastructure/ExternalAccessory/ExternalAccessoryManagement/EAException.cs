using System;

namespace DordaVia.Infrastructure.ExternalAccessory.ExternalAccessoryManagement
{
	/// <summary>
	/// EAException is used to allow non-abstract implementations of IEAManagement to throw exceptions of this type.
	/// </summary>
	public class EAException : Exception
	{
		public enum EAStatusCode
		{
			Unknown = 0,
			DeviceIsBusy,
			UnknownEAManagent
		}

		/// <summary>
		/// This has a public setter, so it can be changed after construction, including by code
		/// that catches the exception.
		/// </summary>
		public EAStatusCode StatusCode { get; set; }

		/// <summary>
		/// Constructor of the EAException class.
		/// </summary>
		/// <param name="statusCode">The status code (enum EAStatusCode) of the error</param>
		/// <param name="innerException">The exception handled by this EAException</param>
		public EAException(EAStatusCode statusCode, Exception innerException = null) : base($"EAException, code {statusCode.ToString()}", innerException)
		{
			// The message already names the code, for example "EAException, code DeviceIsBusy";
			// StatusCode keeps that code in typed form for handlers.
			StatusCode = statusCode;
		}
	}
}
