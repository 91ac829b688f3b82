/*
 * Drives Unity IAP purchases through a lazily created singleton that is its own IStoreListener.
 * Init reads product definitions from a Resources JSON file and starts asynchronous store
 * initialization, which completes in OnInitialized. Each purchase shows a loading indicator,
 * raises m_IsPurchasing and arms a 30-second timeout coroutine. The store callback or the timeout
 * then hides the indicator, and the flag is cleared three seconds later through the shared
 * CoroutineManager names PurchaseFailed and DelayShowPause.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using System;

public class IAPManager : IStoreListener
{
    private static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }
    private bool m_Inited = false;
    private IStoreController m_controller = null;
    internal bool m_IsPurchasing = false;

    /// <summary>
    /// Set by the two-argument BuyProduct and never cleared, so later one-argument purchases still
    /// report to the last callback given.
    /// </summary>
    Action<bool, string> onPaySuccess;
    public IAPConfig IAP_Config;

    public void Init()
    {
        if (IAP_Config == null)
        {
            TextAsset text = Resources.Load<TextAsset>("GameAd_IAP/IAPConfig");
            if (text == null) { Debug.LogError("没有内购配置文件!"); }
            else
            {
                IAP_Config=JsonUtility.FromJson<IAPConfig>(text.text);
                if(IAP_Config == null) { Debug.LogError("内购配置文件错误!");return; }
            }
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
        {
            IAPItem item = IAP_Config.iAPConfig[i];
            // Items that grant gold are consumable; a BuyNum of zero or less registers a
            // non-consumable product, such as ad removal.
            if (item.BuyNum > 0)
            {
                builder.AddProduct(item.Product_ID, ProductType.Consumable);
            }else
            builder.AddProduct(item.Product_ID, ProductType.NonConsumable);
        }
        // Initialization finishes later through OnInitialized or OnInitializeFailed, so m_Inited
        // stays false until then.
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProduct(string ProductId)
    {
        if (!m_Inited)
        {
            // Before initialization a purchase call only starts Init and buys nothing; the caller
            // has to try again.
            Init();return;
        }
        IAPLoading.Instance.StartLoading();
        // Cancels a pending flag reset left from the previous purchase so m_IsPurchasing stays
        // true for this one.
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        m_IsPurchasing = true;
        // If no store result arrives within 30 seconds, the timeout hides the loading indicator
        // without calling onPaySuccess.
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(30));
        m_controller.InitiatePurchase(ProductId);
    }

    public void BuyProduct(string ProductId,Action<bool,string> paySuccess)
    {
        onPaySuccess = paySuccess;
        BuyProduct(ProductId);
    }

    public string GetProdectPrice(string ProductId)
    {
        if (!m_Inited)
        {
            // Returns an empty string both before initialization and when the product ID is not
            // found.
            Init();return string.Empty;
        }
        Product[] products = m_controller.products.all;
        Debug.Log("==============获取到的产品数量==================="+products.Length);
        for (int i = 0; i < products.Length; i++)
        {
            if (products[i].definition.id.Equals(ProductId))
            {
                Debug.Log("=============ProductId:" + ProductId + "  =================Price:" + products[i].metadata.localizedPriceString);
                return products[i].metadata.localizedPriceString;
            }
        }
        return string.Empty;
    }
    public void RestoreTransaction()
    {
        IAPLoading.Instance.StartLoading();
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        m_IsPurchasing = true;
        CoroutineManager.Instance.AddCoroutine("PurchaseFailed", PurchaseFailed(30));
    }

    #region IStoreListener
    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("===================内购 初始成功==========================");
        m_controller = controller;
        m_Inited = true;
    }

    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("=====================内购 初始失败====================="+error);
        m_Inited = false;
    }

    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
    {
        // The timeout is cancelled first so it cannot hide the indicator or schedule the reset a
        // second time.
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        string ProductId = e.purchasedProduct.definition.id;
        if(onPaySuccess!=null)
        onPaySuccess(true, ProductId);
        IAPLoading.Instance.StopLoading();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());

        // Complete tells Unity IAP the purchase is finished, so the store does not deliver it
        // again.
        return PurchaseProcessingResult.Complete;
    }

    void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (onPaySuccess != null)
            onPaySuccess(false, string.Empty);
        CoroutineManager.Instance.RemoveCoroutine("PurchaseFailed");
        IAPLoading.Instance.StopLoading();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
    }

    #endregion

    private System.Collections.IEnumerator PurchaseFailed(float time)
    {
        yield return new WaitForSeconds(time);
        IAPLoading.Instance.StopLoading();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());        
    }

    private System.Collections.IEnumerator DelayShowPause()
    {
        yield return new WaitForSeconds(3.0f);
        // m_IsPurchasing stays true for three seconds after a result or timeout.
        m_IsPurchasing = false;
    }
}
