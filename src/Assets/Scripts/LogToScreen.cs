/*
 * Shows log messages on screen. Awake creates a Text under the UI root and subscribes to Unity's
 * log event. OnLog appends each message as a line. While m_DrawWindow is set, Update redraws all
 * lines on top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开始界面的调试控制台：把日志显示在屏幕上
/// </summary>
public class LogToScreen : MonoBehaviour
{
    public bool m_DrawWindow = true;
    private List<string> m_Lines = new List<string>();
    private Text m_Text;

    private void Awake()
    {
        // Needs UIRoot.Instance to exist when Awake runs.
        m_Text = new GameObject("LogToScreen", typeof(Text)).GetComponent<Text>();
        m_Text.raycastTarget = false;
        m_Text.transform.SetParent(UIRoot.Instance.transform, false);
        // Paired with the unsubscribe in OnDestroy, so the static event stops calling this
        // component once it is destroyed.
        Application.logMessageReceived += OnLog;
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= OnLog;
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        // Only the log type and message are kept. The stack trace is not stored, and lines are
        // never removed.
        m_Lines.Add(type + ": " + condition);
    }

    private void Update()
    {
        m_Text.enabled = m_DrawWindow;
        if (m_DrawWindow)
        {
            // Moved to the last sibling every frame, so it draws above windows opened later.
            m_Text.transform.SetAsLastSibling();
            m_Text.text = string.Join("\n", m_Lines.ToArray());
        }
    }
}
