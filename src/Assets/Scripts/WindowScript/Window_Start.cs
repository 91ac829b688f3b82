/*
 * The title screen: a localized title sprite and texts, a mission selector with lock icons, a
 * game-over panel, and buttons for links, store, settings, purchase restore and a log console.
 * Mission unlocks and progress are read from GameDataManager settings such as "Mission"+index and
 * "Mission1Finish", and play is started through GameManager.StartMission. On the very first launch
 * Awake starts a mission at once. Both save-wipe paths delete the BagData and Misssion files and
 * clear mission state through GameDataManager and MissionManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Image m_MissionImage;
    public Image m_MissionLock;
    public Image m_MissionLock1;
    public Image m_MoreGameTrigger;
    public Text m_MissionName;
    public Text m_RestoreText;
    public RectTransform m_BgTrans;
    public RectTransform m_MaskTrans;
    public RectTransform m_RestoreBgTrans;
    public GameObject m_MissionSelectPanel;
    private int m_SelectIndex = 0;
    private int m_NowLanguage;
    public GameObject PanelGameOver;
    public Text DeleteText;
    public Text YesText;
    public Text NoText;
    public Image m_StartTiTle;
    public Sprite[] StartTiTle;
    private bool isMove;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // -1 means there is no last mission (DeleteSave sets it), in which case the selection
        // stays at 0.
        if (GameDataManager.LastMission != -1)
        {
            m_SelectIndex = GameDataManager.LastMission;
        }
        // Scales the background and mask to fit the screen.
        m_BgTrans.localScale = m_MaskTrans.localScale = UIRoot.Instance.m_FullScreenScale;
        SoundManager.Instance.PlayBGM(SoundName.bgm);
        m_RestoreBgTrans.gameObject.SetActive(false);
    }

    private void Awake()
    {
        // The mission choice follows the same rule as Btn_OpenMissionPanel. The FirstGame flag is
        // saved afterwards, so later launches skip this branch.
        if (!GameDataManager.GetSetttingData("FirstGame", false))
        {
            if (GameDataManager.GetSetttingData("Mission1Finish", false))
            {
                GameManager.Instance.StartMission(GameDataManager.LastMission);
            }
            else
            {
                GameManager.Instance.StartMission(0);
            }
            GameDataManager.SaveSetting("FirstGame", "1");
        }
    }

    public override void Open()
    {
        base.Open();
        RefreshLanguage();
    }

    public void RefreshTiTle()
    {
        // % 7 folds 7 to 0. Any language other than zh uses sprite 1 and zh uses sprite 0;
        // SetNativeSize then resizes the image to the new sprite.
        if (GameDataManager.Language % 7 != (int)Language.zh)
        {
            m_StartTiTle.sprite = StartTiTle[1];
            m_StartTiTle.SetNativeSize();
        }
        else
        {
            m_StartTiTle.sprite = StartTiTle[0];
            m_StartTiTle.SetNativeSize();
        }
    }

    public void RefreshLanguage()
    {
        // The title is refreshed on every call; the texts below change only when the language has
        // changed since the last refresh.
        RefreshTiTle();
        if (m_NowLanguage == GameDataManager.Language) return;

        m_RestoreText.SetText( TextID.BtnRestorePurchase);
        // The restore button background is sized to the text width plus 50.
        m_RestoreBgTrans.sizeDelta = new Vector2(m_RestoreText.preferredWidth + 50, m_RestoreBgTrans.sizeDelta.y);

        DeleteText.SetText( TextID.DeleteSaveContent);
        NoText.SetText( TextID.BtnCancel);
        YesText.SetText( TextID.BtnYes);
        m_NowLanguage = GameDataManager.Language;

        // 增加标题内容
        if (GameDataManager.Language % 7 != (int)Language.zh)
        {
            m_StartTiTle.sprite = StartTiTle[1];
            m_StartTiTle.SetNativeSize();
        }
    }

    public void DeleteSave()
    {
        GameDataManager.ClearMissionDatas(m_SelectIndex);
        FileManager.DeleteFile("BagData");
        FileManager.DeleteFile("Misssion");
        GameDataManager.DeleteMissionDic();
        MissionManager.Instance.ClearAll();
        // -1 makes the next Init keep the default selection instead of a last mission.
        GameDataManager.LastMission = -1;
    }

    public void RefreshMission(int index)
    {
        m_SelectIndex = index;
        // A mission is unlocked when its "Mission"+index setting is true, and both lock images
        // follow that setting.
        if (GameDataManager.GetSetttingData("Mission" + index, false))
        {
            m_MissionLock.enabled = false;
            m_MissionLock1.enabled = false;
        }
        else
        {
            m_MissionLock.enabled = true;
            m_MissionLock1.enabled = true;
        }

    }

    #region Btn

    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.LikeUrl);
    }

    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.MoreGameUrl);
    }

    public void Btn_Privacy()
    {
        Application.OpenURL("http://www.game-studio.example/privacy.html");
    }

    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    public void Btn_SettingClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).m_HorizontalGo.SetActive(false);
    }
    public void Btn_Restore()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        IAPManager.Instance.RestoreTransaction();
    }

    public void Btn_MissionNext(int value)
    {
        if (!isMove)
        {
            isMove = true;
            SoundManager.Instance.PlayEffect(SoundName.button);
            // The index moves by value with no bound; an index with no unlock setting simply shows
            // as locked.
            RefreshMission(m_SelectIndex + value);
            isMove = false;
        }
    }


    public void Btn_MissionClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Pressing a locked mission only plays the click sound.
        if (GameDataManager.GetSetttingData("Mission" + m_SelectIndex, false))
        {
            GameManager.Instance.StartMission(m_SelectIndex);
        }
    }

    public void Btn_DeleteMissionInfo()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowDeleteSave(this);
    }

    public void Btn_OpenMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);

        // Once the game has been finished, the game-over panel is offered instead of resuming
        // play.
        if (GameDataManager.HasEndGame)
        {
            PanelGameOver.SetActive(true);
        }
        else
        {
            if (GameDataManager.GetSetttingData("Mission1Finish", false))
            {
                GameManager.Instance.StartMission(GameDataManager.LastMission);
            }
            else
            {
                GameManager.Instance.StartMission(0);
            }
        }
    }

    public void Btn_CloseMissionPanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        m_MissionSelectPanel.SetActive(false);
    }

    public void Btn_DeleteInfos()
    {
        // The sound preference is captured before the wipe and written back after it, so a reset
        // does not change it.
        bool isOpenSound = GameDataManager.IsOpenSound;

        FileManager.DeleteFile("BagData");
        FileManager.DeleteFile("Misssion");
        GameDataManager.m_BagData.Clear();
        GameDataManager.DeleteMissionDic();
        // With Mission1Finish removed and LastMission set to 0, Btn_OpenMissionPanel later starts
        // from mission 0.
        GameDataManager.m_SettingDic.Remove("Mission1Finish");
        GameDataManager.HasEndGame = false;
        MissionManager.Instance.ClearAll();
        GameDataManager.IsOpenSound = isOpenSound;
        GameDataManager.LastMission = 0;

        PanelGameOver.SetActive(false);

            GameManager.Instance.StartMission(0);


    }

    public void Btn_OpenConsolo()
    {
        // The first press adds the LogToScreen component; later presses only set its m_DrawWindow
        // flag.
        if (GameManager.Instance.GetComponent<LogToScreen>() == null)
        {
            GameManager.Instance.gameObject.AddComponent<LogToScreen>();
        }
        else
        {
            GameManager.Instance.GetComponent<LogToScreen>().m_DrawWindow = true;
        }
    }
    public void CloseDelete()
    {
        PanelGameOver.SetActive(false);
    }
    public void TTTT()
    {
        // Sets HasEndGame so the next Btn_OpenMissionPanel shows PanelGameOver.
        GameDataManager.HasEndGame = true;
    }

    #endregion
}
