/*
 * Runs a sliding puzzle in which seven trigger objects sit on eight slot transforms with one slot
 * left empty, and a click tweens the clicked trigger into the empty slot when the two slots are
 * linked. CanMove records which slots are occupied. Btn_TriggerClick finds the empty slot from
 * CanMove, counts the triggers that sit on their target slots, and opens the lock once all seven
 * match. Each finished move updates CanMove and calls Btn_TriggerClick again, so the solve check
 * also runs after every move. LockReset, LockOpen and Start (when the saved "LockGame2" flag is
 * set) snap the triggers to a fixed layout by assigning positions directly.
 */
using DG.Tweening;
using UnityEngine;

public class M8Game2Move : LockBase
{
    /// <summary>
    /// Occupancy per slot: true means a trigger sits on that slot and false marks the empty slot.
    /// Start and LockReset leave only index 0 false, and each finished move flips one entry to true
    /// and one to false, so exactly one entry stays false.
    /// </summary>
    private bool[] CanMove = new bool[8];
    /// <summary>
    /// Eight slot positions. Triggers are matched to slots by comparing world positions with ==,
    /// which Unity's Vector3 treats as approximately equal.
    /// </summary>
    public Transform[] MoveTrans;
    /// <summary>
    /// Number of triggers found on their target slot during the latest click; seven means solved.
    /// </summary>
    private int trueSpriteNumber;
    /// <summary>
    /// Index of the slot that is currently empty, read from CanMove at the start of each click.
    /// </summary>
    private int NullNumber;
    /// <summary>
    /// Slot that the moving trigger leaves, found by scanning positions. Only the move into slot 0
    /// uses it; the other branches name the source slot directly.
    /// </summary>
    private int beforePositionNumber;
    /// <summary>
    /// True while a tween is running, which stops another move from starting until the completion
    /// callback clears it.
    /// </summary>
    private bool BtnIsMove;
    public int[] m_TrueKey, m_MyKey;
    /// <summary>
    /// Index 0 keeps its default false, so slot 0 begins empty, matching the layout that LockReset
    /// builds.
    /// </summary>
    private void Start()
    {
        for (int i = 1; i < CanMove.Length; i++)
        {
            CanMove[i] = true;
        }

        // When the saved flag is set, the triggers go straight to the solved layout. CanMove needs
        // no change because that layout also fills slots 1 to 7.
        if (GameDataManager.GetOpreationData("LockGame2"))
        {
            m_Triggers[0].transform.position = MoveTrans[1].position;
            m_Triggers[1].transform.position = MoveTrans[3].position;
            m_Triggers[2].transform.position = MoveTrans[2].position;
            m_Triggers[3].transform.position = MoveTrans[7].position;
            m_Triggers[4].transform.position = MoveTrans[6].position;
            m_Triggers[5].transform.position = MoveTrans[4].position;
            m_Triggers[6].transform.position = MoveTrans[5].position;
        }
    }
    /// <summary>
    /// Puts trigger k on slot k+1 for k = 0..6, empties slot 0 and clears the solve count.
    /// </summary>
    public override void LockReset()
    {
        CanMove[0] = false;
        trueSpriteNumber = 0;
        for (int i = 1; i < CanMove.Length; i++)
        {
            CanMove[i] = true;
        }
        m_Triggers[0].transform.position = MoveTrans[1].position;
        m_Triggers[1].transform.position = MoveTrans[2].position;
        m_Triggers[2].transform.position = MoveTrans[3].position;
        m_Triggers[3].transform.position = MoveTrans[4].position;
        m_Triggers[4].transform.position = MoveTrans[5].position;
        m_Triggers[5].transform.position = MoveTrans[6].position;
        m_Triggers[6].transform.position = MoveTrans[7].position;
    }

