/*
 * Shows the same once-per-save video ad on start as Mission8, keyed by the "GoMission9VideoAd"
 * flag.
 */
using UnityEngine;

public class Mission9 : MissionBase
{
    private void Start()
    {
        if (!GameDataManager.GetOpreationData("GoMission9VideoAd"))
        {
            AdManager.Instance.ShowVideoNoAdmobAd(() => {
                GameDataManager.SaveOperationData("GoMission9VideoAd");
            });
        }
    }
}
