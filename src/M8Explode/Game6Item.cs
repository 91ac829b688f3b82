/*
 * Makes one draggable piece in the M8Game6 puzzle, passing begin, move and end drag events with
 * the pointer delta to the owning M8Game6. Init must run before any drag, or m_lock is null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Game6Item : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RectTransform rect;
    public int m_PosX;
    public int m_PosY;
    public int m_SizeX;
    public int m_SizeY;
    public int m_Type = 2;
    public int m_MoveType;
    public LaserType m_Dir;

    [HideInInspector]
    public bool IsGetType = false;
    private M8Game6 m_lock;

    public LaserType GetDirection()
    {
        // Pieces of type 1 derive their direction from IsGetType: Left when false, Down when true;
        // other types return the stored m_Dir.
        if(m_Type == 1)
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
    public void Init(M8Game6 Lock)
    {
        m_lock = Lock;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_lock.DragBegin(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_lock.DragMove(this, eventData.delta);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_lock.DragEnd(this);
    }
}
