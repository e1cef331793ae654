namespace DordaVia.Infrastructure.ExternalAccessory.ExternalAccessoryManagement
{
	/// <summary>
	/// Classification of type of getter
	/// 
	/// Demo = Demo/example getter
	/// VerifonePoint = Verifone Point
	/// PayEx = PayEx payment terminal
	/// </summary>
	public enum ExternalAccessoryType
	{
		/// <summary>
		/// Unknown is 0, the value of any unset ExternalAccessoryType.
		/// </summary>
		Unknown = 0,
		Demo,
		VerifonePoint,
		PayEx,
	}
}
