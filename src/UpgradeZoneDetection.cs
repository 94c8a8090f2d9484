/// <summary>
/// The stealth item: it shortens the long press that loads a power.
/// </summary>
public class UpgradeZoneDetection : GameplayItem
{
	public float AudioRatio = 1f;

	public override ItemName Name()
	{
		return ItemName.STEALTH;
	}
}
