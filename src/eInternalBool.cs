/// <summary>
/// Internal flags kept by gs.ini.
/// </summary>
public enum eInternalBool
{
    kbInventoryIsInit,
    kbNeedRebootClient
}
