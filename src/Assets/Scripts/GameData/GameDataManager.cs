/*
 * Keeps the game's data in static members and mirrors each change to JSON files through
 * FileManager: settings in the Setting file, collected items in BagData, per-mission flags and
 * values in mission files, and tip data in TipConsume. Read-only item and chat tables come from
 * text assets in the gamedatas bundle, so Init needs that bundle already loaded in
 * AssetBundleManager. Init loads settings, tables and tip data; GetMissionDatas later selects a
 * mission and loads its bag and mission dictionaries. Every save rewrites the whole file for its
 * dictionary or list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameDataManager
{
    /// <summary>
    /// Item table keyed by item name; each row holds the name, sprite name, item type number and an
    /// optional large sprite name, as read by GetItemInfo.
    /// </summary>
    public static Dictionary<string, string[]> m_BagItemDic { get; private set; }
    /// <summary>
    /// 聊天的段落字典
    /// </summary>
    public static Dictionary<string, string[]> m_ChatParagraphDic { get; private set; }
    /// <summary>
    /// 聊天的人物头像字典
    /// </summary>
    public static Dictionary<string, int> m_ChatManDic { get; private set; }
    /// <summary>
    /// 普通数据字典
    /// </summary>
    public static Dictionary<string, string> m_SettingDic { get; private set; }
    public static Dictionary<string, string> m_MissionDic { get; private set; }
    /// <summary>
    /// Flag dictionaries for every MissionName keyed by enum name; the selected mission's entry is
    /// the same object as m_MissionDic.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> m_AllMissonDic { get; private set; }
    public static List<string> m_BagData { get; set; }
    public static long ServerTime = 0;
    public static TipData tipData { get; private set; }
    /// <summary>
    /// 广告播放次数
    /// </summary>
    public static int AdCount
    {
        get
        {
            // Settings are stored as text, so a non-numeric stored value makes int.Parse throw,
            // while a missing key reads as 0.
            return int.Parse(GetSetttingData("AdCount", "0"));
        }
        set
        {
            SaveSetting("AdCount", value.ToString());
        }
    }
    /// <summary>
    /// 可用金币
    /// </summary>
    public static int Gold
    {
        get
        {
            return int.Parse(GetSetttingData("Gold", "0"));
        }
        set
        {
            SaveSetting("Gold", value.ToString());
        }
    }
    /// <summary>
    /// 是否评论
    /// </summary>
    public static bool IsAppraise
    {
        get
        {
            // The bool overload treats any non-empty stored string as true.
            return GetSetttingData("Appraise",false);
        }
        set
        {
            // False is stored as an empty string rather than by removing the key, which the bool
            // overload reads back as false.
            SaveSetting("Appraise", value ? value.ToString() : string.Empty);
        }
    }

    /// <summary>
    /// 是否开启声音
    /// </summary>
    public static bool IsOpenSound
    {
        get
        {
            return GetSetttingData("OpenSound",false);
        }
        set
        {
            SaveSetting("OpenSound",value?value.ToString(): string.Empty);
        }
    }
    /// <summary>
    /// 0中文简体，1中文繁体
    /// </summary>
    public static int Language
    {
        get
        {
            // A missing key reads as -1, outside the 0 and 1 described above.
            return int.Parse(GetSetttingData("Language","-1"));
        }
        set
        {
            SaveSetting("Language", value.ToString());
        }
    }
    /// <summary>
    /// 上一次进入的关卡
    /// </summary>
    public static int LastMission
    {
        get
        {
            return int.Parse(GetSetttingData("LastMission", "-1"));
        }
        set
        {
            SaveSetting("LastMission",value.ToString());
        }
    }

    #region 接口
    
    public static bool SaveTime = false;
    public static bool OtherOpen = false;
    public static bool HasEndGame = false;
    public static void Init()
    {
        InitSettingData();
        InitBagItemDic();
        InitChatsData();
        InitTipData();
    }
    static string m_MissionFileName;
    static string m_BagFileName;
    public static void GetMissionDatas(int MissionIndex)
    {
        // The mission file name is the MissionName member at that index, e.g. index 0 gives the
        // first member's name; the bag file name is BagData for every mission.
        m_MissionFileName = ((MissionName)MissionIndex).ToString();
        m_BagFileName = "BagData";
        InitBagData();
        // InitMissionData returns at once while m_MissionDic is set, so DeleteMissionDic must run
        // before switching missions for this to reload.
        InitMissionData();
    }
    

    public static void ClearMissionDatas(int MissionIndex)
    {
        string mission = ((MissionName)MissionIndex).ToString();
        // Deletes the mission's own file and a companion file named with a Bag suffix.
        string mission2 = mission + "Bag";
        FileManager.DeleteFile(mission);
        FileManager.DeleteFile(mission2);
    }

    public static void InitBagItemDic()
    {

        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems");
        GameDatas BagItemDicData = JsonUtility.FromJson<GameDatas>(textAsset.text);

        m_BagItemDic = new Dictionary<string, string[]>();
        for (int i = 0; i < BagItemDicData.Infos.Length; i++)
        {
            // Texts[0] is the key; a repeated name makes Dictionary.Add throw and stops the load.
            m_BagItemDic.Add(BagItemDicData.Infos[i].Texts[0], BagItemDicData.Infos[i].Texts);
        }
    }

    public static ItemInfo GetItemInfo(string ItemName)
    {
        string[] templates;
        if (m_BagItemDic.TryGetValue(ItemName,out templates))
        {
            // Texts[2] is parsed as the ItemType number and Texts[1] names the small sprite in the
            // textures bundle.
            ItemInfo itemInfo = new ItemInfo(ItemName, (ItemType)int.Parse(templates[2]));
            itemInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, templates[1]);
			// Texts[3] may be empty, in which case m_BigSprite is left unset.
			if (!string.IsNullOrEmpty (templates [3])) {
				itemInfo.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite> (AssetBundleNames.textures, templates [3]);
			}
            return itemInfo;
        }

        Debug.LogError("没有道具:"+ItemName+"的信息");
        return null;
    }
    #region 设置数据

    public static void InitSettingData()
    {
        SerializationDictionary<string, string> SettingJson = null;
        try
        {
            SettingJson = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting"));
        }
        catch (System.Exception e)
        {
            Debug.LogError("设置存档损坏！" + e.ToString());
            UIRoot.Instance.ShowFloatingText("设置存档损坏！", true);
        }

        // Whether parsing throws or returns null, SettingJson stays null and the settings start
        // empty; only a throw shows the damaged-save notice.
        if (SettingJson == null)
        {
            m_SettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_SettingDic = SettingJson.ToDictionary();
        }
    }
    public static string GetSetttingData(string Key, string defaultValue)
    {
        string value;
        if (m_SettingDic.TryGetValue(Key,out value))
        {
            return value;
        }
        return defaultValue;
    }
    public static bool GetSetttingData(string Key, bool defaultValue = false)
    {
        string value;
        if (m_SettingDic.TryGetValue(Key, out value))
        {
            return !string.IsNullOrEmpty(value);
        }
        return defaultValue;
    }
    public static void SaveSetting(string Key, string Value)
    {
        // Each save rewrites the whole Setting file from the full dictionary, not just the changed
        // key.
        if (m_SettingDic.ContainsKey(Key))
        {
            m_SettingDic[Key] = Value;
        }
        else
        {
            m_SettingDic.Add(Key, Value);
        }
        string SettingJson = JsonUtility.ToJson(new SerializationDictionary<string,string>(m_SettingDic));
        FileManager.WriteFile("Setting", SettingJson);
    }

    #endregion

    #region 聊天数据

    public static void InitChatsData()
    {
        m_ChatParagraphDic = new Dictionary<string, string[]>();
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Chats");

        GameDatas ChatsDatas = JsonUtility.FromJson<GameDatas>(textAsset.text);
        for (int i = 0; i < ChatsDatas.Infos.Length; i++)
        {
            // Texts[1] is split on semicolons into paragraphs, e.g. "a;b;c" gives three entries
            // stored under Texts[0].
            string[] ChatsTemplate = ChatsDatas.Infos[i].Texts[1].Split(';');
            m_ChatParagraphDic.Add(ChatsDatas.Infos[i].Texts[0], ChatsTemplate);
        }
    }

    public static void InitChatsManData(Dictionary<string, int> Data)
    {
        // Keeps the caller's dictionary itself, so later changes the caller makes to it show here
        // too.
        m_ChatManDic = Data;
    }

    #endregion

    #region 道具数据
    public static void InitBagData()
    {
        SerializationList<string> SgBagData = null;
        try
        {
            SgBagData = JsonUtility.FromJson< SerializationList<string>>(FileManager.ReadFile(m_BagFileName));
        }
        catch (System.Exception e)
        {
            Debug.LogError("道具存档信息损坏！" + e.ToString());
            UIRoot.Instance.ShowFloatingText("道具存档信息损坏！", true);
        }

        // A read or parse failure leaves an empty bag, and the next save overwrites the file with
        // it.
        if (SgBagData == null)
        {
            m_BagData = new List<string>();
        }
        else
        {
            m_BagData = SgBagData.ToList();
        }
    }

    public static void SaveGetBagData(string Key)
    {
        // SaveTime is raised by bag and operation-flag saves, but not by SaveMissionData or
        // SaveSetting.
        SaveTime = true;
        // Duplicates are allowed; the list may hold the same key several times.
        m_BagData.Add(Key);
        string BagJson = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
        FileManager.WriteFile(m_BagFileName, BagJson);
    }

    public static void SaveUseBagData(string Key)
    {
        SaveTime = true;
        // List.Remove drops only the first matching entry; an absent key changes nothing, but the
        // file is still rewritten.
        m_BagData.Remove(Key);
        string BagJson = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
        FileManager.WriteFile(m_BagFileName, BagJson);
    }

    #endregion

    #region 关卡任务数据
    public static void DeleteMissionDic()
    {
        m_MissionDic = null;
    }

    public static void InitMissionData()
    {
        // Loading runs once per DeleteMissionDic; repeated calls keep the current dictionaries.
        if (m_MissionDic != null)
        {
            return;
        }
        m_AllMissonDic = new Dictionary<string, Dictionary<string, string>>();
        SerializationDictionary<string, string> SgMissionDic = null;
        try
        {
            // The selected mission's values always come from the Misssion file, whichever mission
            // is selected.
            SgMissionDic = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Misssion"));
        }
        catch (System.Exception e)
        {
            Debug.LogError("关卡存档损坏！" + e.ToString());
            UIRoot.Instance.ShowFloatingText("关卡存档损坏！", true);
        }

        if (SgMissionDic == null)
        {
            m_MissionDic = new Dictionary<string, string>();
        }
        else
        {
            m_MissionDic = SgMissionDic.ToDictionary();
        }


        string[] MissionNames = System.Enum.GetNames(typeof(MissionName));
        for (int i = 0; i < MissionNames.Length; i++)
        {
            // The selected mission reuses m_MissionDic, so changes made by SaveMissionData and
            // SaveOperationData(Key) are seen through GetOpreationData(Key, missionName); every
            // other mission is read from the file named after it.
            if (MissionNames[i] == m_MissionFileName)
            {
                m_AllMissonDic[MissionNames[i]] = m_MissionDic;
            }
            else
            {
                Dictionary<string, string> MissonDic = null;
                SerializationDictionary<string, string> SgMissionDic2 = null;
                try
                {
                    SgMissionDic2 = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(MissionNames[i]));
                }
                catch (System.Exception e)
                {
                    // Unlike the selected mission, a damaged file for another mission is only
                    // logged and treated as empty.
                    Debug.LogError("关卡存档损坏！" + e.ToString());
                }

                if (SgMissionDic2 == null)
                {
                    MissonDic = new Dictionary<string, string>();
                }
                else
                {
                    MissonDic = SgMissionDic2.ToDictionary();
                }
                m_AllMissonDic[MissionNames[i]] = MissonDic;
            }
        }
    }
    
    public static bool GetOpreationData(string Key, MissionName missionName)
    {
        Dictionary<string, string> MissonDic;
        m_AllMissonDic.TryGetValue(missionName.ToString(), out MissonDic);
        string value;
        // An unknown mission or key, or any value other than "1", reads as false.
        if (MissonDic != null && MissonDic.TryGetValue(Key, out value))
        {
            return value == "1" ? true : false;
        }
        return false;
    }

    public static void SaveOperationData(string Key, MissionName missionName)
    {
        // The flag is written to the file named after missionName; if that mission has no
        // dictionary nothing is saved, though SaveTime is still set.
        SaveTime = true;
        Dictionary<string, string> MissonDic;
        m_AllMissonDic.TryGetValue(missionName.ToString(), out MissonDic);
        if (MissonDic != null)
        {
            if (MissonDic.ContainsKey(Key))
            {
                MissonDic[Key] = "1";
            }
            else
            {
                MissonDic.Add(Key, "1");
            }
            string MissionJson = JsonUtility.ToJson(new SerializationDictionary<string, string>(MissonDic));
            FileManager.WriteFile(missionName.ToString(), MissionJson);
        }

    }

    public static int GetMissionData(string Key, int defaultValue = 0)
    {
        string value;
        if (m_MissionDic.TryGetValue(Key, out value))
        {
            // int.Parse throws on non-integer text such as "1.5"; a missing key returns
            // defaultValue.
            return int.Parse(value);
        }
        return defaultValue;
    }

	public static float GetMissioFnData(string Key, float defaultValue = 0)
	{
		string value;
		if (m_MissionDic.TryGetValue(Key, out value))
		{
			// float.Parse uses the current culture, so the stored text must match its decimal
			// separator.
			return float.Parse(value);
		}
		return defaultValue;
	}
	public static void SaveMissionData(string Key,string value)
    {
        if (m_MissionDic.ContainsKey(Key))
        {
            m_MissionDic[Key] = value;
        }
        else
        {
            m_MissionDic.Add(Key, value);
        }
        string MissionJson = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
        // Writes the selected mission's dictionary to the Misssion file, the same file
        // InitMissionData reads it from.
        FileManager.WriteFile("Misssion", MissionJson);
    }

    public static bool GetOpreationData(string Key)
    {
        string value;
        if (m_MissionDic.TryGetValue(Key, out value))
        {
            return value == "1" ? true : false;
        }
        return false;
    }

    public static void SaveOperationData(string Key)
    {
        if (m_MissionDic.ContainsKey(Key))
        {
            m_MissionDic[Key] = "1";
        }
        else
        {
            m_MissionDic.Add(Key, "1");
        }
        string MissionJson = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
        SaveTime = true;
        FileManager.WriteFile("Misssion", MissionJson);
    }
    #endregion


    #region Setting
    public static bool GetQuidData(string Key)
    {
        string value;
        if (m_SettingDic.TryGetValue(Key, out value))
        {
            // Only the exact text "1" counts as true here, unlike the bool GetSetttingData
            // overload.
            return value == "1" ? true : false;
        }
        return false;
    }

    public static void SaveQuidData(string Key)
    {
        Debug.Log("SaveQuidData" + Key);
        // Stored through SaveSetting, so it shares the Setting file and dictionary with all other
        // settings.
        SaveSetting(Key, "1");
    }

    #endregion

    #region 技能冷却时间
    public static void InitTipData()
    {
        TipData data = null;
        try {
            // The saved TipConsume file takes priority over the bundled default.
            data=JsonUtility.FromJson<TipData>( FileManager.ReadFile("TipConsume"));
        }catch(System.Exception e) { Debug.Log(e); }
        if (data == null)
        {
            TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "TipConsume");
            if (textAsset != null)
            {
                data = JsonUtility.FromJson<TipData>(textAsset.text);
                if (data != null)
                {
                    string tipJson = JsonUtility.ToJson(data);
                    // A copy is written to disk on first load so that later runs and SaveTipData
                    // work from the file.
                    FileManager.WriteFile("TipConsume", tipJson);
                }
            }
        }
        // Stays null if neither the file nor the bundled asset could be parsed.
        tipData = data;
    } 

	public static void SaveTipData(TipData data)
	{
        // A null argument is ignored, keeping the previous tipData.
        if (data != null)
        {
            string tipJson = JsonUtility.ToJson(data);
            FileManager.WriteFile("TipConsume", tipJson);
            tipData = data;
        }
	}
    #endregion
    #endregion
}
