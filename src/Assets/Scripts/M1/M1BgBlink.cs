/*
 * Blinks the first mission's backgrounds after the fence breaks, then reveals the broken fence and
 * makes ToM2 clickable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class M1BgBlink : MonoBehaviour
{
    public Image m_ImageBg1;
    public Image m_ImageBg2;
    public Image FenceBreak;
    public Image ToM2;
    public void OnEnable()
    {
        // Restores ToM2 clicks on later enables, because PlayBlink's tween callback does not run
        // again.
        if (GameDataManager.GetOpreationData("PlayBlink"))
        {
            ToM2.raycastTarget = true;
        }
    }

    public void PlayBlink()
    {

        GameDataManager.SaveOperationData("PlayBlink");

        // Six 0.5 s Yoyo loops, three seconds in all, end at the starting alpha. After that both
        // backgrounds fade out, and chat 28 plays only once.
        m_ImageBg2.DOFade(0, .5f).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
         {
             m_ImageBg1.DOFade(0, 0.2f);
             m_ImageBg2.DOFade(0, 0.2f);
             FenceBreak.DOFade(1, 1).OnComplete(() => { ToM2.raycastTarget = true; });
             if (!GameDataManager.GetOpreationData("Chat28"))
             {
                 Window_Chat.GetWindow().StartChat("28");
                 GameDataManager.SaveOperationData("Chat28");
             }


         });

    }

}
