/*
 * Runs the engine puzzle. Once both oil flags are saved, the rocker target becomes clickable; this
 * is checked on enable and after each UseOil. UseOil plays the pour sound once per side, guarded
 * by the left and right sound flags. UseRocker runs once: it hides Back, plays the engine sound
 * and gear animations, and starts chat 27. Five seconds later ClosePanel hides the engine panel
 * and plays the stone tween.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OnsetAnim : MonoBehaviour
{
	private void OnEnable()
	{
		if (GameDataManager.GetOpreationData("Oilleft") && GameDataManager.GetOpreationData("Oilright"))
		{
			this.PutM3Rocker.raycastTarget = true;
		}
	}

	public void UseOil()
	{
		if (GameDataManager.GetOpreationData("Oilleft") && !GameDataManager.GetOpreationData("OilleftSound"))
		{
			SoundManager.Instance.PlayEffect(SoundName.pourOil);
			GameDataManager.SaveOperationData("OilleftSound");
		}
		if (GameDataManager.GetOpreationData("Oilright") && !GameDataManager.GetOpreationData("OilrightSound"))
		{
			SoundManager.Instance.PlayEffect(SoundName.pourOil);
			GameDataManager.SaveOperationData("OilrightSound");
		}
		if (GameDataManager.GetOpreationData("Oilleft") && GameDataManager.GetOpreationData("Oilright"))
		{
			this.PutM3Rocker.raycastTarget = true;
		}
	}

	public void UseRocker()
	{
		// isPlay is only an instance field, so this one-shot guard resets whenever the component
		// is created again.
		if (this.isPlay)
		{
			this.Back.SetActive(false);
			SoundManager.Instance.PlayEffect(SoundName.engine);
			this.RotateRope.GetComponent<UIImageAnimation>().play();
			this.RotateGear.GetComponent<UIImageAnimation>().play();
			this.bigGear.DOPlayForward();
			this.bigGear1.DOPlayForward();
			this.BrownGear.DOPlayForward();
			Window_Chat.GetWindow().StartChat("27", null, true);
			base.StartCoroutine(this.ClosePanel());
			this.isPlay = false;
		}
	}

	private IEnumerator ClosePanel()
	{
		// The engine panel stays visible for 5 seconds while the gear animations run.
		yield return new WaitForSeconds(5f);
		this.panelEngine.SetActive(false);
		this.DownStone.DOPlayForward();
		yield break;
	}

	public GameObject RotateRope;

	public GameObject RotateGear;

	public DOTweenAnimation bigGear;

	public DOTweenAnimation bigGear1;

	public DOTweenAnimation BrownGear;

	public Image PutM3Rocker;

	public GameObject panelEngine;

	public DOTweenAnimation DownStone;

	public GameObject Back;

	private bool isPlay = true;
}
