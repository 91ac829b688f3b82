// The game's ad wrapper. The ad network is a stand-in: nothing is really shown, what would be shown is kept and
// logged. No video is ever ready unless a test sets AdManager.Instance.m_VideoReady = true (then it plays at once
// and rewards). Once IsBuyAd is set nothing is shown.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    private static AdManager m_Instance;
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 是否购买了去广告
    /// </summary>
    public static bool IsBuyAd;

    public bool m_VideoReady;
    public bool m_BottomBannerShown;
    public bool m_CenterBannerShown;

    public void ShowBottmBanner()
    {
        if (IsBuyAd) return;
        m_BottomBannerShown = true;
        Debug.Log("Ad: bottom banner");
    }

    public void HidenBottomBanner()
    {
        m_BottomBannerShown = false;
    }

    public void ShowCenterBanner()
    {
        if (IsBuyAd) return;
        m_CenterBannerShown = true;
        Debug.Log("Ad: center banner");
    }

    /// <summary>
    /// 隐藏中间的广告
    /// </summary>
    public void Hiden()
    {
        m_CenterBannerShown = false;
    }

    public void ShowInsertAd()
    {
        if (IsBuyAd) return;
        Debug.Log("Ad: interstitial");
    }

    /// <summary>
    /// 激励视频，看完回调；没有视频时提示
    /// </summary>
    public void ShowVideoAd(Action RewardCallBack)
    {
        if (IsBuyAd) return;
        if (!m_VideoReady)
        {
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady();
            return;
        }
        Debug.Log("Ad: video");
        RewardCallBack();
    }

    /// <summary>
    /// 进关卡的视频，没有视频时什么都不做
    /// </summary>
    public void ShowVideoNoAdmobAd(Action CallBack)
    {
        if (IsBuyAd || !m_VideoReady) return;
        Debug.Log("Ad: video");
        CallBack();
    }
}
