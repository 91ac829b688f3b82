/*
 * Slots that take items from the bag. Clicking an empty slot while a listed item is selected
 * places that item, saves its index under m_OpreationName + "Set" + slot, and uses the item up.
 * Clicking a filled slot returns the item to the bag and saves -1. With m_CanGet set, any listed
 * item fits any slot and shows its sprite; otherwise only item i fits slot i. The lock opens one
 * second after every slot i holds item i, and OpenDoor plays first if it is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
//拖拽物品到具体位置
public class M9SetItem : LockBase
{
	public string[] m_ItemNames;
	public Sprite[] m_ItemSprites;
	public bool m_CanGet;
	private int[] m_MyKey;
	private Window_Bag m_Bag;

	public string m_FailedTopTextId;

    public AudioSource OpenDoor;

	protected override void CloseInit()
	{
		m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		m_MyKey = new int[m_Triggers.Length];
		for (int i = 0; i < m_MyKey.Length; i++)
		{
			// -1 marks an empty slot; reading the saved values here lets placements survive a
			// reload.
			m_MyKey[i] = GameDataManager.GetMissionData(m_OpreationName + "Set" + i, -1);
		}
		if (m_CanGet)
		{
			for (int i = 0; i < m_MyKey.Length; i++)
			{
				if (m_MyKey[i] == -1)
					continue;
				m_Triggers[i].sprite = m_ItemSprites[m_MyKey[i]];
				m_Triggers[i].SetNativeSize();
				m_Triggers[i].Visiable();
			}
		}
		else
		{
			for (int i = 0; i < m_MyKey.Length; i++)
			{
				if (m_MyKey[i] != -1)
				{
					m_Triggers[i].Visiable(false);
				}
			}
		}
		base.CloseInit();
	}

	public override void Btn_TriggerClick(int index)
	{
		// Shows the failure tip when an empty slot is clicked while none of the three named props
		// is selected; the placement attempt then still runs.
		if (m_MyKey[index] == -1 && !m_Bag.IsSelect("M9Prop1") && !m_Bag.IsSelect("M9Prop2") && !m_Bag.IsSelect("M9Prop3")&&!string.IsNullOrEmpty(m_FailedTopTextId))
		{
			UIRoot.Instance.ShowTop(m_FailedTopTextId);
		}
		if (m_MyKey[index] == -1)
		{
			if (m_Bag.m_SelectedItem == null)
				return;
			string itemName = m_Bag.m_SelectedItem.m_Info.m_ItemName;
			int itemIndex = 0;
			bool found = false;
			for (; itemIndex < m_ItemNames.Length; itemIndex++)
			{
				if (m_ItemNames[itemIndex] == itemName)
				{
					found = true;
					break;
				}
			}
			if (!found)
				return;
			if (m_CanGet)
			{
				m_Triggers[index].sprite = m_ItemSprites[itemIndex];
				m_Triggers[index].SetNativeSize();
				m_Triggers[index].Show();
			}
			else
			{
				if (itemIndex != index)
					return;
				m_Triggers[index].Show(false);
			}

			GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, itemIndex.ToString());
			m_Bag.UseItem();
			m_MyKey[index] = itemIndex;

			for (int i = 0; i < m_MyKey.Length; i++)
			{
				if (m_MyKey[i] != i)
					return;
			}

            if(OpenDoor!=null)
            {
                OpenDoor.Play();
            }
            StartCoroutine(DelayLockOpen());
            
		}
		else
		{
			var itemInfo = GameDataManager.GetItemInfo(m_ItemNames[m_MyKey[index]]);
			m_Bag.GetItem(itemInfo);
			GameDataManager.SaveMissionData(m_OpreationName + "Set" + index, "-1");
			m_MyKey[index] = -1;
			m_Triggers[index].Hide();
		}
	}
    IEnumerator DelayLockOpen()
    {
        yield return new WaitForSeconds(1);
        LockOpen();
    }
}
