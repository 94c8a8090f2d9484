/*
 * A singleton whose Show passes straight to Chartboost.ShowMoreApp, which reports false to any
 * completion it is given.
 */
namespace Valbezo
{
	public class GetMoreGames
	{
		// Singleton Access
		static GetMoreGames _instance = null;

		public static GetMoreGames Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GetMoreGames();
				}
				return _instance;
			}
		}

		public void Show(System.Action<bool> completionAction)
		{
			Chartboost.Instance.ShowMoreApp(completionAction);
		}
	}
}
