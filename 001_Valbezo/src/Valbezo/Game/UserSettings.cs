using System.Collections.Generic;
using UnityEngine;

namespace Valbezo.Game
{
	public class UserSettings
	{
		#region Variables
		private SaveData _saveData;
		private bool changeDone;
		private ESaveValbezoError resLoadInfo;

		// Singleton Access
		static UserSettings _instance = null;
		#endregion

		public delegate void EnvValueHasChangedCallBack(string key, object newvalue);

		/// <summary>
		/// Static event: handlers stay referenced until removed, so subscribers must unsubscribe.
		/// </summary>
		public static event EnvValueHasChangedCallBack EventValueHasChanged;

		#region Constructor
		public UserSettings()
		{
		}
		#endregion

		public static UserSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UserSettings();
				}
				return _instance;
			}
		}

		public SaveData SaveDataObject
		{
			set
			{
			}
		}

		public void GetEnvironnementDict(EEnvDict env, out Dictionary<string, object> dict)
		{
			// An out parameter must be assigned on every path, so callers must handle a null
			// dictionary.
			dict = null;
		}

		public void SetStoredValue(EEnvDict env, string key, string val)
		{
		}

		public void SetStoredValue(EEnvDict env, string key, Vector3 val)
		{
		}

		public void SetStoredValue(EEnvDict env, string key, float val)
		{
		}

		public void SetStoredValue(EEnvDict env, string key, int val)
		{
		}

		public void SetStoredValue(EEnvDict env, string key, bool val)
		{
		}

		// The music setting of the options screen
		public bool IsMusicOn
		{
			get
			{
				throw new System.NotImplementedException();
			}
		}

		// The player changed the default weapon layout
		public void MarkAsCustomized()
		{
			throw new System.NotImplementedException();
		}
	}
}
