/*
 * Once the wooden bridge step is saved, shows the ghost with its music and sound. It also starts
 * chat 5 and makes ToM4 clickable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GoToM4Chat : MonoBehaviour
{

    public GameObject Ghost;
    public Image ToM4;

    public void PlayGhost()
    {
        if (GameDataManager.GetOpreationData("WoodenBridge"))
        {
            SoundManager.Instance.PlayBGM(SoundName.ghostAppearBgm);
            SoundManager.Instance.PlayEffect(SoundName.ghostAppear);
            Ghost.SetActive(true);
            Ghost.GetComponent<Animator>().Play("Ghost");
        }
    }

    public void GoM4Chat()
    {
        // ToM4 becomes clickable as soon as chat 5 starts, but AlreadyChat5 is saved only in the
        // chat's callback. Until that callback runs, the chat can start again.
        if (!GameDataManager.GetOpreationData("AlreadyChat5"))
        {
            Window_Chat.GetWindow().StartChat("5", Chat5OnComplete);
            ToM4.raycastTarget = true;
        }
    }
    public void Chat5OnComplete(string a)
    {
        GameDataManager.SaveOperationData("AlreadyChat5");
    }
    public void StopSound()
    {
        if (GameDataManager.GetOpreationData("WoodenBridge"))
        {
            SoundManager.Instance.PlayBGM(SoundName.bgm);
        }
    }
}
