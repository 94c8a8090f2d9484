/*
 * Empty interface: implementing it adds no member to a config type.
 */
namespace Valbezo
{
	public interface IUserGameCenterGameCircleConfig
	{
	}
}
