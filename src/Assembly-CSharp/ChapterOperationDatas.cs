/// <summary>
/// 一个章节的操作
/// </summary>
[System.Serializable]
public class ChapterOperationDatas
{
    /// <summary>
    /// Empty by default, so loops over a chapter with no operations simply run zero times.
    /// </summary>
    public OperationBase[] m_ChapterOperationDatas = new OperationBase[0];
}
