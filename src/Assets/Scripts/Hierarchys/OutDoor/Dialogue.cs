/*
 * Chains chats, fades and flags. The heroine's first click and giving water are saved as
 * FirstClickHeroine and HasGaveWater, and OnEnable reapplies both states. GameEnd starts chat "17"
 * until water is given; after that it starts chat "18" with BackDriveCar, which hides the bag and
 * common windows, plays the dirveCar BGM, runs the DoBlack tween and saves GameOver. OnComplete
 * starts chat "20" with Drive, which fades DoBlack in and then starts chat "49" with playText;
 * playText types the closing text and reveals the back, more and like buttons.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour {
    public Image FirstHeroine;
    public GameObject DriveCar;
    public GameObject DoBlack;

    public Image eyes;
    public Image Women;
    public Image Sleep;
    public Text m_Text;

    public Image BackStart;

    public Image more;
    public Image like;

    private void OnEnable()
    {
        SoundManager.Instance.PlayEffect(SoundName.footSteps);
        
        if (GameDataManager.GetOpreationData("FirstClickHeroine"))
        {
            FirstHeroine.raycastTarget = false;
        }
        if (GameDataManager.GetOpreationData("HasGaveWater"))
        {
            Women.raycastTarget = false;
           Women.InVisiable();
            Sleep.InVisiable();
        }
    }

    public void FirstClickHeroine()
    {
        if (!GameDataManager.GetOpreationData("FirstClickHeroine"))
        {
            FirstHeroine.raycastTarget = false;
            Window_Chat.GetWindow().StartChat("16");
            GameDataManager.SaveOperationData("FirstClickHeroine");
        }
    }
    public void HasGiveWater()
    {
        // Giving water requires the Rouse flag; without it the click does nothing.
        if (GameDataManager.GetOpreationData("Rouse"))
        {
            Window_Chat.GetWindow().StartChat("15");
            
            Women.raycastTarget = false;
            Women.Hide();
            Sleep.Hide();
            GameDataManager.SaveOperationData("HasGaveWater");
        }
    }
    public void GameEnd()
    {
        if (!GameDataManager.GetOpreationData("HasGaveWater"))
        {
            Window_Chat.GetWindow().StartChat("17");
        }
        else
        {
            Window_Chat.GetWindow().StartChat("18", BackDriveCar);
        }
    }
    public void BackDriveCar(string a)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);

        bag.gameObject.SetActive(false);
        common.gameObject.SetActive(false);
        SoundManager.Instance.PlayBGM(SoundName.dirveCar);

        DriveCar.SetActive(true);
        DoBlack.GetComponent<DOTweenAnimation>().DOPlayForward();
        GameDataManager.SaveOperationData("GameOver");
    }
    public void OnComplete()
    {
        Window_Chat.GetWindow().StartChat("20", Drive);
    }

    public void Drive(string a)
    {
        // The chat window changes run only after the one-second fade completes, so slot 0's
        // portrait, name plate and name stay hidden during chat "49".
        DoBlack.GetComponent<Image>().DOFade(1, 1).OnComplete(() => {

            Window_Chat.GetWindow().m_ChImages[0].enabled = false;
            Window_Chat.GetWindow().m_ChNameBgTrans[0].GetComponent<Image>().enabled = false;
            Window_Chat.GetWindow().m_ChNameTexts[0].enabled = false;
            Window_Chat.GetWindow().StartChat("49", playText);
        });
    }

    public void playText(string a)
    {
        SoundManager.Instance.PlayBGM(SoundName.bgm);
        SoundManager.Instance.PlayEffect(SoundName.lastroom);
        m_Text.enabled = true;
        m_Text.text = string.Empty;
        GameDataManager.SaveOperationData("M9OutDoor");
        // M9OutDoor and HasEndGame are set before the typing starts, not when it finishes.
        GameDataManager.HasEndGame = true;

        m_Text.DOText(LanguageManager.Instance.GetText("2051"), 2).OnComplete(()=> {
            BackStart.Show();
            more.Show();
            like.Show();
            // The buttons become clickable only after the two-second typing tween completes.
            BackStart.raycastTarget = true;
            like.raycastTarget = true;
            more.raycastTarget = true;
         });

    }
    public void BtnBackStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        GameManager.Instance.BackToStart();
    }
    public void Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.LikeUrl);
    }
    public void MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Application.OpenURL(AppConst.MoreGameUrl);
        
    }
}
