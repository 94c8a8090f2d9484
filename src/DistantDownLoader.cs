/*
 * Downloads one file by URL through a Unity coroutine. DistantDownloader.Download creates a hidden
 * GameObject that survives scene loads and adds a CoroutineDownloader to run the WWW request. When
 * the request ends, it destroys that object and hands the finished WWW to the callback given at
 * construction.
 */
using UnityEngine;
using Valbezo;

public class CoroutineDownloader :  MonoBehaviour
{
	public System.Collections.IEnumerator Download(string fileURL, System.Action<WWW> callback)
	{
		WWW www = new WWW(fileURL);
		// Yielding the WWW suspends the coroutine until the request completes, so the callback
		// gets a finished request.
		yield return www;
		callback(www);
	}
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
        _coroutineDownloaderGameObject = new GameObject("CoroutineDownloader");
        _coroutineDownloaderGameObject.hideFlags = HideFlags.HideAndDontSave;
        Object.DontDestroyOnLoad(_coroutineDownloaderGameObject);
        CoroutineDownloader downloader = _coroutineDownloaderGameObject.AddComponent<CoroutineDownloader>();
        downloader.StartCoroutine(downloader.Download(fileURL, www =>
        {
            Object.Destroy(_coroutineDownloaderGameObject);
            _callback(www);
        }));
    }
}
