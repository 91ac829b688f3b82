/*
 * Drives the first mission's opening scene from saved progress flags. Each Start picks one stage
 * by testing operation flags in order, and the first unmet flag wins: the looping drive, the car
 * crash, the after-crash animation, a tutorial resume, or free play. ShowChat1 and CarTurnedOver
 * move the scene from the drive to the crash and save LoopDriveEnd; CarIsOver later saves CarMove.
 * The tutorial is a chain of guide methods, each showing one guided click whose callback starts
 * the next step, sometimes through a chat. guide07's click saves the HasGuide setting, after which
 * Start only sets up free play, and a separate BreakM1Fence check runs after whichever stage was
 * chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class BeginGame : MonoBehaviour
{
    /// <summary>
    /// Car-driving object, shown only while LoopDriveEnd is unsaved; CarTurnedOver and every later
    /// stage branch hide it.
    /// </summary>
    public GameObject LoopDrive;
    public GameObject CarOver;
    public Image BtnInCar;
    public Image BtnTrunk;
    public Image bg1;
    public Image bg2;
    public Image FenceOut;
    /// <summary>
    /// Animator for the post-crash sequence. Start enables it only in the stage where CarMove is
    /// saved and EyesEnd is not; CarIsOver also enables it.
    /// </summary>
    public Animator AfterCarOver;
    public GameObject Eyes;
    /// <summary>
    /// Its raycastTarget is turned off in the same steps that make BtnInCar and BtnTrunk clickable.
    /// </summary>
    public Image Mask;


    /// <summary>
    /// Never assigned in this class, so guide03 and guide05 receive null through it; neither reads
    /// its string parameter.
    /// </summary>
    string noArg;
    /// <summary>
    /// Hides the bag and common windows before any Start branch runs. The tutorial and free-play
    /// branches turn them back on, and the intro stages leave them hidden.
    /// </summary>
    void Awake()
    {
        Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        Window_Common m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        m_Bag.gameObject.SetActive(false);
        m_Common.gameObject.SetActive(false);

        AfterCarOver.enabled = false;
    }
    /// <summary>
    /// Runs on every enable, and before Start on the first one. Once EyesEnd is saved it re-enables
    /// the two scene buttons and stops the mask catching clicks, so re-enabling the scene restores
    /// that state without Start running again.
    /// </summary>
    private void OnEnable()
    {
        if (GameDataManager.GetSetttingData("Mission1Finish"))
        {
            SoundManager.Instance.PlayEffect(SoundName.footSteps);
        }
        if (GameDataManager.GetOpreationData("EyesEnd"))
        {
            AfterCarOver.enabled = false;
            Mask.raycastTarget = false;
            BtnInCar.raycastTarget = true;
            BtnTrunk.raycastTarget = true;
        }
    }
    void Start()
    {
        // One-time gift: the AddGold setting keeps the two gold from being granted again on later
        // runs.
        if (!GameDataManager.GetSetttingData("AddGold"))
        {
            GameDataManager.Gold += 2;
            GameDataManager.SaveSetting("AddGold", "1");
        }

        // Stage one, the intro drive: driving music, the looping drive animation, and after four
        // seconds the first chat, whose end calls CarTurnedOver.
        if (!GameDataManager.GetOpreationData("LoopDriveEnd"))
        {
            SoundManager.Instance.PlayBGM(SoundName.dirveCar);
            StartCoroutine(ShowChat1());
            CarOver.GetComponent<Animator>().StopPlayback();
            LoopDrive.SetActive(true);
            LoopDrive.GetComponent<Animator>().Play("LoopDrive");
        }
        else if (!GameDataManager.GetOpreationData("CarMove"))
        {
            // Stage two: the drive was seen but CarMove is unsaved, so the crash animation plays
            // again directly.
            SoundManager.Instance.PlayBGM(SoundName.brakeCar);
            CarOver.SetActive(true);
            CarOver.GetComponent<Animator>().Play("CarTurnedOver");
            LoopDrive.SetActive(false);
        }
        else if (!GameDataManager.GetOpreationData("EyesEnd"))
        {
            // Stage three: the crash is done but the eyes sequence is not, so the after-crash
            // animator is started.
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            LoopDrive.SetActive(false);
            CarOver.SetActive(false);
            AfterCarOver.enabled = true;
        }
        //guide
        else if (GameDataManager.GetOpreationData("EyesEnd") && !GameDataManager.GetOpreationData("guide01") && !GameDataManager.GetSetttingData("HasGuide"))
        {
            // Tutorial resume: EyesEnd is always true here, because the earlier branch took every
            // case without it. This branch and the ones after it look for the first missing guide
            // flag and restart the chain near that step, all with the same window and button
            // setup. Example: guide01 and guide02 are saved and guide03 is missing, so the third
            // branch runs and its click leads into guide03.
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            LoopDrive.SetActive(false);
            CarOver.SetActive(false);
            Mask.raycastTarget = false;
            LoopDrive.GetComponent<Animator>().enabled = false;
            Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Window_Common m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag.gameObject.SetActive(true);
            m_Common.gameObject.SetActive(true);
            Eyes.SetActive(false);
            AfterCarOver.enabled = false;
            BtnInCar.raycastTarget = true;
            BtnTrunk.raycastTarget = true;
            guide01();
        }
        else if (GameDataManager.GetOpreationData("EyesEnd") && !GameDataManager.GetOpreationData("guide02") && !GameDataManager.GetSetttingData("HasGuide"))
        {
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            LoopDrive.SetActive(false);
            CarOver.SetActive(false);
            Mask.raycastTarget = false;
            LoopDrive.GetComponent<Animator>().enabled = false;
            Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Window_Common m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag.gameObject.SetActive(true);
            m_Common.gameObject.SetActive(true);
            Eyes.SetActive(false);
            AfterCarOver.enabled = false;
            BtnInCar.raycastTarget = true;
            BtnTrunk.raycastTarget = true;
            guide01();
        }
        else if (GameDataManager.GetOpreationData("EyesEnd") && !GameDataManager.GetOpreationData("guide03") && !GameDataManager.GetSetttingData("HasGuide"))
        {
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            LoopDrive.SetActive(false);
            CarOver.SetActive(false);
            Mask.raycastTarget = false;
            LoopDrive.GetComponent<Animator>().enabled = false;
            Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Window_Common m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag.gameObject.SetActive(true);
            m_Common.gameObject.SetActive(true);
            Eyes.SetActive(false);
            AfterCarOver.enabled = false;
            BtnInCar.raycastTarget = true;
            BtnTrunk.raycastTarget = true;

            // The click handler calls guide03 directly, skipping the chat 50 that guide02 would
            // start before it.
            UIRoot.Instance.m_Guide.InitClick(new Vector2(400, 240), 100, "guide01", () =>
            {
                guide03(noArg);  //noArg==なし　ｰ＝＞　何も反応なし
            });
        }
        else if (GameDataManager.GetOpreationData("EyesEnd") && !GameDataManager.GetOpreationData("guide04") && !GameDataManager.GetSetttingData("HasGuide"))
        {
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            LoopDrive.SetActive(false);
            CarOver.SetActive(false);
            Mask.raycastTarget = false;
            LoopDrive.GetComponent<Animator>().enabled = false;
            Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Window_Common m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag.gameObject.SetActive(true);
            m_Common.gameObject.SetActive(true);
            Eyes.SetActive(false);
            AfterCarOver.enabled = false;
            BtnInCar.raycastTarget = true;
            BtnTrunk.raycastTarget = true;
            // Resumes by going to guide04 after the click, without guide03's swipe step.
            UIRoot.Instance.m_Guide.InitClick(new Vector2(400, 240), 100, "guide01", () =>
            {
                guide04();
            });
        }
        else if (GameDataManager.GetOpreationData("EyesEnd") && !GameDataManager.GetOpreationData("guide05") && !GameDataManager.GetSetttingData("HasGuide"))
        {
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            LoopDrive.SetActive(false);
            CarOver.SetActive(false);
            Mask.raycastTarget = false;
            LoopDrive.GetComponent<Animator>().enabled = false;
            Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Window_Common m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag.gameObject.SetActive(true);
            m_Common.gameObject.SetActive(true);
            Eyes.SetActive(false);
            AfterCarOver.enabled = false;
            BtnInCar.raycastTarget = true;
            BtnTrunk.raycastTarget = true;
            // Goes straight to the guide05 click; the chat 51 that normally leads here is not
            // replayed.
            guide05(noArg);
        }
        else if (GameDataManager.GetOpreationData("EyesEnd") && !GameDataManager.GetOpreationData("guide07") && !GameDataManager.GetSetttingData("HasGuide"))
        {
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            LoopDrive.SetActive(false);
            CarOver.SetActive(false);
            Mask.raycastTarget = false;
            LoopDrive.GetComponent<Animator>().enabled = false;
            Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Window_Common m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag.gameObject.SetActive(true);
            m_Common.gameObject.SetActive(true);
            Eyes.SetActive(false);
            AfterCarOver.enabled = false;
            BtnInCar.raycastTarget = true;
            BtnTrunk.raycastTarget = true;
            // Shows the same click as guide05, then continues the chain from guide06.
            UIRoot.Instance.m_Guide.InitClick(new Vector2(-280, 30), 70, "guide05", () =>
            {
                guide06();
            });
        }
        else if (GameDataManager.GetOpreationData("EyesEnd") && GameDataManager.GetSetttingData("HasGuide"))
        {
            // Tutorial finished: only the free-play setup is applied, and no guide click is shown.
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            LoopDrive.SetActive(false);
            CarOver.SetActive(false);
            Mask.raycastTarget = false;
            LoopDrive.GetComponent<Animator>().enabled = false;
            Window_Bag m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            Window_Common m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            m_Bag.gameObject.SetActive(true);
            m_Common.gameObject.SetActive(true);
            Eyes.SetActive(false);
            AfterCarOver.enabled = false;
            BtnInCar.raycastTarget = true;
            BtnTrunk.raycastTarget = true;
        }

        // Checked after every stage branch. A broken fence swaps the backgrounds for FenceOut and
        // turns off the after-crash animator and Eyes, overriding what the branch set.
        if (GameDataManager.GetOpreationData("BreakM1Fence"))
        {
            bg1.enabled = false;
            bg2.enabled = false;
            FenceOut.Visiable();
            AfterCarOver.enabled = false;
            Eyes.SetActive(false);
        }
    }
    /// <summary>
    /// Waits four seconds and reveals the first character's portrait, name plate and name text. It
    /// then starts chat 1 with CarTurnedOver as its completion callback.
    /// </summary>
    IEnumerator ShowChat1()
    {
        yield return new WaitForSeconds(4);
        Window_Chat.GetWindow().m_ChImages[0].enabled = true;
        Window_Chat.GetWindow().m_ChNameBgTrans[0].GetComponent<Image>().enabled = true;
        Window_Chat.GetWindow().m_ChNameTexts[0].enabled = true;

        Window_Chat.GetWindow().StartChat("1", CarTurnedOver);
    }
    /// <summary>
    /// Saving LoopDriveEnd first sends a later Start to the crash stage instead of replaying the
    /// drive. The string parameter is unused and lets this method serve as StartChat's callback.
    /// </summary>
    public void CarTurnedOver(string a)
    {
        GameDataManager.SaveOperationData("LoopDriveEnd");

        SoundManager.Instance.PlayBGM(SoundName.brakeCar);
        CarOver.SetActive(true);
        CarOver.GetComponent<Animator>().Play("CarTurnedOver");
        LoopDrive.SetActive(false);

    }
    /// <summary>
    /// Starts the tutorial at its first step unless HasGuide is saved; the string parameter is not
    /// read.
    /// </summary>
    public void CharacterDust(string a)
    {
        if (!GameDataManager.GetSetttingData("HasGuide"))
        {
            guide01();
        }
    }

    /// <summary>
    /// Tutorial chain: each step shows one highlighted click, given by position, size and key, and
    /// its callback starts the next step. The order is guide01, guide02, chat 50, guide03, guide04,
    /// chat 51, guide05, guide06, chat 52, guide07, and then HasGuide is saved.
    /// </summary>
    void guide01()
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(400, 240), 70, "guide01", () =>
        {          
           guide02();
        });
    }
    private void guide02()
    {
        // The bottom banner ad is hidden again in each step from here to guide04.
        AdManager.Instance.HidenBottomBanner();
        UIRoot.Instance.m_Guide.InitClick(new Vector2(0, -100), 80, "guide02", () =>
        {
            Window_Chat.GetWindow().StartChat("50", guide03);
        });
    }
    private void guide03(string a)
    {
        AdManager.Instance.HidenBottomBanner();
        UIRoot.Instance.m_Guide.InitClick(Vector2.zero, 250, "guide03", guide04, 1);
        // Any running finger tweens are completed and killed so they don't overlap the new one.
        // The new finger tween rises to y 200 over one second and fades out from 0.5 s, repeating
        // without end (-1 loops); it is kept in m_Guide.m_Tweener.
        UIRoot.Instance.m_Guide.m_FingerTrans.DOComplete();
        UIRoot.Instance.m_Guide.m_FingerTrans.DOKill();
        UIRoot.Instance.m_Guide.m_Tweener = DOTween.Sequence().Append(UIRoot.Instance.m_Guide.m_FingerTrans.DOAnchorPosY(200, 1))
            .Insert(0.5f, UIRoot.Instance.m_Guide.m_FingerImage.DOFade(0, 0.5f)).SetLoops(-1);
    }
    private void guide04()
    {
        AdManager.Instance.HidenBottomBanner();
        UIRoot.Instance.m_Guide.InitClick(new Vector2(390, 210), 70, "guide04", () =>
        {
            Window_Chat.GetWindow().StartChat("51", guide05);
        });
    }
    private void guide05(string a)
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-280, 30), 70, "guide05", () =>
        {
           guide06();
        });
    }
    private void guide06()
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-20, -40), 100, "guide06", () =>
        {
            Window_Chat.GetWindow().StartChat("52", guide07);
        });
    }
    private void guide07(string a)
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-500, -250), 70, "guide07", () =>
         {
             // Only this last click saves HasGuide, so a tutorial left earlier is resumed by the
             // next Start.
             GameDataManager.SaveSetting("HasGuide", "1");
         });
    }

}
