/*
 * Handles the second mission's top-view buttons and the ignition sound. While Wood is saved and
 * Fire is not, the effect source is set to loop and plays ignition. OnEnable, BeginFire and
 * BackFromCliff start that loop, while OutFire, M2BtnCliff and StopSound clear it; M2BtnCliff and
 * StopSound also play the button sound through PlayLoopEffect. The other buttons open top views
 * and start one-time chats guarded by saved flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class M2ShowTop : MonoBehaviour
{
    public PopBase Stone;
    private void OnEnable()
    {
        SoundManager.Instance.PlayEffect(SoundName.footSteps);
        // Restores the fire sound on return: looping ignition while the wood is placed but unlit,
        // and looping cleared once the fire is set. Without the Wood flag, the loop state is left
        // as it is.
        if (GameDataManager.GetOpreationData("Wood")&& !GameDataManager.GetOpreationData("Fire"))
        {
            SoundManager.Instance.m_ASEffect.loop = true;
            SoundManager.Instance.PlayLoopEffect(SoundName.ignition);
        }
        if (GameDataManager.GetOpreationData("Wood") && GameDataManager.GetOpreationData("Fire"))
        {
            SoundManager.Instance.m_ASEffect.loop = false;
        }
    }

    public void BeginFire()
    {
        if (GameDataManager.GetOpreationData("Wood"))
        {

            SoundManager.Instance.m_ASEffect.loop = true;
            SoundManager.Instance.PlayLoopEffect(SoundName.ignition);
            Window_Chat.GetWindow().StartChat("23");
        }
    }
    public void OutFire()
    {
        if (GameDataManager.GetOpreationData("Fire"))
        {
            SoundManager.Instance.PlayEffect(SoundName.putOutFire);
            SoundManager.Instance.m_ASEffect.loop = false;
            Window_Chat.GetWindow().StartChat("43");
        }      
    }
    public void BtnTop2024()
    {
        UIRoot.Instance.ShowTop("2024");
    }
    public void BtnTop2002()
    {
        UIRoot.Instance.ShowTop("2002");
    }

    public void M2BtnStone()
    {
        UIRoot.Instance.ShowTop("2033");
        if (!GameDataManager.GetOpreationData("Chat22"))
        {
            Window_Chat.GetWindow().StartChat("22");
            GameDataManager.SaveOperationData("Chat22");
        }
    }
    public void M2BtnCliff()
    {
        SoundManager.Instance.m_ASEffect.loop = false;
        SoundManager.Instance.PlayLoopEffect(SoundName.button);
        // Chat 21 waits 0.4 s after the button sound and plays only once, marked by Chat21.
        StartCoroutine(ShowChat21());
    }
    IEnumerator ShowChat21()
    {
        yield return new WaitForSeconds(0.4f);

        if (!GameDataManager.GetOpreationData("Chat21"))
        {
            Window_Chat.GetWindow().StartChat("21");
            GameDataManager.SaveOperationData("Chat21");
        }
    }
 

    public void PutM5NecklaceSound()
    {
        // OnlyClickM5NL limits the stone sound to the first click after the necklace is placed.
        if (GameDataManager.GetOpreationData("PutM5Necklace") && !GameDataManager.GetOpreationData("OnlyClickM5NL"))
        {
            GameDataManager.SaveOperationData("OnlyClickM5NL");
            SoundManager.Instance.PlayEffect(SoundName.stoneMobile);
        }

    }
    
    public void GetOrgan1()
    {
        // Closes the stone popup once the organ has been collected.
        if (GameDataManager.GetOpreationData("GetM5Organ1"))
        {
            Stone.Btn_Close();
        }
    }
    public void StopSound()
    {
        SoundManager.Instance.m_ASEffect.loop = false;
        SoundManager.Instance.PlayLoopEffect(SoundName.button);
        SoundManager.Instance.PlayBGM(SoundName.bgm);
    }
    public void BackFromCliff()
    {
        if (GameDataManager.GetOpreationData("Wood") && !GameDataManager.GetOpreationData("Fire"))
        {
            SoundManager.Instance.m_ASEffect.loop = true;
            SoundManager.Instance.PlayLoopEffect(SoundName.ignition);
        }
    }
}
