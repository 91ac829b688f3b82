/*
 * Manages the root canvas's overlay pieces: a top bar showing either text or an item icon, a
 * floating text, a loading cover and a black cover. It also finds the GraphicRaycaster and Guide
 * on the same object. Awake sets the instance, stops the text pieces from catching clicks and
 * hides everything, so each piece appears only through its own call. The top bar and the floating
 * text each keep one timer coroutine, and a new message stops the old timer so it gets its full
 * time. The two covers are sized to m_FullScreenSize and can fade out through DOFade before being
 * hidden.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 根画布：顶部提示、飘字、载入界面、黑幕和新手引导
/// </summary>
public class UIRoot : MonoBehaviour
{
    public static UIRoot Instance { get; private set; }

    /// <summary>
    /// 全屏遮罩和背景的大小、缩放
    /// </summary>
    public Vector2 m_FullScreenSize = new Vector2(1334, 750);
    public Vector3 m_FullScreenScale = new Vector3(1, 1, 1);
    public GraphicRaycaster m_GraphicRaycast { get; private set; }
    public Guide m_Guide { get; private set; }

    public Image m_TopImage;
    public Text m_TopText;
    public Image m_TopItemIcon;
    public Text m_FloatingText;
    public Image m_LoadingImage;
    public Image m_BlackImage;

    private Coroutine m_TopCoroutine;
    private Coroutine m_FloatingCoroutine;

    private void Awake()
    {
        Instance = this;
        m_GraphicRaycast = GetComponent<GraphicRaycaster>();
        m_Guide = GetComponent<Guide>();
        // The texts and icon ignore raycasts, so while shown they never block clicks on the
        // windows below.
        m_TopImage.raycastTarget = m_TopText.raycastTarget = m_TopItemIcon.raycastTarget = m_FloatingText.raycastTarget = false;
        // Guide and IAPLoading read m_FullScreenSize as well, so one Inspector value sizes every
        // full-screen cover.
        m_LoadingImage.rectTransform.sizeDelta = m_BlackImage.rectTransform.sizeDelta = m_FullScreenSize;
        m_TopImage.gameObject.SetActive(false);
        m_FloatingText.gameObject.SetActive(false);
        m_LoadingImage.gameObject.SetActive(false);
        m_BlackImage.gameObject.SetActive(false);
    }

    #region 顶部提示

    /// <summary>
    /// 顶部显示一会儿文字
    /// </summary>
    public void ShowTop(string TextId)
    {
        // TextId is a LanguageManager key, not the text that is shown.
        m_TopText.text = LanguageManager.Instance.GetText(TextId);
        // The icon must be hidden here because an earlier ShowTopItem may have left it enabled.
        m_TopItemIcon.enabled = false;
        ShowTopBar();
    }

    /// <summary>
    /// 顶部显示一会儿道具图标
    /// </summary>
    public void ShowTopItem(string ItemName)
    {
        ItemInfo info = GameDataManager.GetItemInfo(ItemName);
        // An unknown item shows nothing and leaves any bar already up on its own timer.
        if (info == null) return;
        m_TopText.text = string.Empty;
        m_TopItemIcon.sprite = info.m_Sprite;
        // SetNativeSize resizes the icon to its sprite's pixel size, so icons of different sizes
        // are not stretched.
        m_TopItemIcon.SetNativeSize();
        m_TopItemIcon.enabled = true;
        ShowTopBar();
    }

    private void ShowTopBar()
    {
        // Without this stop the old timer would hide the bar early. For example, a second message
        // 1.5 s into the first would vanish after only 0.5 s.
        if (m_TopCoroutine != null) StopCoroutine(m_TopCoroutine);
        m_TopCoroutine = StartCoroutine(ShowForAWhile(m_TopImage.gameObject, 2f));
    }

    #endregion

    #region 飘字

    public void ShowFloatingText(string Content, bool Long = false)
    {
        m_FloatingText.text = Content;
        if (m_FloatingCoroutine != null) StopCoroutine(m_FloatingCoroutine);
        // Long shows the text for 3 s, otherwise for 1.5 s; the old timer is stopped for the same
        // reason as in ShowTopBar.
        m_FloatingCoroutine = StartCoroutine(ShowForAWhile(m_FloatingText.gameObject, Long ? 3f : 1.5f));
    }

    public void ShowFloatingText(TextID Id, bool Long)
    {
        // The enum's numeric value, as a string, is the lookup key; for example, an Id whose value
        // is 12 looks up "12".
        ShowFloatingText(LanguageManager.Instance.GetText(((int)Id).ToString()), Long);
    }

    #endregion

    private IEnumerator ShowForAWhile(GameObject Go, float Seconds)
    {
        // The piece is raised above its siblings on every show, so a window opened since does not
        // cover it.
        Go.transform.SetAsLastSibling();
        Go.SetActive(true);
        yield return new WaitForSeconds(Seconds);
        Go.SetActive(false);
    }

    #region 载入界面、黑幕

    public void ShowLoading()
    {
        // Killing a running fade and resetting to opaque black lets ShowLoading interrupt
        // CloseLoading(true); otherwise that fade's OnComplete would hide the new cover.
        m_LoadingImage.DOKill();
        m_LoadingImage.color = Color.black;
        m_LoadingImage.transform.SetAsLastSibling();
        m_LoadingImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭载入界面，Fade为true时淡出
    /// </summary>
    public void CloseLoading(bool Fade = false)
    {
        // A cover that is already hidden is left alone, so no fade starts on it.
        if (!m_LoadingImage.gameObject.activeInHierarchy) return;
        if (Fade)
        {
            // The image stays active and visible until the half-second fade ends.
            m_LoadingImage.DOFade(0, 0.5f).OnComplete(() => m_LoadingImage.gameObject.SetActive(false));
        }
        else
        {
            m_LoadingImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 黑幕淡出（Fade为false时立即），之后回调
    /// </summary>
    public void HideBlack(bool Fade, Action CallBack)
    {
        // Both paths share one callback, so the caller's callback always runs after the cover is
        // hidden.
        TweenCallback hide = () =>
        {
            m_BlackImage.gameObject.SetActive(false);
            if (CallBack != null) CallBack();
        };
        if (Fade)
        {
            // After the fade the image is left at alpha 0, and this class never sets it back.
            m_BlackImage.DOFade(0, 0.5f).OnComplete(hide);
        }
        else
        {
            hide();
        }
    }

    #endregion
}
