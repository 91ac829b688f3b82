/*
 * On the first visit starts chat "10", stores the "BtnApriseOpen" setting and marks the visit; a
 * video ad shows on each start until its callback saves "GoMission5VideoAd".
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mission5 : MissionBase
{
    void Start()
    {
        if (!GameDataManager.GetOpreationData("GoMission5"))
        {
            Window_Chat.GetWindow().StartChat("10", null, true);
            GameDataManager.SaveSetting("BtnApriseOpen", "1");
            GameDataManager.SaveOperationData("GoMission5");
        }
        if (!GameDataManager.GetOpreationData("GoMission5VideoAd"))
        {
            AdManager.Instance.ShowVideoNoAdmobAd(() =>
            {
                GameDataManager.SaveOperationData("GoMission5VideoAd");
            });
        }
    }
}
