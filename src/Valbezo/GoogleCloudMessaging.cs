/*
 * Declares only an enabled flag and a singleton field, and has no methods.
 */
namespace Valbezo
{
	public class GoogleCloudMessaging
	{
        #region Variables
		
		bool _enabled;
		#endregion
		
		#region Constructor
		
		// Singleton Access
		static GoogleCloudMessaging _instance = null;
		
		#endregion
    }
}
