/*
 * On first entry starts chat 6 and saves GoMission4. It keeps offering a video ad on each start
 * until the ad manager invokes the callback that saves GoMission4VideoAd.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mission4 : MissionBase
{
	private void Start()
	{
		if (!GameDataManager.GetOpreationData("GoMission4"))
		{
			Window_Chat.GetWindow().StartChat("6", null, true);
			GameDataManager.SaveOperationData("GoMission4");
		}
		if (!GameDataManager.GetOpreationData("GoMission4VideoAd"))
		{
			AdManager.Instance.ShowVideoNoAdmobAd(delegate()
			{
				GameDataManager.SaveOperationData("GoMission4VideoAd");
			});
		}
	}
}
