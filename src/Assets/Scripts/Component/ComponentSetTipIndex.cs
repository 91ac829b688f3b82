/*
 * On click, saves m_TipIndex as the "TipIndex" mission value through GameDataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ComponentSetTipIndex : MonoBehaviour, IPointerClickHandler
{
	public string m_TipIndex;

	public void OnPointerClick(PointerEventData eventData)
	{
            GameDataManager.SaveMissionData("TipIndex", m_TipIndex);
	}
}
