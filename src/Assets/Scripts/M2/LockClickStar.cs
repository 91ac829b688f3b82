/*
 * Runs a star-clicking puzzle on five trigger images. StarGameInit resets every trigger to frame
 * 0. Each click checks the clicked trigger's current frame against the frame it expects, and 0.3 s
 * later ImageReplace moves all triggers to the next frame. Reaching as many correct clicks as
 * there are frames frees the dagger and opens the lock. Five clicks without that end the round and
 * hide the triggers until StarGameInit is called again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LockClickStar : LockBase
{
    public Sprite[] SpriteFrames;
    public Image[] clickHalo;
    public Image StarHalo;

    int clickCount;
    int correctCount;
    bool isPlaying;

    public RectTransform Dagger;
    /// <summary>
    /// Frame that the next ImageReplace shows. It starts at 1 because the triggers begin on frame
    /// 0, and it runs 1, 2, 3, 4, 0.
    /// </summary>
    int frameIndex = 1;
    private void OnEnable()
    {
        // If the lock was opened before, the dagger snaps to its open -10° rotation instead of
        // animating.
        if(GameDataManager.GetOpreationData("LockM2Dagger"))
        {
            Dagger.DOLocalRotate(new Vector3(0,0,-10), 0.01f);
        }
    }
    public void StarGameInit()
    {
        // Ignored while a round is running, so a second call does not reset progress midway.
        if (!isPlaying)
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].Show();
                m_Triggers[i].raycastTarget = true;
                m_Triggers[i].sprite = SpriteFrames[0];
            }
            correctCount = 0;
            frameIndex = 1;
            isPlaying = true;
        }
    }

    public override void Btn_TriggerClick(int index)
    {
        // The frame check happens before ImageReplace swaps the sprites, so it tests the frame the
        // player saw. Correct pairs are trigger 0 on frame 0 or 3, trigger 1 on 4, trigger 3 on 2
        // and trigger 4 on 1; trigger 2 never scores. Example with five frames: clicking 0, 4, 3,
        // 0, 1, each after the previous swap, gives five correct clicks.
        if (index == 0)
        {
            clickHalo[index].Visiable();
            if (m_Triggers[0].sprite == SpriteFrames[0])
            {
                correctCount++;
            }
            if (m_Triggers[0].sprite == SpriteFrames[3])
            {
                correctCount++;
            }

            StartCoroutine(ImageReplace());

            // Each click flashes its halo, fading it out over 1.5 s and then hiding it.
            clickHalo[index].DOFade(0, 1.5f).OnComplete(() =>
            {
                clickHalo[index].InVisiable();
            });
        }
        else if (index == 1)
        {
            clickHalo[index].Visiable();
            if (m_Triggers[1].sprite == SpriteFrames[4])
            {
                correctCount++;
            }
            StartCoroutine(ImageReplace());

            clickHalo[index].DOFade(0, 1.5f).OnComplete(() =>
            {
                clickHalo[index].InVisiable();
            });
        }
        else if (index == 2)
        {
            clickHalo[index].Visiable();

            StartCoroutine(ImageReplace());

            clickHalo[index].DOFade(0, 1.5f).OnComplete(() =>
            {
                clickHalo[index].InVisiable();
            });
        }
        else if (index == 3)
        {
            clickHalo[index].Visiable();
            if (m_Triggers[3].sprite == SpriteFrames[2])
            {
                correctCount++;
            }
            StartCoroutine(ImageReplace());

            clickHalo[index].DOFade(0, 1.5f).OnComplete(() =>
            {
                clickHalo[index].InVisiable();
            });
        }
        else if (index == 4)
        {
            clickHalo[index].Visiable();
            if (m_Triggers[4].sprite == SpriteFrames[1])
            {
                correctCount++;
            
            }
            StartCoroutine(ImageReplace());

            clickHalo[index].DOFade(0, 1.5f).OnComplete(() =>
            {
                clickHalo[index].InVisiable();
            });
        }

        if (correctCount == SpriteFrames.Length)
        {
            SoundManager.Instance.PlayEffect(SoundName.daggerLoose);

            StarHalo.Visiable();
            StarHalo.GetComponent<DOTweenAnimation>().DOPlayForward();
            StarHalo.DOFade(0, 2f);
            Dagger.DOLocalRotate(new Vector3(0,0,-10),1);
            LockOpen();
            Window_Chat.GetWindow().StartChat("26");


        }
        else
        {
            // Only non-winning clicks are counted, and the fifth one ends the round. correctCount
            // keeps its value until StarGameInit resets it.
            clickCount++;

            if (clickCount == 5)
            {
                for (int j = 0; j < 5; j++)
                {
                    m_Triggers[j].Hide();
                    m_Triggers[j].raycastTarget = false;
                }
                isPlaying = false;
                clickCount = 0;
                Window_Chat.GetWindow().StartChat("25");
            }
        }
    }
    IEnumerator ImageReplace()
    {
        yield return new WaitForSeconds(0.3f);
        // Indexes m_Triggers by the frame count, not by the trigger count.
        for (int i = 0; i < SpriteFrames.Length; i++)
        {
            m_Triggers[i].sprite = SpriteFrames[frameIndex];
        }
        frameIndex++;
        if (frameIndex == 5)
        {
            frameIndex = 0;
        }
    }
}
