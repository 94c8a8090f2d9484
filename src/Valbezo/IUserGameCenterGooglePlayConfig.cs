/*
 * Declares no members, so implementing it requires nothing more of a type.
 */
namespace Valbezo
{
	public interface IUserGameCenterGooglePlayConfig
	{
	}
}
