/*
 * Holds one loaded AssetBundle as the value type of AssetBundleManager's loaded-bundle dictionary.
 */
using UnityEngine;

public class LoadedAssetBundle
{
    public AssetBundle m_AssetBundle
    {
        get;
        set;
    }

    public LoadedAssetBundle(AssetBundle AssetBundle)
    {
        m_AssetBundle = AssetBundle;
    }
}
