/*
 * Shows the top floating text with id m_TextId through UIRoot whenever this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 添加节点发出Top提示
/// </summary>
public class ComponentFloatingText : MonoBehaviour, IPointerClickHandler
{
    public string m_TextId;
   
    public void OnPointerClick(PointerEventData eventData)
    {
        UIRoot.Instance.ShowTop(m_TextId);
    }
}
