/*
 * Drives the closing taiji sequence: once all eight game flags are saved, allGameComplete plays
 * the rotate tween, CompleteRotate then starts the yin and yang tweens and saves "LockToM9", and
 * the CompleteMove methods fade in toM9 before sliding the pieces apart. After the yang piece
 * finishes, chat "47" starts and toM9 becomes clickable. A saved "LockToM9" makes Start skip
 * straight to that end state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AllGameComplete : MonoBehaviour
{
    public GameObject yin;
    public GameObject yang;
    public DOTweenAnimation rotate;
    public DOTweenAnimation shake;
    public Image toM9;
    private void OnEnable()
    {
        SoundManager.Instance.PlayEffect(SoundName.footSteps);
    }

    private void Start()
    {
        // Restores the finished state on reload: the pieces are hidden and toM9 takes clicks
        // without replaying any animation.
        if (GameDataManager.GetOpreationData("LockToM9"))
        {
            yin.SetActive(false);
            yang.SetActive(false);
            toM9.raycastTarget = true;
        }
    }

    public void allGameComplete()
    {
        // Every one of the eight flags must be saved; if any is missing, nothing plays.
        if (GameDataManager.GetOpreationData("LockGame1")&&
            GameDataManager.GetOpreationData("LockGame2") &&
            GameDataManager.GetOpreationData("LockGame3") &&
            GameDataManager.GetOpreationData("LockGame4") &&
            GameDataManager.GetOpreationData("LockGame5") &&
            GameDataManager.GetOpreationData("LockGame6") &&
            GameDataManager.GetOpreationData("LockGame7") &&
            GameDataManager.GetOpreationData("LockGame8"))
        {
            rotate.DOPlayForward();
            SoundManager.Instance.PlayEffect(SoundName.eighthTaiJiRotation);
        }
    }

    public void CompleteRotate()
    {
        yin.GetComponent<DOTweenAnimation>().DOPlayForward();
        yang.GetComponent<DOTweenAnimation>().DOPlayForward();
        // Saving here is what lets Start skip the sequence on the next load.
        GameDataManager.SaveOperationData("LockToM9");
    }

    public void CompleteMoveYin()
    {
        // toM9 fades to full alpha over 1 second before the piece moves; the move then takes 3
        // seconds.
        toM9.DOFade(1, 1).OnComplete(() => {
            // Moves the yin piece 200 units down in local space, the mirror of the yang move.
            yin.transform.DOLocalMove(new Vector2(0, -200), 3);
            shake.DOPlayForward();
        });
     
    }

    public void CompleteMoveYang()
    {
        toM9.DOFade(1, 1).OnComplete(() => {
            // Only this branch opens the chat and enables toM9 clicks, so the exit becomes usable
            // once the yang move completes.
            yang.transform.DOLocalMove(new Vector2(0, 200), 3).OnComplete(()=> { 
                Window_Chat.GetWindow().StartChat("47");
                toM9.raycastTarget = true;
            });

        });    
    }
}
