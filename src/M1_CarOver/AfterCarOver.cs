/*
 * Runs the scene after the car scene's eyes sequence. EyesEnd starts chat "2" and enables the bag,
 * the common window and the two car buttons. When that chat ends, CharacterDust starts a one-time
 * guide unless the "HasGuide" setting is set. The guide is a chain of steps, each waiting for a
 * click, some with chats in between, and the last step saves the setting so the guide never runs
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AfterCarOver : MonoBehaviour {
    public Image BtnInCar;
    public Image BtnTrunk;
    string m_Text;
    public void EyesEnd()
    {
        Window_Chat.GetWindow().StartChat("2", CharacterDust, true);

        Window_Bag Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        Window_Common Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        Bag.gameObject.SetActive(true);
        Common.gameObject.SetActive(true);
        // GameObject.Find only finds active objects, so "Eye" and "FirstMask" must be active here
        // or this throws.
        GameObject.Find("Eye").gameObject.SetActive(false);
        GameObject.Find("FirstMask").gameObject.SetActive(false);

        BtnInCar.raycastTarget = true;
        BtnTrunk.raycastTarget = true;
        GameDataManager.SaveOperationData("EyesEnd");
    }

    public void CharacterDust(string value)
    {
        if (!GameDataManager.GetSetttingData("HasGuide", false))
        {
            guide01();
        }
        WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat).HideDust();
       
    }

    void guide01()
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(400, 240), 70, "guide01", () =>
        {
            guide02();
        },0);
    }

    void guide02()
    {
        AdManager.Instance.HidenBottomBanner();
        UIRoot.Instance.m_Guide.InitClick(new Vector2(0, -100), 80, "guide02", () =>
        {
            Window_Chat.GetWindow().StartChat("50",guide03, true);
        },0);
    }

    void guide03(string value)
    {
        AdManager.Instance.HidenBottomBanner();
        UIRoot.Instance.m_Guide.InitClick(Vector2.zero, 250, "guide03", () =>
        {
            guide04();
        },1);
        // Stops the finger's current animation before a new looping one replaces it.
        UIRoot.Instance.m_Guide.m_FingerTrans.DOComplete();
        UIRoot.Instance.m_Guide.m_FingerTrans.DOKill();
        // Each loop moves the finger up to y 200 over one second and fades it out during the
        // second half, then restarts, without end.
        UIRoot.Instance.m_Guide.m_Tweener = DOTween.Sequence().Append(UIRoot.Instance.m_Guide.m_FingerTrans.DOAnchorPosY(200, 1)).Insert(0.5f, UIRoot.Instance.m_Guide.m_FingerImage.DOFade(0, 0.5f)).SetLoops(-1, LoopType.Restart);
    }

    void guide04()
    {
        AdManager.Instance.HidenBottomBanner();
        UIRoot.Instance.m_Guide.InitClick(new Vector2(390, 210), 70, "guide04", () =>
        {
            Window_Chat.GetWindow().StartChat("51",guide05, true);
        },0);
    }

    void guide05(string value)
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-280, 30), 70, "guide05", () =>
        {
            guide06();
        },0);
    }

    void guide06()
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-20, -40), 100, "guide06", () =>
        {
            Window_Chat.GetWindow().StartChat("52",guide07, true);
        },0);
    }
    void guide07(string value)
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-500, -250), 70, "guide07", () =>
        {
            // Marks the guide done, so CharacterDust skips it from now on.
            GameDataManager.SaveSetting("HasGuide","1");
        },0);
    }
}
