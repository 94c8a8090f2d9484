using UnityEngine;

/// <summary>
/// Bonuses given by the skin of the player's ship.
/// </summary>
public class SkinShipProperties : MonoBehaviour
{
	[SerializeField]
	private bool _bonusUpgradeFireControl;

	public bool getBonusUpgradeFireControl()
	{
		return _bonusUpgradeFireControl;
	}
}
