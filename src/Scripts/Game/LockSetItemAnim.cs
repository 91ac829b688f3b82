/*
 * Runs a four-slot lock. Each slot stores the index into m_ItemNames of the item placed in it,
 * saved as mission data under the operation name plus "Set" plus the slot index, with -1 meaning
 * empty. CloseInit reloads those values and restores the slot images. Btn_TriggerClick either
 * places the selected bag item into an empty slot or returns a filled slot's item to the bag. When
 * every slot holds the item whose index equals its own, four images rotate one after another, the
 * lock opens and chat 44 starts.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LockSetItemAnim : LockBase
{
	private void Awake()
	{
		this.m_TestAction = this.TestAction;
	}

	protected override void CloseInit()
	{
		this.m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		// One saved key per trigger. Every saved index must also be valid for m_ItemSprites and
		// m_ItemNames.
		this.m_MyKey = new int[this.m_Triggers.Length];
		for (int i = 0; i < this.m_MyKey.Length; i++)
		{
			this.m_MyKey[i] = GameDataManager.GetMissionData(this.m_OpreationName + "Set" + i, -1);
		}
		// With m_CanGet, a filled slot is redrawn with the sprite of the item it holds.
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

	public override void Btn_TriggerClick(int index)
	{
		// The hint shows when none of the four badges is selected, but the click is not stopped
		// here. An empty slot then returns only if no item at all is selected.
		if (!this.m_Bag.IsSelect("M3RedBadge") && !this.m_Bag.IsSelect("M2BlueBadge") && !this.m_Bag.IsSelect("M1GreenBadge") && !this.m_Bag.IsSelect("M1PurpleBadge") && !string.IsNullOrEmpty(this.m_FailedTopTextId))
		{
			UIRoot.Instance.ShowTop(this.m_FailedTopTextId);
		}
		if (this.m_MyKey[index] == -1)
		{
			if (this.m_Bag.m_SelectedItem == null)
			{
				return;
			}
			string itemName = this.m_Bag.m_SelectedItem.m_Info.m_ItemName;
			int itemIndex = 0;
			bool found = false;
			// Linear search for the item's position. For example, with m_ItemNames {"A","B","C"}
			// and "B" selected, itemIndex ends at 1.
			while (itemIndex < this.m_ItemNames.Length)
			{
				if (this.m_ItemNames[itemIndex] == itemName)
				{
					found = true;
					break;
				}
				itemIndex++;
			}
			if (!found)
			{
				return;
			}
			if (this.m_CanGet)
			{
				this.m_Triggers[index].sprite = this.m_ItemSprites[itemIndex];
				this.m_Triggers[index].SetNativeSize();
				this.m_Triggers[index].Show(true);
			}
			else
			{
				// Without m_CanGet, an item is accepted only in the slot matching its own index.
				// For example, item 2 fits only slot 2, and any other slot leaves the item in the
				// bag.
				if (itemIndex != index)
				{
					return;
				}
				this.m_Triggers[index].Show(false);
			}
			// The slot is saved, the bag item consumed and the in-memory key updated together, so
			// a reload shows the same placement.
			GameDataManager.SaveMissionData(this.m_OpreationName + "Set" + index, itemIndex.ToString());
			this.m_Bag.UseItem(true);
			this.m_MyKey[index] = itemIndex;
			// Completion check: every slot must hold its own index. Any empty (-1) or misplaced
			// slot ends the click here.
			for (int i = 0; i < this.m_MyKey.Length; i++)
			{
				if (this.m_MyKey[i] != i)
				{
					return;
				}
			}
			// Expects at least four triggers. The animation below also needs four imagesAnim
			// entries and three imagesHide entries.
			for (int j = 0; j < 4; j++)
			{
				this.m_Triggers[j].raycastTarget = false;
			}
			for (int k = 0; k < this.imagesVis.Length; k++)
			{
				this.imagesVis[k].Visiable(true);
			}
			// The rotations run in sequence, alternating -270 and 270 degrees over 1 second each.
			// After each of the first three steps the matching imagesHide image is hidden. The
			// iron gate sound plays before the last rotation, and LockOpen plus chat 44 follow
			// about 4 seconds after the click.
			this.imagesAnim[0].rectTransform.DOLocalRotate(new Vector3(0f, 0f, -270f), 1f, RotateMode.Fast).OnComplete(delegate
			{
				this.imagesHide[0].Hide();
				this.imagesAnim[1].rectTransform.DOLocalRotate(new Vector3(0f, 0f, 270f), 1f, RotateMode.Fast).OnComplete(delegate
				{
					this.imagesHide[1].Hide();
					this.imagesAnim[2].rectTransform.DOLocalRotate(new Vector3(0f, 0f, -270f), 1f, RotateMode.Fast).OnComplete(delegate
					{
						this.imagesHide[2].Hide();
						SoundManager.Instance.PlayEffect(SoundName.Irongate);
						this.imagesAnim[3].rectTransform.DOLocalRotate(new Vector3(0f, 0f, 270f), 1f, RotateMode.Fast).OnComplete(delegate
						{
							this.LockOpen();
							Window_Chat.GetWindow().StartChat("44", null, true);
						});
					});
				});
			});
		}
		else
		{
			// A filled slot gives its item back to the bag, resets the saved key to -1 and hides
			// the slot image.
			ItemInfo iteminfo = GameDataManager.GetItemInfo(this.m_ItemNames[this.m_MyKey[index]]);
			this.m_Bag.GetItem(iteminfo, true, true);
			GameDataManager.SaveMissionData(this.m_OpreationName + "Set" + index, "-1");
			this.m_MyKey[index] = -1;
			this.m_Triggers[index].Hide();
		}
	}

	private void TestAction(string str)
	{
	}

	/// <summary>
	/// Opening the lock view shows the bottom banner ad; Close hides it again.
	/// </summary>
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

	public Image[] imagesAnim;

	public Image[] imagesVis;

	public Image[] imagesHide;

	public string m_FailedTopTextId;

	private Action<string> m_TestAction;
}
