/*
 * Writes a SaveData to a binary file in the persistent data path and reads it back. A missing file
 * or one that cannot be read comes back as an error code rather than an exception. Save and Load
 * each log a warning when they are called again within five seconds of their own previous call;
 * the warning is only logged and never stops the operation. Load deserializes through
 * VersionDeserializationBinder so types are resolved in the running game.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Valbezo.Game
{
	public class UserSettingsSerialization
	{
		#region Variables
		private const float DELAY_WARNING = 5f;
		public const string kFileName = "UserSettings";

		/// <summary>
		/// Static state: one current file path and one set of save and load times shared by all
		/// callers.
		/// </summary>
		static string currentFilePath;
		static float _lastSaveTime;
		static float _lastloadTime;

		static bool bUsePlayerPref = false;
		#endregion

		// The file sits in the persistent data path as it is when the call is made.
		static void SetFilePath()
		{
			currentFilePath = Path.Combine(Application.persistentDataPath, kFileName + ".dat");
		}

		public static void Save(SaveData saveData)
		{
			// The `> 0f` test skips the warning on the first save, since the field starts at zero;
			// saves at 10 s and 12 s differ by 2, which is under 5, so the second one logs.
			if (_lastSaveTime > 0f && Time.realtimeSinceStartup - _lastSaveTime < DELAY_WARNING)
			{
				UnityEngine.Debug.LogWarning("UserSettingsSerialization: saved again within " + DELAY_WARNING + " s");
			}
			_lastSaveTime = Time.realtimeSinceStartup;

			SetFilePath();
			// FileMode.Create truncates any existing file, so each save replaces the previous one
			// whole.
			using (Stream stream = File.Open(currentFilePath, FileMode.Create))
			{
				new BinaryFormatter().Serialize(stream, saveData);
			}
		}

		public static ESaveValbezoError Load(out SaveData saveData)
		{
			if (_lastloadTime > 0f && Time.realtimeSinceStartup - _lastloadTime < DELAY_WARNING)
			{
				UnityEngine.Debug.LogWarning("UserSettingsSerialization: loaded again within " + DELAY_WARNING + " s");
			}
			_lastloadTime = Time.realtimeSinceStartup;

			saveData = null;
			SetFilePath();
			// A missing file returns FILE_NOT_FOUND with saveData left null; only an exception
			// while opening or deserializing gives CORRUPTED.
			if (!File.Exists(currentFilePath))
			{
				return ESaveValbezoError.E_SAVE_ERROR_FILE_NOT_FOUND;
			}
			try
			{
				using (Stream stream = File.OpenRead(currentFilePath))
				{
					BinaryFormatter bformatter = new BinaryFormatter();
					bformatter.Binder = new VersionDeserializationBinder();
					saveData = (SaveData)bformatter.Deserialize(stream);
				}
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning("UserSettingsSerialization: unreadable save " + currentFilePath + ": " + e.Message);
				return ESaveValbezoError.E_SAVE_ERROR_CORRUPTED;
			}
			return ESaveValbezoError.E_SAVE_ERROR_NONE;
		}
	}
}
