using System;

/// <summary>
/// 表格数据（BagItems、Chats、Language）：{"Infos":[{"Texts":[...]}]}
/// </summary>
[Serializable]
public class GameDatas
{
    public GameDataInfo[] Infos;
}

/// <summary>
/// 表格的一行
/// </summary>
[Serializable]
public class GameDataInfo
{
    public string[] Texts;
}
