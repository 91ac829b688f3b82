/*
 * Runs a tile puzzle on a grid of Image sprites stored row by row, where each click rotates one
 * row or one column by one cell and wraps the end sprite around; every rotation moves four cells.
 * Btn_TriggerClick chooses the row or column and the direction from the click index. It then
 * counts the cells whose sprite equals the TrueSprite entry at the same index and opens the lock
 * on sixteen matches. LockReset fills a fixed start pattern, while Start (when the saved
 * "LockGame5" flag is set) and LockOpen set a fixed solved pattern.
 */
using UnityEngine.UI;
using UnityEngine;

public class M8Game5 : LockBase
{
    /// <summary>
    /// The layouts use entries 0, 2 and 5. The solve check compares cell i with entry i, so sixteen
    /// matches need at least 16 entries.
    /// </summary>
    public Sprite[] TrueSprite;
    /// <summary>
    /// Grid cells in row-major order, SizeX cells per row.
    /// </summary>
    public Image[] MoveImage;
    /// <summary>
    /// Holds the sprite that wraps around during a rotation.
    /// </summary>
    private Sprite CheckSprite;
    public int SizeX, SizeY;
    /// <summary>
    /// Number of cells that match TrueSprite at the same index, recounted on every click.
    /// </summary>
    private int MyKey;

