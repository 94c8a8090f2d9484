/*
 * Has no members; a type implementing it takes on no obligation.
 */
namespace Valbezo
{
	public interface IUserGameCenteriOSConfig
	{
	}
}
