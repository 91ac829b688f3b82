/*
 * A pop-up that also shows the bottom banner ad while it is open.
 */
using UnityEngine;

public class PopAd : PopBase
{
    public override void Open()
    {
        base.Open();
        AdManager.Instance.ShowBottmBanner();
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.HidenBottomBanner();
    }
}
