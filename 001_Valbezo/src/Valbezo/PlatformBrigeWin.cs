using UnityEngine;
using Valbezo.Utils;

namespace Valbezo
{
	public class PlatformBrigeWin : IPlatformBridge 
	{
	    #region Instance variables
		/// <summary>
		/// Starts null. This class declares no native calls.
		/// </summary>
		private SimpleBuildConfigXmlParser buildConfigParser = null;
	    #endregion

		public PlatformBrigeWin()
	    {

	    }
	}
}
