/*
 * Handlers that scene objects call: top tips by text id, chats that play once and are guarded by
 * saved operation flags, and sounds; enabling the object plays footsteps.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/*
 * 各器官在其他位置点击脚时调用的弹出提示框的方法
 */
public class M5ShowTop : MonoBehaviour
{
    void OnEnable()
    {
        SoundManager.Instance.PlayEffect(SoundName.footSteps);  
    }
    //器官在脚这个位置需调用该方法
    public void M5BtnTop2()  
    {
        UIRoot.Instance.ShowTop("2016");
    }
    //器官在脚这个位置需调用该方法
    public void M5BtnTop3()
    {
        UIRoot.Instance.ShowTop("2017");
    }
    public void M5BtnTop5()
    {
        UIRoot.Instance.ShowTop("2005");
    }
    public void  M5BtnTop2042()
    {
        UIRoot.Instance.ShowTop("2042");
    }
    public void M5FirstOpenCoffin()
    {
        // The flag is saved once the chat starts, so paragraph 34 is shown only the first time.
        if (!GameDataManager.GetOpreationData("M5FirstOpenCoffin"))
        {
            Window_Chat.GetWindow().StartChat("34",null,true);
            GameDataManager.SaveOperationData("M5FirstOpenCoffin");
        }
    }
    public void M5FirstGetNeck()
    {
        if (!GameDataManager.GetOpreationData("M5FirstGetNeck"))
        {
            Window_Chat.GetWindow().StartChat("35", null, true);
            GameDataManager.SaveOperationData("M5FirstGetNeck");
        }
    }
    public void M5Chat45()
    {
        // This needs SetM5TaiJi to be saved. OnlyClickM5Tj is saved before the coroutine starts,
        // so later taps do nothing.
        if (GameDataManager.GetOpreationData("SetM5TaiJi")&& !GameDataManager.GetOpreationData("OnlyClickM5Tj"))
        {
            GameDataManager.SaveOperationData("OnlyClickM5Tj");
            StartCoroutine(delay());    
        }
    }
    /// <summary>
    /// Ten seconds in all: the taiji sound, five seconds, the coffin sound, five more, then
    /// paragraph 45.
    /// </summary>
    IEnumerator delay()
    {
        SoundManager.Instance.PlayEffect(SoundName.TaijiRotation);
        yield return new WaitForSeconds(5f);
        SoundManager.Instance.PlayEffect(SoundName.Openthecoffin);
        yield return new WaitForSeconds(5f);
        Window_Chat.GetWindow().StartChat("45", null, true);
    }
    public void PlayOpenBox()
    {
        // The wooden case sound plays only after LockM5Box3 has been saved.
        if (GameDataManager.GetOpreationData("LockM5Box3"))
        {
            SoundManager.Instance.PlayEffect(SoundName.OpentheWoodenCase);
        }
    }
    
}
