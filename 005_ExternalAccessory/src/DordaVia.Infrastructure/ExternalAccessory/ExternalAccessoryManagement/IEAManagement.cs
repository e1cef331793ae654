using System;
using System.Threading.Tasks;

namespace DordaVia.Infrastructure.ExternalAccessory.ExternalAccessoryManagement
{
	/// <summary>
	/// Contract for managing one external accessory. Connection is exposed only in Async form,
	/// while registration and status have both synchronous and Async forms.
	/// </summary>
	public interface IEAManagement
	{
		/// <summary>
		/// The type of device, geter, this implementation took care of...
		/// </summary>
		ExternalAccessoryType ExternalAccessoryType { get; }

		/// <summary>
		/// The description of the getter
		/// </summary>
		string Description { get; }

		/// <summary>
		/// The version of the getter
		/// </summary>
		string Version { get; }

		/// <summary>
		/// If true, the terminal is registered.
		/// </summary>
		bool IsRegistered { get; }

		/// <summary>
		/// If this returns ConnectionStatus.Active, a connection is open to the payment terminal and the terminal is ready to use.
		/// If this returns ConnectionStatus.Inactive, no connection is open and it is not possible to use the payment terminal
		/// until a connection is open. Open the connection using OpenConnectionAsync().  
		/// </summary>
		ConnectionStatus ConnectionStatus { get; }

		/// <summary>
		/// It is possible to first register a payment terminal before using it.
		/// When UseRegistrationKey is true, the registration key must be provided before allowing the use of a payment terminal.
		/// Only relevant if UseRegistration is true.
		/// </summary>
		bool InitialRegistrationRequired { get; }

		/// <summary>
		/// Open a connection.
		/// </summary>
		/// <returns>True if successful</returns>
		Task<bool> OpenConnectionAsync();

		/// <summary>
		/// Close the connection if it is open
		/// </summary>
		/// <returns>True if successful</returns>
		Task<bool> CloseConnectionAsync();

		/// <summary>
		/// Register the payment terminal.
		/// This operation should only need to be performed once. Use IsRegistered to determine if registration is needed.
		/// <returns>True if successful</returns>
		/// </summary>
		bool RegisterDevice();

		/// <summary>
		/// Unregister the registered payment terminal.
		/// <returns>True if successful</returns>
		/// </summary>
		bool UnregisterDevice();

		/// <summary>
		/// Async variation of RegistryDevice
		/// <see cref="RegisterDevice"/>
		/// </summary>
		/// <returns></returns>
		Task<bool> RegisterDeviceAsync();

		/// <summary>
		/// Async variation of UnregistryDevice
		/// <see cref="UnregisterDevice"/>
		/// </summary>
		/// <returns></returns>
		Task<bool> UnregisterDeviceAsync();

		/// <summary>
		/// Async variation of the ConnectionStatus.
		/// </summary>
		/// <returns></returns>
		Task<ConnectionStatus> ConnectionStatusGetAsync();

		/// <summary>
		/// Event to subscribe to
		/// </summary>
		event ConnectionStatusChange ConnectionStatusChange;

	}
}
