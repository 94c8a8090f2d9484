using UnityEngine;

namespace Valbezo
{
    public partial class LoaderAma : global::ILoaderDriver
    {
        private WWW _download;

        public bool _done { get; private set; }
        public string _assetName { get; private set; }

        public void Dispose()
        {
            throw new System.NotImplementedException();
        }
    }

    public partial class LoaderApkReader : global::ILoaderDriver
    {
        private WWW _download;

        public bool _done { get; private set; }
        public string _assetName { get; private set; }

        public void Dispose()
        {
            throw new System.NotImplementedException();
        }
    }

    public partial class LoaderDefault : global::ILoaderDriver
    {
        private WWW _download;

        public bool _done { get; private set; }
        public string _assetName { get; private set; }

        public void Dispose()
        {
            throw new System.NotImplementedException();
        }
    }

    public partial class LoaderGooglePlay : global::ILoaderDriver
    {
        private WWW _download;
        private System.Action _resumeCallback;

        public bool _done { get; private set; }
        public string _assetName { get; private set; }

        public void Dispose()
        {
            throw new System.NotImplementedException();
        }
    }
}
