namespace Valbezo.Game
{
	public class UserSettingsSerialization
	{
		#region Variables
		private const float DELAY_WARNING = 5f;

		/// <summary>
		/// Static state: one current file path and one set of save and load times shared by all
		/// callers.
		/// </summary>
		static string currentFilePath;
		static float _lastSaveTime;
		static float _lastloadTime;

		static bool bUsePlayerPref = false;
		#endregion
	}
}
