/*
 * Enumerates payment terminal models, with None as the zero default.
 */
namespace DordaVia.Infrastructure.ExternalAccessory.EFT
{
	public enum DeviceType
	{
		None = 0,
		VerifoneVX600,
		VerifonePoint,
		IngenicoIsmp,
		Swiff,
		HandpointMPED400,
		HandpointPPAD1
	}
}
