/*
 * Result given to game-center callbacks; UserGameCenteriOS reports its failures as
 * ServiceUnavailable.
 */
namespace Valbezo
{
	public enum EUserGameCenterResult
	{
		UGCR_OK,
		UGCR_NotAvailableOS,
		UGCR_ServiceUnavailable
	}
}
