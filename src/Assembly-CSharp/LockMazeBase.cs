/*
 * Moves an item one cell at a time through a grid maze, where index = row * m_ColDount + column
 * and each cell allows or blocks the four directions. The current cell is saved as mission data
 * after every step, and CloseInit restores it. Reaching m_FinishIndex opens the lock. With
 * m_NeedToSet, the item must first be placed from the bag through m_SetTrigger; a saved operation
 * flag records that this was done.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[System.Serializable]
public class MazePointInfo
{
    /// <summary>
    /// The four flags follow the order of Btn_TriggerClick's index: up, down, left, right.
    /// </summary>
    public bool[] m_CanMove = new bool[4];
}

public class LockMazeBase : LockBase
{
    public Image m_ItemImage;
    private RectTransform m_ItemTrans;
    public MazePointInfo[] m_MazeInfos;
    public int m_ColDount;
    public int m_FinishIndex;
    private int m_NowIndex;
    public Vector2 m_RegionPos;
    public Vector2 m_OffsetDis;
    public bool m_NeedToSet;
    public Image m_SetTrigger;
    public string m_SetItemName;
    public string m_SetFloatingTextId;
    private Window_Bag m_Bag;
    protected override void CloseInit()
    {
        if (m_NeedToSet)
        {
            // Once the item has been placed, the trigger is switched off and the item shown.
            // Otherwise the click handler is wired and the bag is cached for Btn_SetItem.
            if (GameDataManager.GetOpreationData(m_OpreationName + "SetItem"))
            {
                m_SetTrigger.raycastTarget = false;
                m_ItemImage.Visiable();
            }
            else
            {
                m_SetTrigger.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Btn_SetItem();
                });
                m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            }
        }

        m_NowIndex = GameDataManager.GetMissionData(m_OpreationName + "Pos", 0);
        m_ItemTrans = m_ItemImage.rectTransform;
        int x = m_NowIndex / m_ColDount;
        int y = m_NowIndex % m_ColDount;
        // Example: with m_ColDount 4, index 6 is row 1, column 2, so the item sits at (2 *
        // m_OffsetDis.x, -m_OffsetDis.y) from m_RegionPos; rows go downward.
        m_ItemTrans.anchoredPosition = new Vector2(y * m_OffsetDis.x, -x * m_OffsetDis.y) + m_RegionPos;

        base.CloseInit();
        
    }

    protected override void OpenInit()
    {
        m_SetTrigger.raycastTarget = false;
        int x = m_FinishIndex / m_ColDount;
        int y = m_FinishIndex % m_ColDount;
        m_ItemImage.rectTransform.anchoredPosition = new Vector2(y * m_OffsetDis.x, -x * m_OffsetDis.y) + m_RegionPos;
        m_ItemImage.Visiable();
        base.OpenInit();
    }

    public override void Btn_TriggerClick(int index)
    {
        int x = m_NowIndex / m_ColDount;
        int y = m_NowIndex % m_ColDount;
        // There is no bounds check, so the maze data must never allow a move off the grid.
        if (!m_MazeInfos[m_NowIndex].m_CanMove[index])
            return;

        if (index == 0)
        {
            x--;
        }
        else if (index == 1)
        {
            x++;
        }
        else if (index == 2)
        {
            y--;
        }
        else if (index == 3)
        {
            y++;
        }
        m_NowIndex = x * m_ColDount + y;
        // Finishes any running move tween first, so fast clicks snap the previous step to its
        // cell.
        m_ItemTrans.DOComplete();
        m_ItemTrans.DOAnchorPos(new Vector2(y * m_OffsetDis.x, -x * m_OffsetDis.y) + m_RegionPos, 0.1f);
        GameDataManager.SaveMissionData(m_OpreationName + "Pos", m_NowIndex.ToString());
        if (m_NowIndex == m_FinishIndex)
        {
            LockOpen();
        }
    }


    public void Btn_SetItem()
    {
        // Only the item named m_SetItemName is accepted; any other selection shows the optional
        // floating text.
        if (m_Bag.IsSelect(m_SetItemName))
        {
            GameDataManager.SaveOperationData(m_OpreationName + "SetItem");
            m_Bag.UseItem(true);
            m_ItemImage.Show();
            m_SetTrigger.raycastTarget = false;
        }
        else if (!string.IsNullOrEmpty(m_SetFloatingTextId))
        {
            UIRoot.Instance.ShowTop(m_SetFloatingTextId);
        }
    }
}
