using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Board piece for LaserBase that forwards drag events. Init must assign the lock before any drag.
/// </summary>
public class LaserDragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public UnityEngine.RectTransform rect;

    /// <summary>
    /// 棋盘X轴位置
    /// </summary>
    public int m_PosX;
    /// <summary>
    /// 棋盘Y轴位置
    /// </summary>
    public int m_PosY;
    /// <summary>
    /// 棋子X轴占位
    /// </summary>
    public int m_SizeX;
    /// <summary>
    /// 棋子Y轴占位
    /// </summary>
    public int m_SizeY;
    /// <summary>
    /// 棋子的类型，0锁，1拆墙，2偷王
    /// </summary>
    public int m_Type = 2;
    /// <summary>
    /// 拆墙的类型，0水平，1垂直
    /// </summary>
    public int m_MoveType;
    /// <summary>
    /// 偷王的类型，0上，1下，2左，3右
    /// </summary>
    public LaserType m_Dir;
    /// <summary>
    /// 拆墙创始类型是否是自己获取还是
    /// </summary>
    [HideInInspector]
    public bool IsGetType;
    private LaserBase m_lock;

    /// <summary>
    /// For m_Type 1, the direction depends only on IsGetType: false gives Left and true gives Down,
    /// and m_Dir is overwritten with it. Other types return m_Dir unchanged.
    /// </summary>
    public LaserType GetDirection()
    {
        if (m_Type == 1)
        {
            if (!IsGetType)
            {
                m_Dir = LaserType.Left;
            }
            else
            {
                m_Dir = LaserType.Down;
            }
        }
        return m_Dir;
    }
    public void Init( LaserBase Lock )
    {
        m_lock = Lock;
    }
    /// <summary>
    /// 开始拖动
    /// </summary>
    /// <param name="eventData">eventData</param>
    public void OnBeginDrag( PointerEventData eventData )
    {
        m_lock.DragBegin( this );
    }
    /// <summary>
    /// 拖动
    /// </summary>
    /// <param name="eventData">eventData</param>
    public void OnDrag( PointerEventData eventData )
    {
        
        m_lock.DragMove( this, eventData.delta );
    }
    /// <summary>
    /// 结束拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag( PointerEventData eventData )
    {
        m_lock.DragEnd( this );
    }
}
