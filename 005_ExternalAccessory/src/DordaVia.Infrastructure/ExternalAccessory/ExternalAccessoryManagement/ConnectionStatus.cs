namespace DordaVia.Infrastructure.ExternalAccessory.ExternalAccessoryManagement
{
	/// <summary>
	/// Enum which indicates the state of the connection
	/// 
	/// Active = Connection is active
	/// Inactive = Connection is down
	/// Undefined = Connection state is undefined
	/// </summary>
	public enum ConnectionStatus
	{
		/// <summary>
		/// Active is 0, so an unset ConnectionStatus reads as Active.
		/// </summary>
		Active = 0,
		Inactive,
		Undefined
	}

	/// <summary>
	/// Delegate function signature to subscribe to for getting notifications if the connection
	/// is lost or reestablished.
	/// </summary>
	public delegate void ConnectionStatusChange(bool connectionOK);
}
