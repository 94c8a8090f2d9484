/*
 * Platform calls for PocketChange: initialize, open its shop, display a reward, reward tokens.
 */
namespace Valbezo
{
	public interface PocketChangeDriver
	{
		void Initialize();
		void OpenShop();
		void DisplayReward();
		void RewardTokens();
	}
}
