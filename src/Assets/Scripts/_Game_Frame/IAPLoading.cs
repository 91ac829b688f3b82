/*
 * Shows a half-transparent black full-screen image over UIRoot's canvas while a purchase runs,
 * blocking clicks below it until StopLoading. The component adds itself to UIRoot's object on
 * first access and builds the image in Awake when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 内购时挡住点击的载入遮罩
/// </summary>
public class IAPLoading : MonoBehaviour
{
    private static IAPLoading m_Instance;
    public static IAPLoading Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = UIRoot.Instance.gameObject.AddComponent<IAPLoading>();
            }
            return m_Instance;
        }
    }

    public Image m_MaskImage;

    private void Awake()
    {
        if (m_MaskImage == null)
        {
            m_MaskImage = new GameObject("IAPLoading", typeof(Image)).GetComponent<Image>();
            m_MaskImage.transform.SetParent(transform, false);
            m_MaskImage.color = new Color(0, 0, 0, 0.5f);
        }
        m_MaskImage.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        m_MaskImage.gameObject.SetActive(false);
    }

    public void StartLoading()
    {
        // The mask is raised on every start, so it covers windows opened since.
        m_MaskImage.transform.SetAsLastSibling();
        m_MaskImage.gameObject.SetActive(true);
    }

    public void StopLoading()
    {
        m_MaskImage.gameObject.SetActive(false);
    }
}
