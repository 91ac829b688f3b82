/*
 * Handles the mission 7 scene buttons: hint buttons show fixed text IDs, and sound buttons play
 * only once their saved flags exist. On enable it re-shows BrokenStone if "Ignite" was saved;
 * GameObject.Find only finds active objects, so that object must be active then.
 */
using UnityEngine;
using UnityEngine.UI;
public class M7ShowTop : MonoBehaviour
{
    private void OnEnable()
    {
        SoundManager.Instance.PlayEffect(SoundName.footSteps);
        if (GameDataManager.GetOpreationData("Ignite"))
        {
            GameObject.Find("BrokenStone").GetComponent<Image>().Visiable();
        }
    }
    public void M7BtnTop1()
    {
        UIRoot.Instance.ShowTop("2020");
    }

    public void M7BtnTop2()
    {
        UIRoot.Instance.ShowTop("2021");
    }

    public void M7BtnTop3()
    {
        UIRoot.Instance.ShowTop("2022");
    }

    public void M7FirstOpenStone1()
    {
        // Records the first opening of stone 1 once; later calls change nothing.
        if (!GameDataManager.GetOpreationData("M7FirstOpenStone1"))
        {
            GameDataManager.SaveOperationData("M7FirstOpenStone1");
        }
    }

    public void M7BtnTop2056()
    {
        UIRoot.Instance.ShowTop("2056");
    }

    public void OpenSound()
    {
        // The gear sound plays only after "LeftLock" is saved; OpenSound1 does the same for
        // "RightLock".
        if (GameDataManager.GetOpreationData("LeftLock"))
        {
            SoundManager.Instance.PlayEffect(SoundName.gear);
        }
    }

    public void OpenSound1()
    {
        if (GameDataManager.GetOpreationData("RightLock"))
        {
            SoundManager.Instance.PlayEffect(SoundName.gear);
        }
    }

    public void Shovel()
    {
        if (GameDataManager.GetOpreationData("Threshold"))
        {
            SoundManager.Instance.PlayEffect(SoundName.Hedug);
        }
    }
}
