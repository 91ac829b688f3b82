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
        var level = m_Trans.anchoredPosition;
        switch (m_Direction)
        {
            case CursorDirection.Down:
                level.y -= 10;
                break;
            case CursorDirection.Up:
                level.y += 10;
                break;
            case CursorDirection.Left:
                level.x -= 10;
                break;
            case CursorDirection.Right:
                level.x += 10;
                break;
            case CursorDirection.LeftDown:
                level.x -= 10;
                level.y -= 10;
                break;
        }
        m_Trans.DOAnchorPos(level, 0.5f).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false);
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
