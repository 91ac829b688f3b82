using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Block on the sliding-block board. m_MoveType 0 slides only along X and 1 only along Y; any other
/// value never moves. LockKlotskiBase rewrites m_PosX and m_PosY after each move. Init must run
/// before dragging.
/// </summary>
public class LockKlotskiDragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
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
    /// 棋子移动方向:0水平、1垂直
    /// </summary>
    public int m_MoveType;

    private LockKlotskiBase m_Lock;

    public void Init( LockKlotskiBase Lock )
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
