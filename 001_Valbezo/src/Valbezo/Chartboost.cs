using System;

namespace Valbezo
{
	/// <summary>
	/// Interstitial provider that forwards to the platform ChartboostDriver held in _driver.
	/// </summary>
	public class Chartboost : IAdsInterstialProvider
	{
		// Singleton Access
		static Chartboost _instance = null;

		// Store a reference to our native driver object
		ChartboostDriver _driver;

		/// <summary>
		/// Chartboost Constructor
		/// </summary>
		public Chartboost()
		{
		}

		public static Chartboost Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Chartboost();
				}
				return _instance;
			}
		}

		#region IAdsInterstialProvider implementation	
		public void Initialize()
		{
		}
		public void OnBackPressed()
		{
		}

		public void ShowInterstitial(string sLocation, Action<bool> completionAction)
		{
    	}

		public void CacheInterstitial(string sLocation, Action<bool> completionAction)
		{
    	}

		#endregion

		public void ShowMoreApp(Action<bool> completionAction)
		{
			throw new NotImplementedException();
		}
	}
}
