/*
 * On start, shows a video ad once per save; the "GoMission8VideoAd" flag is saved only from the ad
 * callback.
 */
using UnityEngine;

public class Mission8 : MissionBase
{
    // Use this for initialization
    private void Start()
    {
        if (!GameDataManager.GetOpreationData("GoMission8VideoAd"))
        {
            AdManager.Instance.ShowVideoNoAdmobAd(() => {
                GameDataManager.SaveOperationData("GoMission8VideoAd");
            });
        }
    }

}
