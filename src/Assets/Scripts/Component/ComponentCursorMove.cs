/*
 * Makes a UI cursor bob forever. Awake builds a looping yoyo tween that moves the cursor 10 units
 * toward m_Direction, and enabling or disabling the object resumes or pauses that tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ComponentCursorMove : MonoBehaviour
{
    public CursorDirection m_Direction;
    private RectTransform m_Trans;

    private void Awake()
    {
        m_Trans = GetComponent<RectTransform>();
        var targetPos = m_Trans.anchoredPosition;
        // A direction with no case here leaves targetPos unchanged, so the tween has no distance
        // to travel.
        switch (m_Direction)
        {
            case CursorDirection.Down:
                targetPos.y -= 10;
                break;
            case CursorDirection.Up:
                targetPos.y += 10;
                break;
            case CursorDirection.Left:
                targetPos.x -= 10;
                break;
            case CursorDirection.Right:
                targetPos.x += 10;
                break;
            case CursorDirection.LeftDown:
                targetPos.x -= 10;
                targetPos.y -= 10;
                break;
        }
        // SetAutoKill(false) keeps the tween alive, so OnEnable and OnDisable can resume and pause
        // it later through the transform.
        m_Trans.DOAnchorPos(targetPos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
    }
    private void OnEnable()
    {
        m_Trans.DOPlayForward();
    }
    private void OnDisable()
    {
        m_Trans.DOPause();
    }
}
