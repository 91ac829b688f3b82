/// <summary>
/// AssetBundle名（即StreamingAssets/AssetBundles/平台/下的包名）
/// </summary>
public enum AssetBundleNames
{
    /// <summary>
    /// The member names double as bundle names, so renaming one means renaming the bundle.
    /// </summary>
    gamedatas,
    textures
}

/// <summary>
/// 异步载入资产完成回调
/// </summary>
public delegate void LoadFinishCallBack(UnityEngine.Object asset);
