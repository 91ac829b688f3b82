/*
 * On click, raises the saved "Chapter" mission value to m_ChapterIndex but never lowers it; the
 * read passes 1 as its fallback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ComponentSetChapter : MonoBehaviour, IPointerClickHandler
{
	public int m_ChapterIndex;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (GameDataManager.GetMissionData("Chapter", 1) < m_ChapterIndex)
			GameDataManager.SaveMissionData("Chapter", m_ChapterIndex.ToString());
	}
}
