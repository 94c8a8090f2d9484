using System;
using System.Collections;

/// <summary>
/// Fetches one asset bundle for the Loader.
/// </summary>
public interface ILoaderDriver : IDisposable
{
    bool _done { get; }
    string _assetName { get; }

    /// <summary>
    /// Fetches the bundle at that path (a URL); _done stays false when it failed.
    /// </summary>
    IEnumerator Load(string path, int version);
}
