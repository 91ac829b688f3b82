using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Drag handle for a gear lock. It forwards UI drag events to its LockGearBase, so Init must assign
/// the lock before the first drag arrives.
/// </summary>
public class LockGearItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// 目标点
    /// </summary>
    public Vector2 m_TargetPos;
    /// <summary>
    /// 允许移动最大值
    /// </summary>
    public Vector2 m_MaxPos = new Vector2( 265f, 265f);
    /// <summary>
    /// 允许移动最小值
    /// </summary>
    public Vector2 m_MinPos = new Vector2( -265f, -265f );

    private LockGearBase m_Lock;

    public void Init( LockGearBase Lock )
    {
        m_Lock = Lock;
    }
    /// <summary>
    /// 开始拖动
    /// </summary>
    /// <param name="eventData">eventData</param>
    public void OnBeginDrag( PointerEventData eventData )
    {
        m_Lock.DragBegin( this );
    }
    /// <summary>
    /// 拖动
    /// </summary>
    /// <param name="eventData">eventData</param>
    public void OnDrag( PointerEventData eventData )
    {
        
        // eventData.delta is the pointer movement since the previous drag event, so the lock adds
        // it up step by step.
        m_Lock.DragMove( this, eventData.delta );
    }
    /// <summary>
    /// 结束拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag( PointerEventData eventData )
    {
        m_Lock.DragEnd( this );
    }
}
