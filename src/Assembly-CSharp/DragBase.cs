/*
 * A base class for draggable UI parts. Init caches the RectTransform and must run before any drag.
 * A drag starts from the current anchored position, and each drag step adds the pointer's screen
 * movement, converted to canvas units and clamped to the m_Min..m_Max box that subclasses set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 可拖动部件基类
/// </summary>
public class DragBase : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform m_trans;
    /// <summary>
    /// 当前拖动到的位置
    /// </summary>
    protected Vector2 m_NowPos;
    /// <summary>
    /// 可拖动范围
    /// </summary>
    protected Vector2 m_Min, m_Max;

    public virtual void Init()
    {
        m_trans = GetComponent<RectTransform>();
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        m_NowPos = m_trans.anchoredPosition;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        //屏幕位移换算到画布
        Vector3 scale = UIRoot.Instance.transform.localScale;
        // Screen pixels become canvas units by dividing by the root's scale: at scale 0.5, a 10 px
        // move adds 20 units, and the sum is then clamped. m_NowPos carries the clamped value from
        // step to step, starting from OnBeginDrag.
        m_NowPos.x = Mathf.Clamp(m_NowPos.x + eventData.delta.x / scale.x, m_Min.x, m_Max.x);
        m_NowPos.y = Mathf.Clamp(m_NowPos.y + eventData.delta.y / scale.y, m_Min.y, m_Max.y);
        m_trans.anchoredPosition = m_NowPos;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
    }
}
