namespace Valbezo
{
	/// <summary>
	/// Cloud save facade. The work goes through the platform DistantSaveCloudDriver held in
	/// _driver.
	/// </summary>
	public class DistantSaveCloud 
	{
		#region Instance variables
		DistantSaveCloudDriver _driver = null;

		// Singleton Access
		static DistantSaveCloud _instance = null;
		#endregion

		#region Initialization
		public DistantSaveCloud()
		{
		}

		public void Initialize()
		{
		}
		
		public void CheckAccess()
		{
		}

		public void GetDistantSave()
		{
		}
		
		public void SendDistantSave()
		{
		}
		#endregion // Initialization
	}
}
