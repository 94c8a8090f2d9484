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

		public const string kMusicOnKey = "IsMusicOn";
		public const string kCustomizedKey = "WeaponLayoutCustomized";
		#endregion

		public delegate void EnvValueHasChangedCallBack(string key, object newvalue);

		/// <summary>
		/// Static event: handlers stay referenced until removed, so subscribers must unsubscribe.
		/// </summary>
		public static event EnvValueHasChangedCallBack EventValueHasChanged;

		#region Constructor
		public UserSettings()
		{
			_instance = this;
			Load();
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
				_saveData = value;
			}
		}

		// Reads the save file back; a missing or unreadable file gives empty settings.
		public void Load()
		{
			SaveData saveData;
			resLoadInfo = UserSettingsSerialization.Load(out saveData);
			SaveDataObject = resLoadInfo == ESaveValbezoError.E_SAVE_ERROR_NONE ? saveData : new SaveData();
			changeDone = false;
		}

		// Writes the save file when a value changed since the last write, or always when writeNow.
		public void Save(bool writeNow)
		{
			if (writeNow || changeDone)
			{
				UserSettingsSerialization.Save(_saveData);
				changeDone = false;
			}
		}

		public void GetEnvironnementDict(EEnvDict env, out Dictionary<string, object> dict)
		{
			dict = _saveData.GetEnvDict(env);
		}

		// The stored value, or null when there is none.
		public object GetStoredValue(EEnvDict env, string key)
		{
			object val;
			_saveData.GetEnvDict(env).TryGetValue(key, out val);
			return val;
		}

		public void SetStoredValue(EEnvDict env, string key, string val)
		{
			SetValue(env, key, val, val);
		}

		public void SetStoredValue(EEnvDict env, string key, Vector3 val)
		{
			SetValue(env, key, new Vector3Serializable(val), val);
		}

		public void SetStoredValue(EEnvDict env, string key, float val)
		{
			SetValue(env, key, val, val);
		}

		public void SetStoredValue(EEnvDict env, string key, int val)
		{
			SetValue(env, key, val, val);
		}

		public void SetStoredValue(EEnvDict env, string key, bool val)
		{
			SetValue(env, key, val, val);
		}

		// The stored value, or defaultValue when the key was never stored.
		public T GetStoredValue<T>(EEnvDict env, string key, T defaultValue)
		{
			Dictionary<string, object> dict;
			GetEnvironnementDict(env, out dict);
			object val;
			return dict.TryGetValue(key, out val) ? (T)val : defaultValue;
		}

		// Listeners are told only when the stored value differs from the one held.
		private void SetValue(EEnvDict env, string key, object stored, object val)
		{
			Dictionary<string, object> dict;
			GetEnvironnementDict(env, out dict);
			object old;
			if (dict.TryGetValue(key, out old) && stored.Equals(old))
			{
				return;
			}
			dict[key] = stored;
			changeDone = true;
			if (EventValueHasChanged != null)
			{
				EventValueHasChanged(key, val);
			}
		}

		// The music setting of the options screen
		public bool IsMusicOn
		{
			get
			{
				Dictionary<string, object> dict;
				GetEnvironnementDict(EEnvDict.E_ENV_DICT_SETTINGS, out dict);
				object isMusicOn;
				return !dict.TryGetValue(kMusicOnKey, out isMusicOn) || (bool)isMusicOn;
			}
		}

		// A volume saved by the options screen; without one, the music setting (1 when on, 0 when off)
		public float GetVolume(string key)
		{
			return GetStoredValue(EEnvDict.E_ENV_DICT_SETTINGS, key, IsMusicOn ? 1f : 0f);
		}

		// The player changed the default weapon layout
		public void MarkAsCustomized()
		{
			SetStoredValue(EEnvDict.E_ENV_DICT_SETTINGS, kCustomizedKey, true);
		}
	}
}
