using System.Runtime.InteropServices;

namespace Valbezo
{
	public class DistantSaveCloudiOS : DistantSaveCloudDriver
	{
		#region Native Method Declaration
		/// <summary>
		/// Every native call is void and takes no arguments, so save data and results have to come
		/// back through some other path.
		/// </summary>
		[DllImport ("__Internal")]
		public static extern void DistantSaveCloud_Initialize ();
		
		[DllImport ("__Internal")]
		public static extern void DistantSaveCloud_CheckAccess();
		
		[DllImport ("__Internal")]
		public static extern void DistantSaveCloud_GetDistantSave ();
		
		[DllImport ("__Internal")]
		public static extern void DistantSaveCloud_SendDistantSave ();
		#endregion
		
		#region Constructor
		public DistantSaveCloudiOS()
		{
		}
		#endregion
		
		#region Public method
		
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
		#endregion 
	}
}
