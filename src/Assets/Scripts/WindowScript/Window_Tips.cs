using UnityEngine.UI;

/// <summary>
/// 提示窗口
/// </summary>
public class Window_Tips : WindowBase
{
    /// <summary>
    /// WindowBase gets nothing else from this class beyond this field.
    /// </summary>
    public Text m_GoldCountText;
}
