/// <summary>
/// 物品类型（背包数据中存的是序号）
/// </summary>
public enum ItemType
{
    /// <summary>
    /// 普通
    /// </summary>
    Normal,
    /// <summary>
    /// 可组合
    /// </summary>
    Combi,
    /// <summary>
    /// 可拆解
    /// </summary>
    Split,
    /// <summary>
    /// 提示（看大图）
    /// </summary>
    Tip,
    /// <summary>
    /// 点击打开关卡中的弹窗
    /// </summary>
    BagPop,
}
