using System.Collections;
using System.IO;
using UnityEngine;

namespace Valbezo
{
    public partial class LoaderAma : global::ILoaderDriver
    {
        private WWW _download;

        public bool _done { get; private set; }
        public string _assetName { get; private set; }

        /// <summary>
        /// The store variant: a newer version is downloaded again.
        /// </summary>
        public IEnumerator Load(string path, int version)
        {
            _assetName = Path.GetFileName(path);
            _download = new WWW(path);
            yield return _download;
            _done = _download.error == null;
        }

        public void Dispose()
        {
            LoaderDefault.Dispose(ref _download);
        }
    }

    public partial class LoaderApkReader : global::ILoaderDriver
    {
        private WWW _download;

        public bool _done { get; private set; }
        public string _assetName { get; private set; }

        /// <summary>
        /// The bundle shipped inside the package, read from its streaming assets.
        /// </summary>
        public IEnumerator Load(string path, int version)
        {
            _assetName = Path.GetFileName(path);
            _download = new WWW(Path.Combine(Application.streamingAssetsPath, _assetName));
            yield return _download;
            _done = _download.error == null;
        }

        public void Dispose()
        {
            LoaderDefault.Dispose(ref _download);
        }
    }

    public partial class LoaderDefault : global::ILoaderDriver
    {
        private WWW _download;

        public bool _done { get; private set; }
        public string _assetName { get; private set; }

        /// <summary>
        /// The bundle comes from the cache when that version is there, else it is downloaded.
        /// </summary>
        public IEnumerator Load(string path, int version)
        {
            _assetName = Path.GetFileName(path);
            _download = WWW.LoadFromCacheOrDownload(path, version);
            yield return _download;
            _done = _download.error == null;
        }

        public void Dispose()
        {
            Dispose(ref _download);
        }

        /// <summary>
        /// Ends a driver's download, if any.
        /// </summary>
        internal static void Dispose(ref WWW download)
        {
            if (download != null)
            {
                download.Dispose();
                download = null;
            }
        }
    }

    public partial class LoaderGooglePlay : global::ILoaderDriver
    {
        private WWW _download;
        private System.Action _resumeCallback;

        public bool _done { get; private set; }
        public string _assetName { get; private set; }

        /// <summary>
        /// A newer version than the one installed: it is downloaded again.
        /// </summary>
        public IEnumerator Load(string path, int version)
        {
            _assetName = Path.GetFileName(path);
            _download = new WWW(path);
            yield return _download;
            _done = _download.error == null;
        }

        public void Dispose()
        {
            LoaderDefault.Dispose(ref _download);
        }
    }
}
