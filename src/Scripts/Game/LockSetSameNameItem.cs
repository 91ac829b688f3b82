/*
 * Runs a four-slot lock that accepts any of four organ items. With m_CanGet, each slot saves the
 * placed item's index as mission data, and clicking a filled slot returns the item. Without it,
 * each placement saves an operation flag named after the operation plus "Set" plus the slot index.
 * The lock opens once four placements are counted, and Start recounts those flags on load so a
 * finished lock opens again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockSetSameNameItem : LockBase
{
	protected override void CloseInit()
	{
		this.m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		this.m_MyKey = new int[this.m_Triggers.Length];
		for (int i = 0; i < this.m_MyKey.Length; i++)
		{
			this.m_MyKey[i] = GameDataManager.GetMissionData(this.m_OpreationName + "Set" + i, -1);
		}
		if (this.m_CanGet)
		{
			for (int j = 0; j < this.m_MyKey.Length; j++)
			{
				if (this.m_MyKey[j] != -1)
				{
					this.m_Triggers[j].sprite = this.m_ItemSprites[this.m_MyKey[j]];
					this.m_Triggers[j].SetNativeSize();
					this.m_Triggers[j].Visiable(true);
				}
			}
		}
		else
		{
			for (int k = 0; k < this.m_MyKey.Length; k++)
			{
				if (this.m_MyKey[k] != -1)
				{
					this.m_Triggers[k].Visiable(false);
				}
			}
		}
		base.CloseInit();
	}

	private void Start()
	{
		// The flag names are fixed here. They match the names saved in Btn_TriggerClick only when
		// m_OpreationName is "OpenM5box2".
		if (GameDataManager.GetOpreationData("OpenM5box2Set1"))
		{
			this.m_SetCount++;
		}
		if (GameDataManager.GetOpreationData("OpenM5box2Set2"))
		{
			this.m_SetCount++;
		}
		if (GameDataManager.GetOpreationData("OpenM5box2Set3"))
		{
			this.m_SetCount++;
		}
		if (GameDataManager.GetOpreationData("OpenM5box2Set0"))
		{
			this.m_SetCount++;
		}
		// Fewer than four saved placements leaves the lock closed.
		if (this.m_SetCount < 4)
		{
			return;
		}
		this.LockOpen();
	}

	public override void Btn_TriggerClick(int index)
	{
		if (this.m_MyKey[index] == -1)
		{
			// An empty slot needs one of the four organ items selected; otherwise hint 2064 shows
			// and the click ends.
			if (!this.m_Bag.IsSelect("M5Organ1") && !this.m_Bag.IsSelect("M5Organ2") && !this.m_Bag.IsSelect("M5Organ3") && !this.m_Bag.IsSelect("M5Organ4"))
			{
				if (!string.IsNullOrEmpty("2064"))
				{
					UIRoot.Instance.ShowTop("2064");
				}
				return;
			}
			string itemName = this.m_Bag.m_SelectedItem.m_Info.m_ItemName;
			int itemIndex = 0;
			bool found = false;
			while (itemIndex < this.m_ItemNames.Length)
			{
				if (this.m_ItemNames[itemIndex] == itemName)
				{
					found = true;
					break;
				}
				itemIndex++;
			}
			// The selected organ must also be listed in m_ItemNames, or nothing is placed.
			if (!found)
			{
				return;
			}
			if (this.m_CanGet)
			{
				this.m_Triggers[index].sprite = this.m_ItemSprites[itemIndex];
				this.m_Triggers[index].SetNativeSize();
				this.m_Triggers[index].Show(true);
				GameDataManager.SaveMissionData(this.m_OpreationName + "Set" + index, itemIndex.ToString());
				this.m_Bag.UseItem(true);
				this.m_MyKey[index] = itemIndex;
			}
			else
			{
				// In this mode m_MyKey is not updated. Progress lives only in the saved flag and
				// m_SetCount.
				GameDataManager.SaveOperationData(this.m_OpreationName + "Set" + index);
				this.m_Bag.UseItem(true);
				this.m_Triggers[index].Show(false);
				this.m_SetCount++;
				// For example, the fourth accepted placement raises the count from 3 to 4 and
				// opens the lock.
				if (this.m_SetCount < 4)
				{
					return;
				}
				this.LockOpen();
			}
		}
		else
		{
			// A filled slot returns its item to the bag, resets the saved key to -1 and hides the
			// slot image.
			ItemInfo iteminfo = GameDataManager.GetItemInfo(this.m_ItemNames[this.m_MyKey[index]]);
			this.m_Bag.GetItem(iteminfo, true, true);
			GameDataManager.SaveMissionData(this.m_OpreationName + "Set" + index, "-1");
			this.m_MyKey[index] = -1;
			this.m_Triggers[index].Hide();
		}
	}

	public override void Open()
	{
		base.Open();
		AdManager.Instance.ShowBottmBanner();
	}

	public override void Close()
	{
		base.Close();
		AdManager.Instance.HidenBottomBanner();
	}

	public string[] m_ItemNames;

	public Sprite[] m_ItemSprites;

	public bool m_CanGet;

	private int[] m_MyKey;

	private Window_Bag m_Bag;

	/// <summary>
	/// Placements counted from saved flags in Start plus accepted placements since then.
	/// </summary>
	private int m_SetCount;
}
