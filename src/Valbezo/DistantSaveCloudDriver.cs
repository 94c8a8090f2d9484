/*
 * Cloud save operations that DistantSaveCloud forwards to its platform driver.
 */
namespace Valbezo
{
	public interface DistantSaveCloudDriver
	{
		void Initialize();
		void CheckAccess();
		void GetDistantSave();
		void SendDistantSave();
	}
}
