using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the game's asset bundles.
/// </summary>
public class AssetBundleReader : MonoBehaviour
{
    [SerializeField] private List<AssetBundleInfo> _assetBundles = new List<AssetBundleInfo>();

    void Awake()
    {
        InGameScene.AssetBundleReaderScript = this;
    }

    public IEnumerable<AssetBundleInfo> lstAssetBundle
    {
        get
        {
            return _assetBundles;
        }
    }

    /// <summary>
    /// The first bundle of that type, or null.
    /// </summary>
    public AssetBundleInfo GetBundleFromType(EAssetBundle type)
    {
        foreach (AssetBundleInfo info in _assetBundles)
        {
            if (info.Type == type)
            {
                return info;
            }
        }
        return null;
    }
}
