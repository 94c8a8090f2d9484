using System;

namespace Valbezo
{
	public interface IUserSignIn
	{
		void SignIn(Action<EUserGameCenterResult> completionCallback);
		void SignOut();
	}
}
