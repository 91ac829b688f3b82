using UnityEngine;
/// <summary>
/// Deserialized product table that maps store product IDs to gold amounts.
/// </summary>
[System.Serializable]
public class IAPConfig
{
    public IAPItem[] iAPConfig;
	/// <summary>
	/// 获取购买后的金币数量
	/// </summary>
	/// <param name="productID">Product identifier.</param>
    public int GetBuyNumByProduct_ID(string productID)
    {
		if (iAPConfig != null) {
			for (int i = 0; i < iAPConfig.Length; i++) {
				Debug.Log(productID+"------->"+iAPConfig[i].Product_ID);
				if (iAPConfig [i].Product_ID.Equals (productID)) {
					return iAPConfig [i].BuyNum;
				}
			}
		}
        // -1 means the ID is not in the table or the table is null.
        return -1;
    }
	 /// <summary>
    /// 购买是否是去掉广告的项目
    /// </summary>
    /// <returns><c>true</c>, if AD product I was removed, <c>false</c> otherwise.</returns>
    /// <param name="productID">Product I.</param>
    public bool IsRemoveADProduct_ID(string productID)
    {
        // Requires iAPConfig to be non-null. A matching product with BuyNum 0 counts as the
        // remove-ads purchase.
        for(int i=0;i<iAPConfig.Length;i++)
        {
            if(iAPConfig[i].Product_ID.Equals(productID) && iAPConfig[i].BuyNum == 0)
            {
                return true;
            }
        }
        return false;
    }
}
[System.Serializable]
public class IAPItem
{
	/// <summary>
	/// 商品序列号
	/// </summary>
	public int ID;
	/// <summary>
	/// 内购商品号
	/// </summary>
	public string Product_ID;
	/// <summary>
	/// 购买后增加的金币数
	/// </summary>
	public int BuyNum;
	/// <summary>
	/// 商品描述
	/// </summary>
	public string Describe;
}
