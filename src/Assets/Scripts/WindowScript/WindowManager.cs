/*
 * Creates each window once from a Resources prefab named exactly like its WindowName member,
 * parents it under UIRoot's canvas and caches it by name. Later opens reuse the cached window and
 * show it again. The manager adds itself to GameManager's object on first access to Instance, so
 * GameManager.Instance must exist by then.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 窗口名（也是窗口类名和预制体名）
/// </summary>
public enum WindowName
{
    Window_Start,
    Window_Common,
    Window_Setting,
    Window_Store,
    Window_CW,
    Window_Chat,
    Window_Bag,
    Window_AlreadyBuyTip,
    Window_Tips,
    Window_Pause,
    Window_Aprise
}

/// <summary>
/// 窗口管理：第一次打开时从Resources载入，放到UIRoot下
/// </summary>
public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

    private Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        if (!m_Windows.TryGetValue(Name, out window))
        {
            // Load returns null for a missing prefab, and Instantiate then throws. Passing false
            // to SetParent keeps the prefab's local layout rather than its world position.
            GameObject go = Instantiate(Resources.Load<GameObject>(Name.ToString()));
            go.transform.SetParent(UIRoot.Instance.transform, false);
            // The prefab's root must carry a T component; the window is cached under Name with the
            // type asked for on its first open.
            window = go.GetComponent<T>();
            m_Windows.Add(Name, window);
            window.Init(Name);
        }
        window.Open();
        // This gives null if the cached window is not a T, for example when asked for with a
        // different type than on first open.
        return window as T;
    }

    /// <summary>
    /// 没有创建过的窗口返回null
    /// </summary>
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase window;
        m_Windows.TryGetValue(Name, out window);
        return window as T;
    }

    public void CloseWindow(WindowName Name)
    {
        WindowBase window;
        if (m_Windows.TryGetValue(Name, out window))
        {
            window.Close();
        }
    }
}
