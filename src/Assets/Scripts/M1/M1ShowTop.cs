/*
 * Button handlers for the first mission's top views. They play a shovel sound once the fence is
 * broken, open top views 2005 and 2023, play the phone video, and start a one-time chat for the
 * second box.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class M1ShowTop : MonoBehaviour
{
    public Image play;
    public DOTweenAnimation PhoneAnim;
    public void PlayShovel()
    {
        if (GameDataManager.GetOpreationData("BreakM1Fence"))
        {
            SoundManager.Instance.PlayEffect(SoundName.PryWoodenFence);
        }
    }
    public void M1BtnTop()
    {
        UIRoot.Instance.ShowTop("2005");
    }
    public void PlayPhoneAnim()
    {
        // Chat 8 plays only on the first open. The play button is then hidden and stops receiving
        // clicks.
        if (!GameDataManager.GetOpreationData("SecondOpenPhone"))
        {
            Window_Chat.GetWindow().StartChat("8");
            GameDataManager.SaveOperationData("SecondOpenPhone");
        }
        SoundManager.Instance.PlayEffect(SoundName.Phonevideobackground);
        PhoneAnim.DOPlayForward();
        play.enabled = false;
        play.raycastTarget = false;
    }
    public void M1BtnTop2()
    {
        UIRoot.Instance.ShowTop("2023");
    }
    public void OpenBox2Chat()
    {
        if(!GameDataManager.GetOpreationData("OpenBox2Chat"))
        {
            Window_Chat.GetWindow().StartChat("9");
            GameDataManager.SaveOperationData("OpenBox2Chat");
        }
    }
}
