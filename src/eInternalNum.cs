/// <summary>
/// Internal counters kept by gs.ini.
/// </summary>
public enum eInternalNum
{
    kiInventoryVersion,
    kiOpenCount
}
