/*
 * Holds one asset bundle's settings, filled only by Unity serialization and exposed through
 * read-only properties that AssetBundleReader searches by type.
 */
using UnityEngine;

/// <summary>
/// Description of one asset bundle, listed by the AssetBundleReader.
/// </summary>
[System.Serializable]
public class AssetBundleInfo
{
    [SerializeField] private bool _needToDownload;
    [SerializeField] private string _platform;
    [SerializeField] private EAssetBundle _type;
    [SerializeField] private float _size;
    [SerializeField] private string _path;
    [SerializeField] private int _version;

    /// <summary>
    /// Getters only: nothing shown here changes a bundle's data after deserialization.
    /// </summary>
    public bool NeedToDownload { get { return _needToDownload; } }
    public string Platform { get { return _platform; } }
    public EAssetBundle Type { get { return _type; } }
    public float Size { get { return _size; } }
    public string Path { get { return _path; } }
    public int Version { get { return _version; } }
}
