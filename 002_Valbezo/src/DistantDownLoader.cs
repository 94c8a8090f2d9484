using UnityEngine;
using Valbezo;

#if (UNITY_EDITOR || UNITY_WEBPLAYER)
public class CoroutineDownloader :  MonoBehaviour
{
}

public class DistantDownloader
{
    private GameObject _coroutineDownloaderGameObject;
    private System.Action<WWW> _callback;

	public DistantDownloader(System.Action<WWW> callback) {
		_callback = callback;
	}

    public void Download(string fileURL)
    {
    }
}
#endif
