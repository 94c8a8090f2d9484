/*
 * A singleton front for cloud saving. The iOS driver is created only on the iPhone player. Each of
 * the four calls is forwarded to it, or dropped when there is none. The calls take no arguments or
 * callbacks and return nothing.
 */
namespace Valbezo
{
	public class DistantSaveCloud 
	{
		#region Instance variables
		DistantSaveCloudDriver _driver = null;

		// Singleton Access
		static DistantSaveCloud _instance = null;
		#endregion

		#region Initialization
		// Only the device has a cloud: elsewhere the calls do nothing
		public DistantSaveCloud()
		{
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				_driver = new DistantSaveCloudiOS();
			}
		}

		public static DistantSaveCloud Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new DistantSaveCloud();
				}
				return _instance;
			}
		}

		public void Initialize()
		{
			if (_driver != null)
			{
				_driver.Initialize();
			}
		}
		
		public void CheckAccess()
		{
			if (_driver != null)
			{
				_driver.CheckAccess();
			}
		}

		public void GetDistantSave()
		{
			if (_driver != null)
			{
				_driver.GetDistantSave();
			}
		}
		
		public void SendDistantSave()
		{
			if (_driver != null)
			{
				_driver.SendDistantSave();
			}
		}
		#endregion // Initialization
	}
}