    private void Start()
    {
        // With the saved flag set, the grid shows the solved pattern, the same one that LockOpen
        // sets.
        if (GameDataManager.GetOpreationData("LockGame5"))
        {
            for (int i = 0; i < MoveImage.Length; i++)
            {
                if (i < 2)
                {
                    MoveImage[i].sprite = TrueSprite[0];
                }
                else if (i < 3)
                {
                    MoveImage[i].sprite = TrueSprite[2];
                }
                else if (i < 4)
                {
                    MoveImage[i].sprite = TrueSprite[0];
                }
                else if (i < 5)
                {
                    MoveImage[i].sprite = TrueSprite[2];
                }
                else if (i < 7)
                {
                    MoveImage[i].sprite = TrueSprite[5];
                }
                else if (i < 9)
                {
                    MoveImage[i].sprite = TrueSprite[0];
                }
                else if (i < 11)
                {
                    MoveImage[i].sprite = TrueSprite[5];
                }
                else if (i < 12)
                {
                    MoveImage[i].sprite = TrueSprite[2];
                }
                else if (i < 13)
                {
                    MoveImage[i].sprite = TrueSprite[0];
                }
                else if (i < 14)
                {
                    MoveImage[i].sprite = TrueSprite[2];
                }
                else if (i < 16)
                {
                    MoveImage[i].sprite = TrueSprite[0];
                }
            }
        }
    }
    /// <summary>
    /// Start pattern in rows of four: rows 0 and 2 use TrueSprite[0], row 1 uses TrueSprite[5] and
    /// row 3 uses TrueSprite[2].
    /// </summary>
    public override void LockReset()
    {
        for (int i = 0; i < MoveImage.Length; i++)
        {
            if (i < 4)
            {
                MoveImage[i].sprite = TrueSprite[0];
            }
            else if (i < 8)
            {
                MoveImage[i].sprite = TrueSprite[5];
            }
            else if (i < 12)
            {
                MoveImage[i].sprite = TrueSprite[0];
            }
            else if (i < 16)
            {
                MoveImage[i].sprite = TrueSprite[2];
            }
        }
        MyKey = 0;
    }
    /// <summary>
    /// Index ranges for SizeX = SizeY = 4: 0-3 rotate a column toward lower indices, 4-7 rotate a
    /// row toward lower indices, 8-11 rotate a row toward higher indices, and 12-15 rotate a column
    /// toward higher indices.
    /// </summary>
    public override void Btn_TriggerClick(int index)
    {
        MyKey = 0;
        // Example: index 2 makes cell 2 take cell 6's sprite, 6 take 10's and 10 take 14's, and
        // cell 2's old sprite goes to 14.
        if (index < SizeX)
        {
            CheckSprite = MoveImage[index].sprite;
            MoveImage[index].sprite = MoveImage[index + SizeX].sprite;
            MoveImage[index + SizeX].sprite = MoveImage[index + SizeX * 2].sprite;
            MoveImage[index + SizeX * 2].sprite = MoveImage[index + SizeX * 3].sprite;
            MoveImage[index + SizeX * 3].sprite = CheckSprite;
        }
        else if (index < SizeX + SizeY)
        {
            // The row number comes from index % SizeX, which picks the right row only when SizeX
            // equals SizeY. Example: index 6 gives row 2 and rowStart 8; cells 8..11 shift left
            // and cell 8's sprite goes to 11.
            var rowStart = (index % SizeX) * SizeX;

            CheckSprite = MoveImage[rowStart].sprite;
            MoveImage[rowStart].sprite = MoveImage[rowStart + 1].sprite;
            MoveImage[rowStart + 1].sprite = MoveImage[rowStart + 2].sprite;
            MoveImage[rowStart + 2].sprite = MoveImage[rowStart + 3].sprite;
            MoveImage[rowStart + 3].sprite = CheckSprite;
        }
        else if (index < SizeX + SizeY * 2)
        {
            // Example: index 9 gives row 1 and rowStart 4; cells 4..7 shift right and cell 7's
            // sprite wraps to 4.
            var rowStart = (index % SizeX) * SizeX;

            CheckSprite = MoveImage[rowStart + 3].sprite;
            MoveImage[rowStart + 3].sprite = MoveImage[rowStart + 2].sprite;
            MoveImage[rowStart + 2].sprite = MoveImage[rowStart + 1].sprite;
            MoveImage[rowStart + 1].sprite = MoveImage[rowStart].sprite;
            MoveImage[rowStart].sprite = CheckSprite;
        }
        else
        {
            // Here index is a bottom-row cell. Example: 13 rotates column 1 (cells 1, 5, 9, 13),
            // so 13 takes 9's sprite and 13's old sprite wraps to cell 1.
            CheckSprite = MoveImage[index].sprite;
            MoveImage[index].sprite = MoveImage[index - SizeX].sprite;
            MoveImage[index - SizeX].sprite = MoveImage[index - SizeX * 2].sprite;
            MoveImage[index - SizeX * 2].sprite = MoveImage[index - SizeX * 3].sprite;
            MoveImage[index - SizeX * 3].sprite = CheckSprite;
        }
        // Counts the matches after the rotation; sixteen means every cell shows its target.
        for (int i = 0; i < TrueSprite.Length; i++)
        {
            if (MoveImage[i].sprite == TrueSprite[i])
            {
                MyKey++;
            }
        }
        if (MyKey == 16)
        {
            LockOpen();
        }
    }
    public override void LockOpen()
    {
        base.LockOpen();
        // Solved pattern by cell: 0 and 1 use TrueSprite[0], 2 uses [2], 3 uses [0], 4 uses [2], 5
        // and 6 use [5], 7 and 8 use [0], 9 and 10 use [5], 11 uses [2], 12 uses [0], 13 uses [2],
        // and 14 and 15 use [0].
        for (int i = 0; i < MoveImage.Length; i++)
        {
            if (i < 2)
            {
                MoveImage[i].sprite = TrueSprite[0];
            }
            else if (i < 3)
            {
                MoveImage[i].sprite = TrueSprite[2];
            }
            else if (i < 4)
            {
                MoveImage[i].sprite = TrueSprite[0];
            }
            else if (i < 5)
            {
                MoveImage[i].sprite = TrueSprite[2];
            }
            else if (i < 7)
            {
                MoveImage[i].sprite = TrueSprite[5];
            }
            else if (i < 9)
            {
                MoveImage[i].sprite = TrueSprite[0];
            }
            else if (i < 11)
            {
                MoveImage[i].sprite = TrueSprite[5];
            }
            else if (i < 12)
            {
                MoveImage[i].sprite = TrueSprite[2];
            }
            else if (i < 13)
            {
                MoveImage[i].sprite = TrueSprite[0];
            }
            else if (i < 14)
            {
                MoveImage[i].sprite = TrueSprite[2];
            }
            else if (i < 16)
            {
                MoveImage[i].sprite = TrueSprite[0];
            }
        }
    }
}
