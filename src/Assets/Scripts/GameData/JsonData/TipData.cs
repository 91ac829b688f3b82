/*
 * Tip cost data read from JSON. A lookup scans the TipConsume list for a matching ID.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 提示消费数据（TipConsume）
/// </summary>
[Serializable]
public class TipData
{
    public List<TipsInfo> TipConsume;

    public TipsInfo GetTipInfoByID(int ID)
    {
        // Returns the first tip with that ID, or null if there is none.
        return TipConsume.Find(a => a.ID == ID);
    }
}

/// <summary>
/// 一条提示：ID = 场景ID + 序号，condition = 以逗号分隔的操作名（都完成后提示不再需要）
/// </summary>
[Serializable]
public class TipsInfo
{
    public int ID;
    public bool unlock;
    public int useGold;
    public string condition;
    public string picName;
}
