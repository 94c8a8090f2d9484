namespace Valbezo
{
	/// <summary>
	/// Facade holding a platform PocketChangeDriver in _driver, plus the static singleton.
	/// </summary>
	public class PocketChange
	{
		#region Instance variables
		PocketChangeDriver _driver = null;

		// Singleton Access
		static PocketChange _instance = null;
		#endregion

		#region Initialization
		public PocketChange()
		{
		}

		public void Initialize()
		{
		}

		public void OpenShop()
		{
		}

		public void DisplayReward()
		{
		}

		public void RewardTokens()
		{
		}
		#endregion // Initialization
	}
}
