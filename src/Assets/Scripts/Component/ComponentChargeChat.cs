/*
 * Starts the chat paragraph m_ParagraphId in the chat window each time this UI element is clicked,
 * and passes m_IsSave along.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 添加节点发出对话
/// </summary>
public class ComponentChargeChat : MonoBehaviour, IPointerClickHandler
{
    public string m_ParagraphId;
    public bool m_IsSave = true;


    public void OnPointerClick(PointerEventData eventData)
    {
        Window_Chat.GetWindow().StartChat(m_ParagraphId, null, m_IsSave);
    }
}
