/*
 * Ends the car crash: it switches to normal music, hides both car objects, saves CarMove, and
 * enables the after-crash animator.
 */
using UnityEngine;

public class CarIsOver : MonoBehaviour
{
    public GameObject LoopDrive;
    public GameObject CarOver;
    public Animator AfterCarOver;

    public void OnComplete()
    {
        SoundManager.Instance.PlayBGM(SoundName.bgm);
        LoopDrive.SetActive(false);
        CarOver.SetActive(false);
        GameDataManager.SaveOperationData("CarMove");
        AfterCarOver.enabled = true;
    }
}
