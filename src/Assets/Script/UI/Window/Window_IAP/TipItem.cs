/*
 * Entry for one tip in a list. The first InitTip shows the icon and name with the gold cost
 * hidden, the second also shows a cost, and both activate the object. The name ID is kept so
 * RefershName can reapply the localized text after a language switch, and UnLockTip hides the cost
 * once the tip is owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipItem : MonoBehaviour
{
    /// <summary>
    /// 锁着的图标
    /// </summary>
    public Image m_Image;
    /// <summary>
    /// 消费枫币图标
    /// </summary>
    public Image m_GoldBg;
    /// <summary>
    /// 消费枫币数量
    /// </summary>
    public Text m_ConsumeText;
    /// <summary>
    /// 名字
    /// </summary>
    public Text m_NameText;
    /// <summary>
    /// 按钮
    /// </summary>
    public Button m_Button;
    /// <summary>
    /// 用于切换语言刷新提示消费
    /// </summary>
    private string m_NameID;
    public void InitTip(Sprite Sprite, string NameID)
    {
        m_NameID = NameID;
        m_Image.sprite = Sprite;
        m_ConsumeText.text = string.Empty;
        m_NameText.SetText(NameID);
        m_GoldBg.enabled = m_ConsumeText.enabled = false;
        this.gameObject.SetActive(true);
    }

    public void InitTip(Sprite Sprite, string NameID, int Num)
    {
        m_NameID = NameID;
        m_Image.sprite = Sprite;
        m_ConsumeText.text = Num.ToString();
        m_NameText.SetText(NameID);
        m_GoldBg.enabled = m_ConsumeText.enabled = true;
        this.gameObject.SetActive(true);
    }

    public void RefershName()
    {
        m_NameText.SetText(m_NameID);
    }

    public void UnLockTip()
    {
        m_GoldBg.enabled = m_ConsumeText.enabled = false;
    }
}
