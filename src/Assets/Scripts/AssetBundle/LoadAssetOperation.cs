/*
 * Hands back the loaded asset as T, or null if it isn't one.
 */
using UnityEngine;

public partial class LoadAssetOperation
{
    /// <summary>
    /// 载入完成的资产
    /// </summary>
    public override T GetAsset<T>()
    {
        return m_Request.asset as T;
    }
}
