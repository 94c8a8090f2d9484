using Valbezo.Utils;
using System.Collections.Generic;
using Valbezo.Game;
using Valbezo.NetworkTask;

namespace Valbezo
{
	public class PlatformBridge 
	{
		#region Instance variables
		private IPlatformBridge _driver = null;
		private bool _bConfigGotForCurrentSystem;
		
		private ConfigList _CurrentGraphConfigUsed;
		/// <summary>
		/// Graphics configs are kept in two tables, one keyed by device and one by graphics
		/// processor. LoadEntries fills whichever dictionary it is given.
		/// </summary>
		private Dictionary<string, ConfigList>  _settingsGraphConfigByDevice;
		private Dictionary<string, ConfigList>  _settingsGraphConfigByGraphicProc;

		// Singleton Access
		static PlatformBridge _instance = null;
		#endregion

		#region Initialization
		public PlatformBridge()
		{
		}

		public ConfigList GraphConfigUsed
		{
			set
			{
			}
		}
		
		private void GetGraphicConfig()
		{
    	}	

    	public void SetCurrentGraphicConfig(ConfigList config)
    	{
    	}
    	
    	
    	private void LoadGraphicConfigXml()
    	{
    	}

		private void LoadEntries(XMLElement xmlEntries, Dictionary<string, ConfigList> dict)
		{
		}
	    #endregion // Initialization
	}
}
