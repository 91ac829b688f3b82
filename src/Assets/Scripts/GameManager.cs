/*
 * Start-up and mission flow. Awake publishes the instance. Start loads the bundles, save data,
 * language texts and purchase setup in order. It then records the device Unix time, stores the
 * install time once and opens the start window. StartMission, GoTo and BackToStart switch between
 * the start window and a mission with its common and bag windows. Along the way they save the last
 * mission, the reached flag and the finish flags as settings.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏启动和关卡流程
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // LanguageManager reads its Language table from the gamedatas bundle, so the bundle is
        // loaded before GetLanguageInfo runs.
        AssetBundleManager.Instance.Init();
        AssetBundleManager.Instance.LoadAssetBundle(AssetBundleNames.gamedatas);
        AssetBundleManager.Instance.LoadAssetBundle(AssetBundleNames.textures);
        GameDataManager.Init();
        LanguageManager.Instance.GetLanguageInfo();
        IAPManager.Instance.Init();
        // 没有服务器：用设备的Unix时间（秒），安装时间也按它记
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
        GameDataManager.ServerTime = (DateTime.Now.Ticks - startTime.Ticks) / 10000000;
        // InstallTime is written only when it is empty, so later starts keep the first value.
        if (string.IsNullOrEmpty(GameDataManager.GetSetttingData("InstallTime", string.Empty)))
        {
            GameDataManager.SaveSetting("InstallTime", GameDataManager.ServerTime.ToString());
        }
        // 新存档默认开声音（关掉时存的是空字符串，键还在）
        if (!GameDataManager.m_SettingDic.ContainsKey("OpenSound"))
        {
            GameDataManager.IsOpenSound = true;
        }
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    /// <summary>
    /// 进入关卡（0是第一关）
    /// </summary>
    public void StartMission(int index)
    {
        // A negative index falls back to the first mission.
        if (index < 0)
        {
            index = 0;
        }
        // The mission's data is loaded before the mission opens. Saving "Mission"+index as "1"
        // marks the mission as reached.
        GameDataManager.GetMissionDatas(index);
        GameDataManager.LastMission = index;
        GameDataManager.SaveSetting("Mission" + index, "1");
        Window_Common common = WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        Window_Bag bag = WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        bag.ResetBagInfo();
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        MissionManager.Instance.OpenMission(index);
        // 界面在关卡上面
        common.transform.SetAsLastSibling();
        // The bag window goes last, so it sits above the common window.
        bag.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 跳到另一关
    /// </summary>
    public void GoTo(int index, bool loading)
    {
        MissionBase now = MissionManager.Instance.m_MissionNow;
        // Moving to a higher mission marks the current one finished, while going back or replaying
        // leaves the flag alone. For example, going from Mission3 (index 2) to index 3 saves
        // Mission3Finish.
        if (now != null && index > (int)now.m_MissionName)
        {
            GameDataManager.SaveSetting(now.m_MissionName + "Finish", "1");
        }
        if (loading)
        {
            UIRoot.Instance.ShowLoading();
        }
        // The current mission closes before StartMission opens the next one.
        MissionManager.Instance.CloseMission();
        StartMission(index);
    }

    /// <summary>
    /// 回到开始界面
    /// </summary>
    public void BackToStart()
    {
        MissionManager.Instance.CloseMission();
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
        WindowManager.Instance.CloseWindow(WindowName.Window_Chat);
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    public bool IsMissionPass(MissionName mission)
    {
        return GameDataManager.GetSetttingData(mission + "Finish", false);
    }

    private void OnApplicationPause(bool pause)
    {
        // The pause window opens only on resume (pause false), and not while a purchase is in
        // progress.
        if (!pause && !IAPManager.Instance.m_IsPurchasing)
        {
            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        }
    }
}
