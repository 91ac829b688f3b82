/*
 * Extends OperationAnim's CompleteTween. After the base behaviour runs, it sets isPlay from the
 * HasGaveWater flag and then checks the flag and isPlay again before chat "15" and a debug log.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GaveWater : OperationAnim
{
   private  bool isPlay;
    public override void CompleteTween()
    {
        base.CompleteTween();
        if (GameDataManager.GetOpreationData("HasGaveWater"))
        {
            isPlay = true;
        }
        else
        {
            isPlay = false;
        }

        if (GameDataManager.GetOpreationData("HasGaveWater"))
        {
            if (!isPlay)
            {
                Window_Chat.GetWindow().StartChat("15");
            }
            Debug.Log(222);
        }
    }

}
