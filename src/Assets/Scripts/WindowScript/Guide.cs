/*
 * Runs a tutorial step. A full-screen mask catches every click, and only a click inside a circle
 * around the target point gets through; that click saves the step's key, hides the guide and calls
 * back. Meanwhile a finger image can pulse over the target. The GuideMask added to the mask in
 * Awake forwards each pointer click to OnMaskClick, which reads the circle, key and callback that
 * InitClick stored, so InitClick must come first. TipFinger shows the same finger for three
 * seconds without showing the mask.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 新手引导：遮住圆圈以外的点击，手指指向圆圈
/// </summary>
public class Guide : MonoBehaviour
{
    public Image m_MaskImage;
    public RectTransform m_FingerTrans;
    public Image m_FingerImage;
    public Tween m_Tweener;

    private Vector2 m_ClickPos;
    private float m_Radius;
    private string m_Key;
    private Action m_OnClick;
    private Coroutine m_TipCoroutine;

    private void Awake()
    {
        // The mask stays hidden until InitClick, so no clicks are blocked before a step begins.
        m_MaskImage.gameObject.AddComponent<GuideMask>().m_Guide = this;
        m_MaskImage.gameObject.SetActive(false);
        // The finger sits on top of the target, so if it caught raycasts a click there would never
        // reach the mask and the circle could not be hit.
        m_FingerImage.raycastTarget = false;
        m_FingerTrans = m_FingerImage.rectTransform;
        m_FingerImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 只能点Pos处半径Radius的圆圈；点了保存操作Key，关掉引导再回调。
    /// Type 0：手指点击动画；1：手指动画由调用者设置
    /// </summary>
    public void InitClick(Vector2 Pos, float Radius, string Key, Action OnClick, int Type = 0)
    {
        m_ClickPos = Pos;
        m_Radius = Radius;
        m_Key = Key;
        m_OnClick = OnClick;
        // The mask is sized to the full screen so a click anywhere lands on it, and it is drawn
        // above its siblings.
        m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        m_MaskImage.transform.SetAsLastSibling();
        m_MaskImage.gameObject.SetActive(true);
        // Type 0 pulses the finger; any other value shows it still and leaves the animation to the
        // caller.
        ShowFinger(Pos, Type == 0);
    }

    public void OnMaskClick(Vector2 ScreenPos)
    {
        // Pos and Radius are in the guide's local units. Multiplying by localScale.x and
        // offsetting by the world position turns them into the screen pixels of
        // eventData.position, treating transform.position as pixels, as on a Screen Space Overlay
        // canvas.
        float scale = transform.localScale.x;
        float dx = ScreenPos.x - (transform.position.x + m_ClickPos.x * scale);
        float dy = ScreenPos.y - (transform.position.y + m_ClickPos.y * scale);
        // Distances are compared squared. For example, with scale 0.5, Radius 100 and a click 40
        // px right and 40 px up of the centre: 1600 + 1600 = 3200, which is more than 100·100·0.25
        // = 2500, so the click is ignored.
        if (dx * dx + dy * dy > m_Radius * m_Radius * scale * scale)
            return;
        GameDataManager.SaveOperationData(m_Key);
        m_MaskImage.gameObject.SetActive(false);
        HideFinger();
        // The callback is cleared before it runs, so it can call InitClick for the next step
        // without that new callback being wiped afterwards.
        Action onClick = m_OnClick;
        m_OnClick = null;
        if (onClick != null) onClick();
    }

    /// <summary>
    /// 手指提示一会儿
    /// </summary>
    public void TipFinger(Vector2 Pos)
    {
        ShowFinger(Pos, true);
        // ShowFinger's HideFinger has already stopped any earlier tip timer, so only the latest
        // tip schedules a hide.
        m_TipCoroutine = StartCoroutine(HideFingerLater());
    }

    public void HideFinger()
    {
        if (m_TipCoroutine != null)
        {
            StopCoroutine(m_TipCoroutine);
            m_TipCoroutine = null;
        }
        if (m_Tweener != null)
        {
            m_Tweener.Pause();
            m_Tweener = null;
        }
        // This kills every tween whose target is the finger's transform, including the pulse just
        // paused.
        m_FingerTrans.DOKill();
        m_FingerImage.gameObject.SetActive(false);
    }

    private void ShowFinger(Vector2 Pos, bool Tap)
    {
        // Clearing first stops any earlier pulse or timer; resetting scale and colour then undoes
        // a pulse that was stopped mid-shrink.
        HideFinger();
        m_FingerTrans.anchoredPosition = Pos;
        m_FingerTrans.localScale = new Vector3(1, 1, 1);
        m_FingerImage.color = Color.white;
        m_FingerTrans.SetAsLastSibling();
        m_FingerImage.gameObject.SetActive(true);
        if (Tap)
        {
            // Loops of -1 with Yoyo pulse forever between full size and 0.8, each half lasting 0.5
            // s, until HideFinger kills it.
            m_Tweener = m_FingerTrans.DOScale(new Vector3(0.8f, 0.8f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private IEnumerator HideFingerLater()
    {
        yield return new WaitForSeconds(3f);
        // The field is cleared before HideFinger so that HideFinger does not try to stop the
        // coroutine that is running it.
        m_TipCoroutine = null;
        HideFinger();
    }
}

/// <summary>
/// 引导遮罩的点击
/// </summary>
public class GuideMask : MonoBehaviour, IPointerClickHandler
{
    public Guide m_Guide;

    public void OnPointerClick(PointerEventData eventData)
    {
        m_Guide.OnMaskClick(eventData.position);
    }
}
