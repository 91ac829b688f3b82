/*
 * A lazily created singleton holding the texts for one language. GetLanguageInfo must run before
 * GetText. It picks the column from the saved language, maps each row ID to that column's text,
 * and passes each row's speaker ID to GameDataManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多语言文本：gamedatas包里的Language表，一行为[ID, 说话人ID或"", 7种语言的文本]
/// </summary>
public class LanguageManager
{
    private static LanguageManager m_Instance;
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, string> m_Texts = new Dictionary<string, string>();

    /// <summary>
    /// 读取当前语言（GameDataManager.Language % 7）的文本，并把对话的说话人交给GameDataManager
    /// </summary>
    public void GetLanguageInfo()
    {
        // -1 means no language has been saved yet. It is replaced with 0 through GameDataManager.
        if (GameDataManager.Language == -1)
        {
            GameDataManager.Language = 0;
        }
        // This gives the column offset. For example, language 8 gives 8 % 7 = 1, which reads
        // texts[3].
        int language = GameDataManager.Language % 7;
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Language");
        GameDatas datas = JsonUtility.FromJson<GameDatas>(textAsset.text);
        m_Texts.Clear();
        Dictionary<string, int> chatMan = new Dictionary<string, int>();
        for (int i = 0; i < datas.Infos.Length; i++)
        {
            string[] texts = datas.Infos[i].Texts;
            // A later row with the same ID overwrites an earlier one. Rows with an empty speaker
            // are left out of chatMan.
            m_Texts[texts[0]] = texts[2 + language];
            if (!string.IsNullOrEmpty(texts[1]))
            {
                chatMan[texts[0]] = int.Parse(texts[1]);
            }
        }
        GameDataManager.InitChatsManData(chatMan);
    }

    public string GetText(string Id)
    {
        string text;
        if (m_Texts.TryGetValue(Id, out text))
        {
            return text;
        }
        // A missing ID logs a warning and returns an empty string instead of throwing.
        Debug.LogWarning("没有文本:" + Id);
        return string.Empty;
    }
}
