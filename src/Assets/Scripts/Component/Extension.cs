/*
 * Extension helpers for UI images and texts. Visiable and InVisiable set alpha instantly. Show and
 * Hide fade alpha over half a second with DOTween and return the tween. SetText fills a Text from
 * LanguageManager by ID.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image显示隐藏、Text多语言的扩展
/// </summary>
public static class Extension
{
    /// <summary>
    /// 立即显示
    /// </summary>
    public static void Visiable(this Image image, bool raycastTarget = true)
    {
        SetAlpha(image, 1);
        // Only Visiable and Show change raycastTarget. InVisiable and Hide leave it as it was.
        image.raycastTarget = raycastTarget;
    }

    /// <summary>
    /// 立即隐藏
    /// </summary>
    public static void InVisiable(this Image image)
    {
        SetAlpha(image, 0);
    }

    /// <summary>
    /// 渐显
    /// </summary>
    public static Tweener Show(this Image image, bool raycastTarget = true)
    {
        // raycastTarget is set immediately, before the fade begins.
        image.raycastTarget = raycastTarget;
        return image.DOFade(1, 0.5f);
    }

    /// <summary>
    /// 渐隐
    /// </summary>
    public static Tweener Hide(this Image image)
    {
        return image.DOFade(0, 0.5f);
    }

    public static void SetText(this Text text, TextID id)
    {
        // The enum's number is the language table's row ID, so TextID.BtnYes looks up "102".
        text.text = LanguageManager.Instance.GetText(((int)id).ToString());
    }

    public static void SetText(this Text text, string id)
    {
        text.text = LanguageManager.Instance.GetText(id);
    }

    private static void SetAlpha(Image image, float alpha)
    {
        // Color is a struct, so it is copied, changed and assigned back to the image.
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}
