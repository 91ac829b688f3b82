/*
 * Shows the shared reset button in Window_Common while m_Lock is closed, and wires the button to
 * m_Lock.LockReset. If m_NeedPreOperation names an operation that has not been recorded yet, a
 * coroutine checks every frame until that operation is saved and then shows the button if the lock
 * is still closed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 激活重置按钮
/// </summary>
public class ComponentReset : MonoBehaviour
{
	public LockBase m_Lock;
	/// <summary>
	/// 当需要前置条件时使用，此处为前置操作OpreationName
	/// </summary>
	public string m_NeedPreOperation;

	private void OnEnable()
	{
		if (string.IsNullOrEmpty(m_NeedPreOperation) || GameDataManager.GetOpreationData(m_NeedPreOperation))
		{
			if (!m_Lock.m_LockOpend)
				WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowResetBtn(()=> { m_Lock.LockReset(); });
			else
			{
				enabled = false;
			}
		}
		else
		{
			StartCoroutine(ChargeCondition());
		}
	}
	private void OnDisable()
	{
		// Hides the button under the same conditions OnEnable uses to show it: the lock is closed
		// and any prerequisite operation is recorded.
		if (!m_Lock.m_LockOpend)
			if (string.IsNullOrEmpty(m_NeedPreOperation) || GameDataManager.GetOpreationData(m_NeedPreOperation))
				WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideResetBtn();
	}

	IEnumerator ChargeCondition()
	{
		while (!GameDataManager.GetOpreationData(m_NeedPreOperation))
		{
			yield return 0;
		}
		if (!m_Lock.m_LockOpend)
			WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowResetBtn(()=> { m_Lock.LockReset(); });
	}
}
