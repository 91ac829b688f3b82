/*
 * Shows chat "13" on the first visit only. The video ad is offered each start until its callback
 * saves "GoMission7VideoAd".
 */
using UnityEngine;

public class Mission7 : MissionBase
{
    private void Start()
    {
        if (!GameDataManager.GetOpreationData("GoMission7"))
        {
            Window_Chat.GetWindow().StartChat("13");
            GameDataManager.SaveOperationData("GoMission7");
        }
        if (!GameDataManager.GetOpreationData("GoMission7VideoAd"))
        {
            AdManager.Instance.ShowVideoNoAdmobAd(() =>
            {
                GameDataManager.SaveOperationData("GoMission7VideoAd");
            });
        }
    }
}
