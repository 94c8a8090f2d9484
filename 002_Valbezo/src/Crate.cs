using UnityEngine;

/// <summary>
/// A crate dropped in a mission; shooting it gives its reward to whoever listens to RewardEvent.
/// </summary>
public class Crate : MonoBehaviour
{
	public delegate void RewardHandler(Crate sender, CratePattern.ERewardType eRewardType, int amount);

	/// <summary>
	/// Static: raised for any crate.
	/// </summary>
	public static event RewardHandler RewardEvent;

	[SerializeField]
	private CratePattern.CrateCategory _category;

	public CratePattern.CrateCategory Category
	{
		get
		{
			return _category;
		}
	}
}
