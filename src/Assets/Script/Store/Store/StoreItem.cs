/*
 * Shows one in-app product: its title with the purchase amount filled in and its price from
 * IAPManager. When a TimeText child exists, it also shows a countdown for a limited offer and
 * hides the item once time runs out or the promotion has been bought. Start wires up the child
 * texts and the buy button, OnEnable refreshes the texts afterwards, Update drives the countdown,
 * and BuyProduct starts a purchase and handles the result in its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreItem : MonoBehaviour {
    /// <summary>
    /// 商品ID
    /// </summary>
    public string productId;

    private Text mTitle;
    private Text mPrice;

    private Text mTimeText;

    private float m_TimeLeft;
    // Use this for initialization
    void Start () {
        mTitle = transform.Find("TitleText").gameObject.GetComponent<Text>();
        mPrice = transform.Find("BtnBuy/MoneyText").gameObject.GetComponent<Text>();

        Transform tf = transform.Find("TimeText");
        if (tf != null)
        {
            mTimeText = tf.gameObject.GetComponent<Text>();

            // DateTime时间格式转换为Unix时间戳格式
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            // A tick is 100 ns, so dividing by 10,000,000 gives whole seconds since 1970 measured
            // in local time.
            long t = (System.DateTime.Now.Ticks - startTime.Ticks) / 10000000;
            // The current timestamp is passed as the second argument of the InstallTime lookup,
            // and the returned string is parsed as the install timestamp.
            string st = GameDataManager.GetSetttingData("InstallTime", t.ToString());
            long installTime = long.Parse(st);
            // m_TimeLeft holds the offer's end as a realtimeSinceStartup value, 14400 seconds
            // after install. Installed 3600 s ago at realtime 5, it is 10800 + 5 = 10805, so
            // Update shows 10800 seconds left.
            m_TimeLeft = 14400 - (t - installTime) + Time.realtimeSinceStartup;
            if (m_TimeLeft < 0 || GameDataManager.GetSetttingData("BuyPromotion", false))
            {
                gameObject.SetActive(false);
            }
        }
        gameObject.GetComponent<Button>().onClick.AddListener(BuyProduct);

        LanguageTitle();

        RefreshPrice();
    }

    void OnEnable()
    {
        // 第一次启用时还没有Start，由Start刷新
        if (mTitle == null) return;
        LanguageTitle();
     
        RefreshPrice();
    }

    void LanguageTitle()
    {
        string LanguageText = LanguageManager.Instance.GetText(((int)TextID.BtnBuyTipTex).ToString());
        int _num = IAPManager.Instance.IAP_Config.GetBuyNumByProduct_ID(productId);
        // The localized button text has its [num] placeholder replaced by the amount configured
        // for this product.
        mTitle.text = LanguageText.Replace("[num]", _num.ToString());
    }

    public void RefreshPrice()
    {
       mPrice.text = IAPManager.Instance.GetProdectPrice(productId);
    }

    void Update()
    {
        if (mTimeText != null && gameObject.activeInHierarchy)
        {
            // Remaining whole seconds, shown as hh:mm:ss: 3725 shows 01:02:05. At zero or below,
            // the item hides itself.
            int t=(int)(m_TimeLeft - Time.realtimeSinceStartup);
            if (m_TimeLeft > 0 && t>0 )
            {
                TimeSpan ptime = new TimeSpan(0, 0, 0, t);
                mTimeText.text = string.Format("{0:hh\\:mm\\:ss}", ptime);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    void BuyProduct()
    {
        SoundManager.Instance.PlayButtonEffect();

        IAPManager.Instance.BuyProduct(productId, (isSuss, pid) =>
        {
            string _pid = pid;
            if (isSuss)
            {
                IAPConfig _Config = IAPManager.Instance.IAP_Config;

                // The configured amount selects the outcome: a negative amount logs an error, zero
                // marks ads as bought, and a positive amount is granted as gold.
                int _buyNum = _Config.GetBuyNumByProduct_ID(pid);
        
                if (_buyNum < 0)
                {
                    Debug.LogError("------内购错误-------");
                    return;
                }
                if (_buyNum == 0)
                {
                    AdManager.IsBuyAd = true;
                    UIRoot.Instance.ShowFloatingText(TextID.BtnRemoveAd, true);
                }
                else if (_buyNum > 0)
                {
                    // Products whose ID contains giftcoin are the promotion. BuyPromotion is the
                    // setting Start checks before hiding this item.
                    if (_pid.Contains("giftcoin"))
                    {
                        GameDataManager.SaveSetting("BuyPromotion", "1");
                        gameObject.SetActive(false);
                    }
                    int _num = IAPManager.Instance.IAP_Config.GetBuyNumByProduct_ID(pid);
                    Debug.LogError("------购买成功-------"+ _num);
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowRewardGold(_num);

                    Window_Bag _Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                    if (_Bag != null)
                    {
                    }

                    Window_Store _Store = WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
                    if (_Store != null)
                    {

                    }
                }
            }
            else
            {
                Debug.LogError("购买失败!");
            }
        });
    }
}
