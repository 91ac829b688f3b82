/*
 * Runs a 6×6 lights puzzle whose cells are m_Triggers 0–35, with index = row × 6 + column. A click
 * toggles every cell in the clicked cell's row and column, 11 cells in all. A lit cell (true)
 * shows replaceSprites[0] and an unlit one shows replaceSprites[1]. The lock opens when all 36
 * triggers show replaceSprites[1]. InitGame toggles a fixed set of 16 cells to create the starting
 * pattern.
 */
using UnityEngine;
using UnityEngine.UI;


public class LockLightOn : LockBase
{
    private int OpenNumber;

    public Sprite[] replaceSprites;
    public int key;
    private int mykey;
    private bool[] lighton = new bool[36];
    private void Start()
    {
        // The starting pattern is applied only when "LockGame4" has not been saved yet.
        if (!GameDataManager.GetOpreationData("LockGame4"))
        {
            InitGame();
            mykey = 0;
        }
    }
    public override void LockReset()
    {
        // The whole board is cleared before InitGame is called. InitGame toggles cells rather than
        // setting them, so it must start from an all-unlit board.
        for (int i = 0; i < 36; i++)
        {
            lighton[i] = false;
            ChangeColor(m_Triggers[i], lighton[i]);

        }
        InitGame();
        mykey = 0;
    }
   
    public override void Btn_TriggerClick(int index)
    {
        // The counter is reset on every click so that only this click's final board is counted.
        mykey = 0;
        // The corner, edge and inner branches all give the same effect, cut to fit the board: the
        // clicked row once plus the rest of its column.
        if (index == 0)
        {
            for (int i = index; i < 6; i++)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+6; i <= 30 ; i+=6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        else if (index == 5)
        {
            for (int i =index ; i >=0; i--)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+6; i <=35; i += 6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        else if (index == 30)
        {
            for (int i = index; i <= 35; i++)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index-6; i >= 0; i-= 6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        else if (index == 35)
        {
            for (int i =index; i >= 30; i--)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index-6; i >= 5; i -= 6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        else if (index == 1 || index == 2 || index == 3 || index == 4 )
        {
            for (int i = index; i >=0; i--)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+1; i<6; i++)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+6; i <= 30+index ; i+=6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        else if (index == 6 || index == 12 || index == 18 || index == 24 )
        {
            for (int i = index-6; i>=0; i -= 6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index; i< index+6; i++)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+6; i <= 30; i+=6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        else if (index == 11 || index == 17 || index == 23 || index == 29 )
        {
            for (int i = index-6; i>=5; i -= 6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index; i>index-6;i--)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+6; i <= 35; i+=6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        else if (index == 31 || index == 32 || index == 33 || index == 34 )
        {
            for (int i = index; i>=30; i--)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+1; i<36; i++)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index-6; i>=index-30; i-=6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        else
        {
            // Inner cell example, index 14 (row 2, column 2). The first loop toggles 14, 13 and
            // 12. The second toggles 15, 16 and 17. The column loops then toggle 8 and 2 above,
            // and 20, 26 and 32 below.
            for (int i = index; i >=index-(index%6) ; i--)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+1; i<(index+(6-(index%6))); i++)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index-6; i>=0; i -= 6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
            for (int i = index+6; i <= 35; i+=6)
            {
                lighton[i] = !lighton[i];
                ChangeColor(m_Triggers[i], lighton[i]);
            }
        }
        
        // The win test reads the sprites shown on the triggers rather than the lighton array, and
        // it requires all 36 to show replaceSprites[1].
        for (int i=0;i<lighton.Length;i++)
        {
            if (m_Triggers[i].sprite == replaceSprites[1])
            {
                mykey++;
            }
        }
        if (mykey == 36)
        {
          
                LockOpen();
            
        }
    }
    public override void LockOpen()
    {
        base.LockOpen();
        // Opening shows every cell as unlit.
        for (int i = 0; i < lighton.Length; i++)
        {
            lighton[i] = false;
            ChangeColor(m_Triggers[i], lighton[i]);
        }

    }


    public void InitGame()
    {
        // These are 16 single-cell toggles, not row-and-column clicks, so the pattern is set cell
        // by cell.
        beginState(0);
        beginState(1);
        beginState(6);
        beginState(7);
        beginState(8);
        beginState(9);
        beginState(11);
        beginState(13);
        beginState(16);
        beginState(19);
        beginState(22);
        beginState(25);
        beginState(28);
        beginState(32);
        beginState(33);
        beginState(35);
    }

    private void beginState(int index)
    {
        lighton[index] = !lighton[index];
        ChangeColor(m_Triggers[index], lighton[index]);
    }

    /// <summary>
    /// True shows replaceSprites[0] and false shows replaceSprites[1], so at least two sprites must
    /// be assigned.
    /// </summary>
    private void ChangeColor(Image button, bool ischange)
    {
        if (ischange)
        {
            button.sprite = replaceSprites[0];
        }
        else
        {
            //黑色
            button.sprite = replaceSprites[1];
        }
    }
}
