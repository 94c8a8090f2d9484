/*
 * Chooses a platform driver for build-config queries and picks a graphics quality config for the
 * running device. The constructor must load the two lookup tables from a Resources text asset
 * before it resolves the current config, because GetGraphicConfig reads the dictionaries that
 * LoadGraphicConfigXml fills. Setting GraphConfigUsed also pushes the value into the game's
 * graphics settings.
 */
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
			// The native bridge only exists in the iOS player
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				_driver = new PlatformBrigeiOS();
			}
			else
			{
				_driver = new PlatformBrigeWin();
			}
			LoadGraphicConfigXml();
			GetGraphicConfig();
		}

		public static PlatformBridge Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PlatformBridge();
				}
				return _instance;
			}
		}

		// The config of a system found in neither table
		const ConfigList kDefaultGraphConfig = ConfigList.UltraHigh;
		const string kGraphicConfigResource = "GraphicConfig";

		public ConfigList GraphConfigUsed
		{
			get
			{
				return _CurrentGraphConfigUsed;
			}
			set
			{
				SetCurrentGraphicConfig(value);
			}
		}
		
		private void GetGraphicConfig()
		{
			// The device model table wins, and the graphics processor name is tried only when the
			// model is missing from it. A failed TryGetValue still writes default into the out
			// field, so the fallback below has to overwrite it.
			_bConfigGotForCurrentSystem = _settingsGraphConfigByDevice.TryGetValue(UnityEngine.SystemInfo.deviceModel, out _CurrentGraphConfigUsed)
				|| _settingsGraphConfigByGraphicProc.TryGetValue(UnityEngine.SystemInfo.graphicsDeviceName, out _CurrentGraphConfigUsed);
			if (!_bConfigGotForCurrentSystem)
			{
				_CurrentGraphConfigUsed = kDefaultGraphConfig;
			}
    	}	

		// The graphics presets follow the config from the next level load on
    	public void SetCurrentGraphicConfig(ConfigList config)
    	{
			_CurrentGraphConfigUsed = config;
			// The enum's numeric value is stored as the ideal graphics setting, so renumbering
			// ConfigList members changes what is stored.
			GalaxyConfig.inst.appScreen.graphics.ideal = (int)config;
			GraphConfigManagementBFF.GetConfigFromPlatform();
    	}
    	
    	
    	private void LoadGraphicConfigXml()
    	{
			_settingsGraphConfigByDevice = new Dictionary<string, ConfigList>();
			_settingsGraphConfigByGraphicProc = new Dictionary<string, ConfigList>();
			UnityEngine.TextAsset xml = UnityEngine.Resources.Load(kGraphicConfigResource) as UnityEngine.TextAsset;
			XMLElement root = XMLElement.Parse(xml.text);
			// Only the first Devices element and the first GraphicProcessors element are read.
			LoadEntries(root.GetChildren("Devices")[0], _settingsGraphConfigByDevice);
			LoadEntries(root.GetChildren("GraphicProcessors")[0], _settingsGraphConfigByGraphicProc);
    	}

		private void LoadEntries(XMLElement xmlEntries, Dictionary<string, ConfigList> dict)
		{
			foreach (XMLElement entry in xmlEntries.GetChildren("Entry"))
			{
				// A repeated name overwrites the earlier entry, so the last one in the file wins.
				// Enum.Parse throws if the config attribute is neither a ConfigList member name
				// nor a number.
				dict[entry.GetAttribute("name")] = (ConfigList)System.Enum.Parse(typeof(ConfigList), entry.GetAttribute("config"));
			}
		}
	    #endregion // Initialization

		#region Build config
		public bool IsPluginEnabled(string sPluginName)
		{
			return _driver.IsPluginEnabled(sPluginName);
		}

		public string GetBuildConfigVariable(string variableName)
		{
			return _driver.GetBuildConfigVariable(variableName);
		}

		public bool ContainsBuildConfigVariable(string variableName)
		{
			return _driver.ContainsBuildConfigVariable(variableName);
		}
		#endregion
	}
}
