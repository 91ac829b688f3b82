/*
 * A pop-up whose buttons route opening and closing through MissionManager. Open moves it to the
 * last sibling, so it draws over its siblings.
 */
using UnityEngine;

public class PopBase : MonoBehaviour {
    public bool m_ShowFg;
    public virtual void Init(params string[] paramters)
    {
    }

    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPop(this);
    }

    public virtual void Btn_Close()
    {
        MissionManager.Instance.ClosePop();
    }

    public virtual void Open()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
