namespace Valbezo.Game
{
	// The sections of the save: each holds its own values by name.
	public enum EEnvDict
	{
		E_ENV_DICT_SETTINGS,
		E_ENV_DICT_GAMEPLAY
	}
}
