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

		// The object told about rewards
		object _delegate = null;
		#endregion

		#region Initialization
		public PocketChange()
		{
		}

		public static PocketChange Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PocketChange();
				}
				return _instance;
			}
		}

		public void SetDelegate(object rewardDelegate)
		{
			_delegate = rewardDelegate;
		}

		/// <summary>
		/// No platform has a PocketChange driver: without one nothing is set up.
		/// </summary>
		public void Initialize()
		{
			if (_driver != null)
			{
				_driver.Initialize();
			}
		}

		public void OpenShop()
		{
			if (_driver != null)
			{
				_driver.OpenShop();
			}
		}

		public void DisplayReward()
		{
			if (_driver != null)
			{
				_driver.DisplayReward();
			}
		}

		public void RewardTokens()
		{
			if (_driver != null)
			{
				_driver.RewardTokens();
			}
		}
		#endregion // Initialization
	}
}
