using UnityEngine;

namespace Valbezo
{
    public partial class LoaderAma : global::ILoaderDriver
    {
        private WWW _download;
    }

    public partial class LoaderApkReader : global::ILoaderDriver
    {
        private WWW _download;
    }

    public partial class LoaderDefault : global::ILoaderDriver
    {
        private WWW _download;
    }

    public partial class LoaderGooglePlay : global::ILoaderDriver
    {
        private WWW _download;
        private System.Action _resumeCallback;
    }
}
