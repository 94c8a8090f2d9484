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

	[SerializeField]
	private CratePattern.ERewardType _rewardType;

	[SerializeField]
	private int _amount;

	public CratePattern.CrateCategory Category
	{
		get
		{
			return _category;
		}
	}

	/// <summary>
	/// The crate has been shot: its reward goes to the listeners.
	/// </summary>
	public void GiveReward()
	{
		if (RewardEvent != null)
		{
			RewardEvent(this, _rewardType, _amount);
		}
	}
}
