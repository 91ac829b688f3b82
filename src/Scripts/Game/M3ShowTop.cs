/*
 * Handles one map area. On enable it plays footsteps, and once WoodenBridge is saved it removes
 * the ghost and makes the ToM4 exit clickable. It also records GetM3WaterPipe whenever the pipe is
 * in the bag. The other methods either play a sound or start chat 46 only when their flag is
 * saved, or show fixed hint texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class M3ShowTop : MonoBehaviour
{
	public GameObject Ghost;

	public Image ToM4;

	private void OnEnable()
	{
		SoundManager.Instance.PlayEffect(SoundName.footSteps);
		if (GameDataManager.GetOpreationData("WoodenBridge"))
		{
			Ghost.SetActive(false);
			this.ToM4.raycastTarget = true;
		}
		Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		// The flag is set on enable while the pipe is held, and nothing here clears it if the item
		// later leaves the bag.
		if (window.hasItemByName("M3WaterPipe"))
		{
			GameDataManager.SaveOperationData("GetM3WaterPipe");
		}
	}

	public void DrawM3Water()
	{
		if (GameDataManager.GetOpreationData("PutM3WaterPipe"))
		{
			SoundManager.Instance.PlayEffect(SoundName.waterPumping);
			Window_Chat.GetWindow().StartChat("46", null, true);
		}
	}

	public void FetchM3Water()
	{
		if (GameDataManager.GetOpreationData("GetWater"))
		{
			SoundManager.Instance.PlayEffect(SoundName.fetchWater);
		}
	}

	public void GetM2Board()
	{
		if (GameDataManager.GetOpreationData("GetM2Board"))
		{
			SoundManager.Instance.PlayEffect(SoundName.knockOnWood);
		}
	}

	public void M3BtnTop1()
	{
		UIRoot.Instance.ShowTop("2006");
	}

	public void M3BtnTop2038()
	{
		UIRoot.Instance.ShowTop("2038");
	}

	public void M3BtnTopDagger()
	{
		// The dagger hint shows only until LockM2Dagger is saved.
		if (!GameDataManager.GetOpreationData("LockM2Dagger"))
		{
			UIRoot.Instance.ShowTop("2007");
		}
	}

	public void M3BtnTop2040()
	{
		UIRoot.Instance.ShowTop("2040");
	}
}
