/*
 * AnimationInfo1 describes one tween step. OperationAnim builds all steps into one paused sequence
 * that is not killed on completion, so it can be played forward and backward repeatedly. m_Value
 * tracks the state. A click at 0 plays forward, and 1.5 seconds later grants m_GetItemNames,
 * removes m_DeleteItemNames and sets 1. A click at 1 with m_CanRewind reverses those item changes
 * at once and plays backward. Completion and rewind call CompleteTween and FlipTween.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class AnimationInfo1
{
	public AnimType m_AnimType1;

	public RectTransform m_Trans;

	/// <summary>
	/// Target position or rotation for Move, PunchRotate and Rotate steps. Alpha steps use m_Alpha
	/// instead.
	/// </summary>
	public Vector3 m_Value;

	/// <summary>
	/// Absolute start time of the step within the sequence, not a delay after the previous step.
	/// </summary>
	public float m_Delay;

	public float m_Time = 1f;

	/// <summary>
	/// Passed as the punch vibrato for PunchRotate steps only.
	/// </summary>
	public int m_Vibrato = 10;

	public int m_Randomness = 90;

	public float m_Alpha = 1f;
}
public class OperationAnim : OperationBase, IPointerClickHandler, IEventSystemHandler
{
	public override void Init()
	{
		base.Init();
		this.GenerateSequence();
		// A saved state of 1 jumps the sequence to its end so the scene reopens in the finished
		// pose.
		if (this.m_Value == 1)
		{
			this.m_Tweener.Complete();
		}
	}

	private void GenerateSequence()
	{
		// Without SetAutoKill(false) the sequence would be destroyed after its first completion
		// and could not be rewound. Pause keeps it from starting on its own.
		this.m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
		for (int i = 0; i < this.m_AnimInfos1.Length; i++)
		{
			switch (this.m_AnimInfos1[i].m_AnimType1)
			{
			case AnimType.Move:
				// Insert places steps at fixed times, so they can overlap. For example, steps at
				// delay 0 and 0.5 with time 1 run together for 0.5 seconds, and the sequence lasts
				// 1.5 seconds.
				this.m_Tweener.Insert(this.m_AnimInfos1[i].m_Delay, this.m_AnimInfos1[i].m_Trans.DOAnchorPos(this.m_AnimInfos1[i].m_Value, this.m_AnimInfos1[i].m_Time, false));
				break;
			case AnimType.PunchRotate:
				this.m_Tweener.Insert(this.m_AnimInfos1[i].m_Delay, this.m_AnimInfos1[i].m_Trans.DOPunchRotation(this.m_AnimInfos1[i].m_Value, this.m_AnimInfos1[i].m_Time, this.m_AnimInfos1[i].m_Vibrato, 1f));
				break;
			case AnimType.Rotate:
				this.m_Tweener.Insert(this.m_AnimInfos1[i].m_Delay, this.m_AnimInfos1[i].m_Trans.DORotate(this.m_AnimInfos1[i].m_Value, this.m_AnimInfos1[i].m_Time, RotateMode.Fast));
				break;
			case AnimType.Alpha:
				// Alpha steps require an Image component on m_Trans.
				this.m_Tweener.Insert(this.m_AnimInfos1[i].m_Delay, this.m_AnimInfos1[i].m_Trans.GetComponent<Image>().DOFade(this.m_AnimInfos1[i].m_Alpha, this.m_AnimInfos1[i].m_Time));
				break;
			}
		}
		this.m_Tweener.OnComplete(delegate()
		{
			this.CompleteTween();
		});
		this.m_Tweener.OnRewind(delegate()
		{
			this.FlipTween();
		});
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Window_Bag window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		// When a required item is set but not selected, the optional hint shows and nothing plays.
		if (!string.IsNullOrEmpty(this.m_NeedSelectItemName) && !window.IsSelect(this.m_NeedSelectItemName))
		{
			if (!string.IsNullOrEmpty(this.m_FailedTopTextId))
			{
				UIRoot.Instance.ShowTop(this.m_FailedTopTextId);
			}
			return;
		}
		if (this.m_Value == 1 && this.m_CanRewind)
		{
			// Clicks are blocked while the sequence runs backward.
			base.gameObject.GetComponent<Image>().raycastTarget = false;
			for (int i = 0; i < this.m_GetItemNames.Length; i++)
			{
				window.DeleteItem(this.m_GetItemNames[i]);
			}
			for (int j = 0; j < this.m_DeleteItemNames.Length; j++)
			{
				window.GetItem(GameDataManager.GetItemInfo(this.m_DeleteItemNames[j]), true, true);
				UIRoot.Instance.ShowTopItem(this.m_DeleteItemNames[j]);
			}
			// On rewind, granted items are removed and consumed items returned immediately, unlike
			// the forward path, which waits.
			this.m_Value = 0;
			this.m_Tweener.PlayBackwards();
		}
		else if (this.m_Value == 0)
		{
			base.gameObject.GetComponent<Image>().raycastTarget = false;
			this.m_Tweener.PlayForward();
			// Clicks are blocked during the forward play, and m_Value stays 0 until the coroutine
			// finishes.
			base.StartCoroutine(this.delay());
		}
	}

	private IEnumerator delay()
	{
		Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		// The 1.5-second wait is fixed and does not depend on the sequence length.
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < this.m_GetItemNames.Length; i++)
		{
			Bag.GetItem(GameDataManager.GetItemInfo(this.m_GetItemNames[i]), true, true);
			UIRoot.Instance.ShowTopItem(this.m_GetItemNames[i]);
		}
		for (int j = 0; j < this.m_DeleteItemNames.Length; j++)
		{
			Bag.DeleteItem(this.m_DeleteItemNames[j]);
		}
		this.m_Value = 1;
		yield break;
	}

	public AnimationInfo1[] m_AnimInfos1;

	public bool m_CanRewind;

	private Sequence m_Tweener;
}
