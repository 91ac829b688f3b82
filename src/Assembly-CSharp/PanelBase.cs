using UnityEngine;

/// <summary>
/// A mission panel that opens through MissionManager, activates itself and shows an insert ad on
/// open, and plays the button sound when it closes.
/// </summary>
public class PanelBase : MonoBehaviour
{
    public bool[] m_IsDrakOpenClose = new bool[2];
    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPanel(this);
    }

    public virtual void Init()
    {

    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
        AdManager.Instance.ShowInsertAd();
    }

    public virtual void Close()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        gameObject.SetActive(false);
    }
}
