/*
 * Base for reused windows: Init stores the name, Open raises the window above its siblings and
 * shows it, and Close only hides it.
 */
using UnityEngine;

/// <summary>
/// 窗口基类
/// </summary>
public class WindowBase : MonoBehaviour
{
    public WindowName m_WindowName { get; private set; }

    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;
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
