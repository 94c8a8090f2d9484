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
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				_driver = new ChartboostiOS();
			}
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
			if (_driver != null)
			{
				_driver.Initialize();
			}
		}
		public void OnBackPressed()
		{
			if (_driver != null)
			{
				_driver.OnBackPressed();
			}
		}

		public void ShowInterstitial(string sLocation, Action<bool> completionAction)
		{
			if (_driver != null)
			{
				_driver.ShowInterstitial(sLocation, completionAction);
			}
			else
			{
				completionAction(false);
			}
    	}

		public void CacheInterstitial(string sLocation, Action<bool> completionAction)
		{
			if (_driver != null)
			{
				_driver.CacheInterstitial(sLocation, completionAction);
			}
			else
			{
				completionAction(false);
			}
    	}

		#endregion

		// No driver serves the more-apps page: the caller, if any, is told none was shown
		public void ShowMoreApp(Action<bool> completionAction)
		{
			if (completionAction != null)
			{
				completionAction(false);
			}
		}
	}
}
