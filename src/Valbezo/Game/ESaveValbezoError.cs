namespace Valbezo.Game
{
	// The result of reading the save file.
	public enum ESaveValbezoError
	{
		E_SAVE_ERROR_NONE,
		E_SAVE_ERROR_FILE_NOT_FOUND,
		E_SAVE_ERROR_CORRUPTED
	}
}
