/*
 * An OperationAnim that, whenever its sequence completes, also invokes m_Event and plays the
 * waggle tween after the base completion handling.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class River : OperationAnim
{
	public DOTweenAnimation waggle;

	public override void CompleteTween()
	{
		base.CompleteTween();
		this.m_Event.Invoke();
		this.waggle.DOPlay();
	}

	public UnityEngine.Events.UnityEvent m_Event = new UnityEngine.Events.UnityEvent();
}
