/*
 * Drives the phone-pickup scene from saved flags. On enable, if the phone was already picked up,
 * it replays the pickup tween and the low-power flash. The video and play button show only while
 * chat 7 has not run, and the object hides itself once GetM3Phone is set. FirstGetPhone records
 * the first pickup. PlayChat7 starts chat 7 once and passes PlayComplete as its callback.
 * PlayComplete hides the video, flashes the low-power image and re-enables clicks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GetPhone : MonoBehaviour
{
	public DOTweenAnimation Getphone;

	public Image video;

	public Image LowPower;

	public GameObject BlackMask;

	public Image play;

	private void OnEnable()
	{
		if (GameDataManager.GetOpreationData("FirstGetPhone"))
		{
			this.Getphone.DOPlayForward();
			this.play.InVisiable();
			this.BlackMask.SetActive(true);
			this.video.InVisiable();
			// A fade to 0 with 2 yoyo loops fades the image out and back in once over about 2
			// seconds.
			this.LowPower.DOFade(0f, 1f).SetLoops(2, LoopType.Yoyo);
		}
		// When both flags allow it, this block runs after the first one and overrides its hiding
		// of the video and play button. They therefore stay visible until chat 7 has been played.
		if (GameDataManager.GetOpreationData("FirstGetPhone") && !GameDataManager.GetOpreationData("PlayChat7"))
		{
			this.Getphone.DOPlayForward();
			this.play.Visiable(true);
			this.BlackMask.SetActive(true);
			this.video.Visiable(true);
			this.LowPower.DOFade(0f, 1f).SetLoops(2, LoopType.Yoyo);
		}
		if (GameDataManager.GetOpreationData("GetM3Phone"))
		{
			base.gameObject.SetActive(false);
		}
	}

	public void FirstGetPhone()
	{
		this.Getphone.DOPlayForward();
		// Clicks on this image stay blocked until PlayComplete turns them back on after the video
		// hides.
		base.GetComponent<Image>().raycastTarget = false;
		this.BlackMask.SetActive(true);
		if (!GameDataManager.GetOpreationData("FirstGetPhone"))
		{
			GameDataManager.SaveOperationData("FirstGetPhone");
		}
	}

	public void PlayChat7()
	{
		this.play.Hide();
		if (!GameDataManager.GetOpreationData("PlayChat7"))
		{
			Window_Chat.GetWindow().StartChat("7", this.PlayComplete, true);
			// The flag is saved as soon as the chat starts, so a second click never restarts chat
			// 7.
			GameDataManager.SaveOperationData("PlayChat7");
		}
	}

	public void PlayComplete(string a)
	{
		this.BlackMask.SetActive(true);
		// The sound, the three-loop flash and the click re-enable wait until the video's hide
		// tween finishes.
		this.video.Hide().OnComplete(delegate
		{
			SoundManager.Instance.PlayEffect(SoundName.LackElectricity);
			this.LowPower.DOFade(0f, 1f).SetLoops(3, LoopType.Yoyo);
			base.GetComponent<Image>().raycastTarget = true;
		});
	}

	public void GetM3PhoneChat()
	{
		if (GameDataManager.GetOpreationData("GetM3Phone"))
		{
			Window_Chat.GetWindow().StartChat("24", null, true);
		}
	}
}
