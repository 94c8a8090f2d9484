/*
 * Starts the game-center service with its id config and reports the result.
 */
using System;

namespace Valbezo
{
	public interface IUserGameCenter
	{
		void Initialize(IUserGameCenterConfig config, Action<EUserGameCenterResult> completionCallback);
	}
}
