/*
 * Maps each of the four cloud-save calls one-to-one onto a native function in the iOS player. No
 * data crosses in these signatures, and no state is kept here.
 */
using System.Runtime.InteropServices;

namespace Valbezo
{
	public class DistantSaveCloudiOS : DistantSaveCloudDriver
	{
		#region Native Method Declaration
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
		/// <summary>
		/// Empty, so nothing has to be set up before Initialize.
		/// </summary>
		public DistantSaveCloudiOS()
		{
		}
		#endregion
		
		#region Public method
		
		public void Initialize()
		{
			DistantSaveCloud_Initialize();
		}
		
		public void CheckAccess()
		{
			DistantSaveCloud_CheckAccess();
		}
		
		public void GetDistantSave()
		{
			DistantSaveCloud_GetDistantSave();
		}
		
		public void SendDistantSave()
		{
			DistantSaveCloud_SendDistantSave();
		}
		#endregion 
	}
}
