using System;
using System.Threading.Tasks;

namespace DordaVia.Infrastructure.ExternalAccessory.ExternalAccessoryManagement
{
	/// <summary>
	/// Derived classes supply the device properties, connection handling and registration. This
	/// class adds Async wrappers around the synchronous registration calls and the status getter.
	/// </summary>
	public abstract class EAManagementBase : IEAManagement
	{
		/// <summary>
		/// The type of the getter
		/// </summary>
		public abstract ExternalAccessoryType ExternalAccessoryType { get; }

		/// <summary>
		/// The description of the getter
		/// </summary>
		public abstract string Description { get; }

		/// <summary>
		/// The version of the getter
		/// </summary>
		public abstract string Version { get; }

		/// <summary>
		/// If true, the terminal is registered.
		/// </summary>
		public abstract bool IsRegistered { get; }

		/// <summary>
		/// If this returns ConnectionStatus.Active, a connection is open to the payment terminal and the terminal is ready to use.
		/// If this returns ConnectionStatus.Inactive, no connection is open and it is not possible to use the payment terminal
		/// until a connection is open. Open the connection using OpenConnectionAsync().
		/// </summary>
		public abstract ConnectionStatus ConnectionStatus { get; }

		/// <summary>
		/// It is possible to first register a payment terminal before using it.
		/// When UseRegistrationKey is true, the registration key must be provided before allowing the use of a payment terminal.
		/// Only relevant if UseRegistration is true.
		/// </summary>
		public abstract bool InitialRegistrationRequired { get; }

		/// <summary>
		/// Open connection
		/// </summary>
		/// <returns>True if successful</returns>
		public abstract Task<bool> OpenConnectionAsync();

		/// <summary>
		/// Close connection if open
		/// </summary>
		/// <returns>True if successful</returns>
		public abstract Task<bool> CloseConnectionAsync();

		/// <summary>
		/// Register the payment terminal.
		/// This operation should only need to be performed once. Use IsRegistered to determine if registration is needed.
		/// <returns>True if successful</returns>
		/// </summary>
		public abstract bool RegisterDevice();

		/// <summary>
		/// Unregister the registered payment terminal.
		/// <returns>True if successful</returns>
		/// </summary>
		public abstract bool UnregisterDevice();

		/// <summary>
		/// Event to subscribe to
		/// </summary>
		public abstract event ConnectionStatusChange ConnectionStatusChange;

		public async Task<bool> RegisterDeviceAsync()
		{
			// Registration runs on a thread-pool thread, so a blocking device call stays off the
			// caller's thread.
			return await Task.Run(() => RegisterDevice());
		}

		public async Task<bool> UnregisterDeviceAsync()
		{
			return await Task.Run(() => UnregisterDevice());
		}

		public async Task<ConnectionStatus> ConnectionStatusGetAsync()
		{
			// This reads the property when the task runs, so the result is a snapshot that can
			// already be stale when awaited.
			return await Task.Run(() => ConnectionStatus);
		}

		/// <summary>
		/// The log delegate is stored as given, with no null check.
		/// </summary>
		protected EAManagementBase(Action<string> log)
		{
			this.log = log;
		}

		private readonly Action<string> log;
	}
}
