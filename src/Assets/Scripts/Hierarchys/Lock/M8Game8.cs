/*
 * Swap puzzle. The first click greys a tile and remembers it; the second click swaps the two
 * tiles' positions and their entries in key. The lock opens once key matches TrueKey in order.
 * Start places each trigger at the trueOrderRectTransform slot named by its key entry and records
 * those positions in BeginPos, which LockReset uses to put the tiles back while it copies beginKey
 * into key. If "LockGame8" is already saved, the ShowImage elements start visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class M8Game8 : LockBase
{
    public RectTransform[] trueOrderRectTransform;
    private Vector2 beforePosition;
    private int Beforeindex;
    private Vector2[] BeginPos = new Vector2[18];
    private Vector2 NullPosition;
    private int clickCount = 0;
    private int BeforeKey;
    private int MidKey;
    public int[] beginKey;
    public int[] key;
    public int[] TrueKey;
    public Image[] ShowImage;
    private float greyValue = 0.6f;
    private Color grey;

    void Start()
    {
        m_Triggers[0].GetComponent<Image>().color = Color.white;
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].rectTransform.position = trueOrderRectTransform[key[i]].position;
        }

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            BeginPos[i] = m_Triggers[i].rectTransform.position;
        }

        if (GameDataManager.GetOpreationData("LockGame8"))
        {
            for (int i = 0; i < ShowImage.Length; i++)
            {
                ShowImage[i].Visiable();
            }
        }
        
    }
    public override void LockReset()
    {
        Debug.Log(m_Triggers[0].rectTransform.position);
        Debug.Log(trueOrderRectTransform[key[0]].position);
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].transform.position = BeginPos[i];
            key[i] = beginKey[i];
        }
        m_Triggers[Beforeindex].GetComponent<Image>().color = Color.white;
        clickCount = 0;
    }
    public override void Btn_TriggerClick(int index)
    {
        grey.r = greyValue;
        grey.g = greyValue;
        grey.b = greyValue;
        grey.a = 1;

        clickCount++;
        // Odd click counts select a tile and even counts complete the swap; LockReset sets
        // clickCount to zero, so the next click selects again.
        if (clickCount % 2 == 1)
        {
            m_Triggers[index].GetComponent<Image>().color = grey;
            Beforeindex = index;
            beforePosition = m_Triggers[index].rectTransform.position;
            BeforeKey = index;
        }
        else if (clickCount % 2 == 0)
        {
            m_Triggers[Beforeindex].GetComponent<Image>().color = Color.white;
            NullPosition = m_Triggers[index].rectTransform.position;
            // Example: clicking tile 2 and then tile 5 moves each tile to the other's old position
            // and swaps key[2] with key[5]. Clicking the same tile twice swaps it with itself,
            // which only clears the grey.
            m_Triggers[index].rectTransform.position = beforePosition;
            m_Triggers[Beforeindex].rectTransform.position = NullPosition;
            MidKey = key[index];
            key[index] = key[BeforeKey];
            key[BeforeKey] = MidKey;

        }
        // Runs after every click, including a selecting click, and compares only the first
        // TrueKey.Length entries of key.
        for (int i = 0; i < TrueKey.Length; i++)
        {
            if (key[i] != TrueKey[i])
            {
                return;
            }
        }

        for(int i = 0; i < ShowImage.Length; i++)
        {
            ShowImage[i].Show();
        }
        LockOpen();
    }
    public override void LockOpen()
    {
        base.LockOpen();

        for (int i = 0; i < ShowImage.Length; i++)
        {
            ShowImage[i].Show();
        }
    }
}
