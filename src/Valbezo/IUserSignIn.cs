/*
 * Sign-in contract: sign in with a result callback, sign out, state and player name.
 */
using System;

namespace Valbezo
{
	public interface IUserSignIn
	{
		void SignIn(Action<EUserGameCenterResult> completionCallback);
		void SignOut();
		bool IsSignedIn { get; }
		string PlayerName { get; }
	}
}