    /// <summary>
    /// Handles a click on trigger index. It first recounts the solved triggers, then, unless a move
    /// is running, moves the trigger into the empty slot only if the trigger's current slot is
    /// linked to it. Slot 0 links to every slot except 6, and the other slots form the chain
    /// 1-2-3-4-5-6-7. A click on an unlinked trigger does nothing.
    /// </summary>
    public override void Btn_TriggerClick(int index)
    {
        trueSpriteNumber = 0;
        // Keeps the last false index, which is the empty slot because only one entry is false.
        for (int i = 0; i < CanMove.Length; i++)
        {
            if (!CanMove[i])
            {
                NullNumber = i;
            }
        }
        // Target layout: trigger 0 on slot 1, 1 on 3, 2 on 2, 3 on 7, 4 on 6, 5 on 4 and 6 on 5.
        // Each match adds one to the count.
        if (m_Triggers[0].transform.position == MoveTrans[1].position)
        {
            trueSpriteNumber++;
        }
        if (m_Triggers[1].transform.position == MoveTrans[3].position)
        {
            trueSpriteNumber++;
        }
        if (m_Triggers[2].transform.position == MoveTrans[2].position)
        {
            trueSpriteNumber++;
        }
        if (m_Triggers[3].transform.position == MoveTrans[7].position)
        {
            trueSpriteNumber++;
        }
        if (m_Triggers[4].transform.position == MoveTrans[6].position)
        {
            trueSpriteNumber++;
        }
        if (m_Triggers[5].transform.position == MoveTrans[4].position)
        {
            trueSpriteNumber++;
        }
        if (m_Triggers[6].transform.position == MoveTrans[5].position)
        {
            trueSpriteNumber++;
        }
        // With all seven in place the lock opens and no move starts, including when this is the
        // re-check after a finished tween.
        if (trueSpriteNumber == 7)
        {
            LockOpen();
            return;
        }
        // 移动中只检查是否解开；每次移动结束时也这样调用一次
        if (BtnIsMove) return;
        // Slot 0 accepts a trigger from any slot except 6. Example: from the reset layout
        // NullNumber is 0. Clicking trigger 3 (on slot 4) tweens it to slot 0, then CanMove[0]
        // becomes true and CanMove[4] false, so the next click finds slot 4 empty.
        if (NullNumber == 0 && m_Triggers[index].transform.position != MoveTrans[6].position)
        {
            // No trigger can sit on the empty slot 0, so the match found here is the trigger's own
            // source slot.
            for (int i = 0; i < CanMove.Length; i++)
            {
                if (m_Triggers[index].transform.position == MoveTrans[i].position)
                {
                    beforePositionNumber = i;
                }
            }
            // Set before the tween so that clicks during the 0.6 second move only run the solve
            // check.
            BtnIsMove = true;
            m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
            {
                // The callback marks the destination occupied and the source empty before it
                // re-enters Btn_TriggerClick, so that call sees the new layout. BtnIsMove is still
                // true during that call, so it only checks for a solve, and the flag is cleared
                // afterwards.
                CanMove[NullNumber] = true;
                CanMove[beforePositionNumber] = false;
                Btn_TriggerClick(index);
                BtnIsMove = false;
            });
        }
        else if (NullNumber == 1)
        {
            // Slot 1 links to slot 0 and slot 2. In each callback the hardcoded index is the slot
            // being left.
            if (m_Triggers[index].transform.position == MoveTrans[0].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[0] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[2].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[2] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
        }
        else if (NullNumber == 2)
        {
            // Slot 2 links to slots 0, 1 and 3.
            if (m_Triggers[index].transform.position == MoveTrans[0].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[0] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[1].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[1] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[3].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[3] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
        }
        else if (NullNumber == 3)
        {
            // Slot 3 links to slots 0, 2 and 4.
            if (m_Triggers[index].transform.position == MoveTrans[0].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[0] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[2].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[2] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[4].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[4] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
        }
        else if (NullNumber == 4)
        {
            // Slot 4 links to slots 0, 3 and 5.
            if (m_Triggers[index].transform.position == MoveTrans[0].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[0] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[3].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[3] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[5].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[5] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
        }
        else if (NullNumber == 5)
        {
            // Slot 5 links to slots 0, 4 and 6.
            if (m_Triggers[index].transform.position == MoveTrans[0].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[0] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[4].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[4] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[6].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[6] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
        }
        else if (NullNumber == 6)
        {
            // Slot 6 has no link to slot 0, only to its chain neighbours 5 and 7.
            if (m_Triggers[index].transform.position == MoveTrans[5].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[5] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[7].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[7] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
        }
        else if (NullNumber == 7)
        {
            // Slot 7 links to slots 0 and 6 but not to slot 1, so the chain does not close into a
            // ring.
            if (m_Triggers[index].transform.position == MoveTrans[0].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[0] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
            else if (m_Triggers[index].transform.position == MoveTrans[6].position)
            {
                BtnIsMove = true;
                m_Triggers[index].transform.DOMove(MoveTrans[NullNumber].transform.position, 0.6f).OnComplete(() =>
                {
                    CanMove[NullNumber] = true;
                    CanMove[6] = false;
                    Btn_TriggerClick(index);
                    BtnIsMove = false;
                });
            }
        }
    }
    /// <summary>
    /// Runs the base class's open handling, then snaps every trigger onto its target slot, which is
    /// the same layout that Btn_TriggerClick checks for.
    /// </summary>
    public override void LockOpen()
    {
        base.LockOpen();
        m_Triggers[0].transform.position = MoveTrans[1].position;
        m_Triggers[1].transform.position = MoveTrans[3].position;
        m_Triggers[2].transform.position = MoveTrans[2].position;
        m_Triggers[3].transform.position = MoveTrans[7].position;
        m_Triggers[4].transform.position = MoveTrans[6].position;
        m_Triggers[5].transform.position = MoveTrans[4].position;
        m_Triggers[6].transform.position = MoveTrans[5].position;
    }
}
