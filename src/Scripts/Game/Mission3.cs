/*
 * On first entry starts chat 4 and saves GoMission3. Separately, it keeps offering a video ad on
 * each start until the ad manager invokes the callback that saves GoMission3VideoAd.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mission3 : MissionBase
{
	private void Start()
	{
		if (!GameDataManager.GetOpreationData("GoMission3"))
		{
			Window_Chat.GetWindow().StartChat("4", null, true);
			GameDataManager.SaveOperationData("GoMission3");
		}
		if (!GameDataManager.GetOpreationData("GoMission3VideoAd"))
		{
			AdManager.Instance.ShowVideoNoAdmobAd(delegate()
			{
				GameDataManager.SaveOperationData("GoMission3VideoAd");
			});
		}
	}
}
