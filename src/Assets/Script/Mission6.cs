/*
 * BridgeAnim plays a timed bridge collapse that swaps image stages each second, then starts chat
 * "12" and moves on to scene 6. M6Chat runs the ghost scene on entry from saved flags. FirstToM6
 * is saved on the first entry, Mission6Chat when chat "11" ends, and GhostHasPlay when OnComplete
 * is called. Each entry picks its music, mask and ghost state from these flags. Mission6 adds
 * nothing to MissionBase.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;

/*
 * 第六关
 */
public class BridgeAnim : MonoBehaviour
{
    // 是否播放完成 是
    bool isPlay;
    //需要关闭的Panel
    public GameObject Panel;
    //需要显示的各阶段图片
    public Image image1;
    public Image image2;
    public Image image21;
    public Image image3;
    public Image image31;
    public Image image32;
    public Image image4;
    public Image image41;
    public Image image42;
    public Image image43;
    // 第一阶段震动
    public DOTweenAnimation shake;
    // 显示主界面
    public DOTweenAnimation main;
    // 坍塌过程的音效
    public AudioSource bridge;
    /// <summary>
    ///播放桥塌的声音和动画效果 注意的是桥塌崩溃的声音
    /// </summary>
    public void PlayBridgeAnim()
    {
        // Shows the panel, then runs the one-second stage sequence in ShowA.
        Panel.SetActive(true);
        // 是
        isPlay = true;
        if (isPlay)
        {
            StartCoroutine(ShowA());
        }
    }
    /// <summary>
    /// Starts the shake and main animations and the collapse sound, then steps through stages 2, 3,
    /// 4 and an empty frame one second apart; after about 4 s it opens chat "12" and saves
    /// "BrokenBridage".
    /// </summary>
    IEnumerator ShowA()
    {
        shake.DOPlayForward();
        main.DOPlayForward();
        bridge.Play();
        image1.InVisiable();

        image2.Visiable();
        image21.Visiable();
        yield return new WaitForSeconds(1);
        ShowB();
        yield return new WaitForSeconds(1);
        ShowC();
        yield return new WaitForSeconds(1);
        ShowD();
        yield return new WaitForSeconds(1);
        Window_Chat.GetWindow().StartChat("12", GoToNext, true);
        GameDataManager.SaveOperationData("BrokenBridage");
    }
    void ShowB()
    {
        image2.InVisiable();
        image21.InVisiable();
        image3.Visiable();
        image31.Visiable();
        image32.Visiable();
    }
    void ShowC()
    {        
        image3.InVisiable();
        image31.InVisiable();
        image32.InVisiable();
        image4.Visiable();
        image41.Visiable();
        image42.Visiable();
        image43.Visiable();
    }
    void ShowD()
    {
        image4.InVisiable();
        image41.InVisiable();
        image42.InVisiable();
        image43.InVisiable();
    }
    /// <summary>
    /// Chat-end callback; the string argument is ignored.
    /// </summary>
    void GoToNext(string a)
    {
        GameManager.Instance.GoTo(6,true);
    }

    #region 顶部箭头跳转
    public void M6BtnTop()
    {
        UIRoot.Instance.ShowTop("2008");
    }
    #endregion
}
public class M6Chat : MonoBehaviour
{
    public Animator BlackMask;
    public Image Ghost;
    /// <summary>
    /// Footsteps play on every entry. A first entry, or an entry where chat "11" never reached its
    /// callback, plays the ghost music and the chat. If the chat is done but OnComplete has not
    /// been called, the mask shows with the ghost sound. With all three flags saved, normal music
    /// plays and the ghost hides. GhostHasPlay without Mission6Chat matches no branch.
    /// </summary>
    void OnEnable()
    {
        SoundManager.Instance.PlayEffect(SoundName.footSteps);
        //第二天任务
        if (!GameDataManager.GetOpreationData("FirstToM6"))
        {
            GameDataManager.SaveOperationData("FirstToM6");
            SoundManager.Instance.PlayBGM(SoundName.ghostAppearBgm);
            Window_Chat.GetWindow().StartChat("11", M6ChatComplete, true);
        }
        //第四关剧情未播放，进入第五关
        else if(GameDataManager.GetOpreationData("FirstToM6")&&!GameDataManager.GetOpreationData("GhostHasPlay")&&!GameDataManager.GetOpreationData("Mission6Chat"))
        {
            SoundManager.Instance.PlayBGM(SoundName.ghostAppearBgm);
            Window_Chat.GetWindow().StartChat("11", M6ChatComplete, true);
        }
        //第四关剧情播放，第五关未播放 备用key
        if(GameDataManager.GetOpreationData("FirstToM6") && !GameDataManager.GetOpreationData("GhostHasPlay") && GameDataManager.GetOpreationData("Mission6Chat"))
        {
            BlackMask.enabled=true;
            SoundManager.Instance.PlayEffect(SoundName.ghostAppear);
        }
        //第五关都没问题，备用key
        if(GameDataManager.GetOpreationData("FirstToM6")&& GameDataManager.GetOpreationData("Mission6Chat")&& GameDataManager.GetOpreationData("GhostHasPlay"))
        {
            SoundManager.Instance.PlayBGM(SoundName.bgm);
            Ghost.InVisiable();
            BlackMask.enabled =false;
        }
    }
    //调用该方法结束第五关
    public void OnComplete()
    {
        BlackMask.enabled =false;
        GameDataManager.SaveOperationData("GhostHasPlay");
    } 
    /// <summary>
    /// Runs when chat "11" ends: plays the ghost sound, enables the mask animator and saves
    /// Mission6Chat for the next entry.
    /// </summary>
    public void M6ChatComplete(string a)
    {
        SoundManager.Instance.PlayEffect(SoundName.ghostAppear);
        BlackMask.enabled =true;
        GameDataManager.SaveOperationData("Mission6Chat");
    }
    /*
     * 以下音效需用触发事件触发
     */
    //砸树木音效
    public void FallenWood()
    {
        // Plays on every call while "FallenWood" is saved, not just once.
        if (GameDataManager.GetOpreationData("FallenWood")){
            SoundManager.Instance.PlayEffect(SoundName.knockOnWood);
            Window_Chat.GetWindow().StartChat("37", null, true);
        }
        
    }
    public void M6FirstMap()
    {
        // Chat "36" plays only until "M6FirstMap" is saved.
        if (!GameDataManager.GetOpreationData("M6FirstMap"))
        {
            Window_Chat.GetWindow().StartChat("36", null, true);
            GameDataManager.SaveOperationData("M6FirstMap");
        }
    }
    //打开地图音效
    public void OpenMapSound()
    {
        if (GameDataManager.GetOpreationData("BreakdownMap"))
        {
            SoundManager.Instance.PlayEffect(SoundName.cut);
        }
    }
    //回到主界面的时候播放主界面的音乐
    public void StopSound()
    {
        SoundManager.Instance.PlayBGM(SoundName.bgm);
    }
}
public class Mission6 : MissionBase
{
   
}
