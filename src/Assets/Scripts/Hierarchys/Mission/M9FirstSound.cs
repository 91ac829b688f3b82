/*
 * Scene script that uses saved operation flags to decide which images take raycasts, plus button
 * handlers that show top texts or start chats once per flag. On the first visit, when there is no
 * "GoMission9" flag, it plays the lastroom sound, waits two seconds, starts chat "14" with AllTrue
 * as its callback, and saves the flag. AllTrue enables btnChat42 and btn42 and releases BeginMask,
 * and later visits apply the same state directly. Once "SetM9Board" is saved, both buttons stop
 * taking raycasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class M9FirstSound : MonoBehaviour
{

    public Image btnChat42;
    public Image btn42;
    public Image BeginMask;

    // Use this for initialization
    void Start()
    {
        if (!GameDataManager.GetOpreationData("GoMission9"))
        {
            StartCoroutine(PlaySound());
        }
        if (GameDataManager.GetOpreationData("GoMission9"))
        {
            btnChat42.raycastTarget = true;
            btn42.raycastTarget = true;
            BeginMask.raycastTarget = false;
            
        }
        if (GameDataManager.GetOpreationData("SetM9Board"))
        {
            btnChat42.raycastTarget = false;
            btn42.raycastTarget = false;
        }

    }

    void AllTrue(string a)
    {
        btnChat42.raycastTarget = true;
        btn42.raycastTarget = true;
        BeginMask.raycastTarget = false;
    }

    IEnumerator PlaySound()
    {
        SoundManager.Instance.PlayEffect(SoundName.lastroom);
        yield return new WaitForSeconds(2);
        Window_Chat.GetWindow().StartChat("14", AllTrue);
        // The flag is saved right after StartChat returns, without waiting for AllTrue.
        GameDataManager.SaveOperationData("GoMission9");
    }
    /// <summary>
    /// 未来书
    /// </summary>
    public void OpenFuntureBook()
    {
        // Only records the OpenFutureBook flag; further calls do nothing.
        if (!GameDataManager.GetOpreationData("OpenFutureBook"))
        {
            GameDataManager.SaveOperationData("OpenFutureBook");
        }
    }
    public void BtnShowTop2039()
    {
        UIRoot.Instance.ShowTop("2039");
    }
    public void BtnShowTop2061()
    {
        UIRoot.Instance.ShowTop("2061");
    }
    public void BtnShowTop2062()
    {
        UIRoot.Instance.ShowTop("2062");
    }
    /// <summary>
    /// 灯笼
    /// </summary>
    public void BtnLight()
    {
        // The first lantern click after either the red or the yellow light has been saved starts
        // chat "39" once. When both lights are saved, every click also records LightTwoLantern.
        if (GameDataManager.GetOpreationData("LightRed") || GameDataManager.GetOpreationData("LightYellow"))
        {
            if (!GameDataManager.GetOpreationData("LightLantern"))
            {
                Window_Chat.GetWindow().StartChat("39");
                GameDataManager.SaveOperationData("LightLantern");
            }
        }
        if (GameDataManager.GetOpreationData("LightRed") && GameDataManager.GetOpreationData("LightYellow"))
        {
            GameDataManager.SaveOperationData("LightTwoLantern");
        }
    }
    public void BtnToPast()
    {
        // BtnToPast and BtnToFuture each start their chat only the first time, and each is guarded
        // by its own flag.
        if (!GameDataManager.GetOpreationData("FirstToPast"))
        {
            Window_Chat.GetWindow().StartChat("40");
            GameDataManager.SaveOperationData("FirstToPast");
        }
    }
    public void BtnToFuture()
    {
        if (!GameDataManager.GetOpreationData("FirstToFuture"))
        {
            Window_Chat.GetWindow().StartChat("41");
            GameDataManager.SaveOperationData("FirstToFuture");
        }
    }
    public void BtnChat2009()
    {
        UIRoot.Instance.ShowTop("2009");
    }
    
    public void GetM9Black()
    {
        Window_Chat.GetWindow().StartChat("48");
    }
}
