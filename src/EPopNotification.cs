/// <summary>
/// Setting changes the shown popups are told about.
/// </summary>
public enum EPopNotification
{
	SOUND_VALUE_CHANGED,
	MUSIC_VALUE_CHANGED
}
