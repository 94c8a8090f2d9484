using System;

/// <summary>
/// Fetches one asset bundle for the Loader.
/// </summary>
public interface ILoaderDriver : IDisposable
{
    bool _done { get; }
    string _assetName { get; }
}
