/*
 * On start, if the rocker has been used, places the stone at its lowered position and disables the
 * engine button. On enable it plays footsteps. The other methods show fixed hints or start chats
 * 29 and 31, each only the first time, guarded by a saved flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class M4ShopTop : MonoBehaviour
{
	public RectTransform DownStone;

	public Image BtnEngine;

	private void Start()
	{
		if (GameDataManager.GetOpreationData("UseM3Rocker"))
		{
			// Sets the stone straight to fixed coordinates instead of animating it.
			this.DownStone.localPosition = new Vector2(-442f, 13f);
			this.BtnEngine.raycastTarget = false;
		}
	}

	private void OnEnable()
	{
		SoundManager.Instance.PlayEffect(SoundName.footSteps);
	}

	public void M4BtnTop1()
	{
		UIRoot.Instance.ShowTop("2011");
	}

	public void M4BtnTop4()
	{
		UIRoot.Instance.ShowTop("2014");
	}

	public void M4FirstOpenDoor()
	{
		if (!GameDataManager.GetOpreationData("M4FirstOpenDoor"))
		{
			Window_Chat.GetWindow().StartChat("29", null, true);
			// The flag is saved right after the chat starts, so each chat runs at most once.
			GameDataManager.SaveOperationData("M4FirstOpenDoor");
		}
	}

	public void M4FirstOpenWell()
	{
		if (!GameDataManager.GetOpreationData("M4FirstOpenWell"))
		{
			Window_Chat.GetWindow().StartChat("31", null, true);
			GameDataManager.SaveOperationData("M4FirstOpenWell");
		}
	}
}
