/*
 * PlayAnim activates blackMask and fades it out over two seconds. It then restores full opacity
 * and deactivates the mask, which leaves it ready for the next call.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class InterludeAnim : MonoBehaviour {

    public Image blackMask;
    bool isPlaying;
    public void PlayAnim()
    {
        isPlaying = true;
        if (isPlaying)
        {
            blackMask.gameObject.SetActive(isPlaying);
            blackMask.DOFade(0, 2f).OnComplete(()=> {
                isPlaying = false;
                blackMask.DOFade(1, 0.01f);
                blackMask.gameObject.SetActive(isPlaying);
            });
        }
        
    }
}
