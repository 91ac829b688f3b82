/*
 * The mission enum, plus the manager that loads missions and tracks their pops and panels. The
 * manager attaches itself to the GameManager object on first use. Missions are instantiated under
 * the UI root and cached by index. Pops and panels are kept as stacks: reopening one moves it to
 * the top, and closing always takes the top entry. Pops opened for a bag item remember that item,
 * so the bag window is told when they close.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡名（也是关卡预制体名和存档文件名）
/// </summary>
public enum MissionName
{
    /// <summary>
    /// The order sets each mission's index (Mission1 is 0). OpenMission loads prefabs by these
    /// names.
    /// </summary>
    Mission1,
    Mission2,
    Mission3,
    Mission4,
    Mission5,
    Mission6,
    Mission7,
    Mission8,
    Mission9
}

/// <summary>
/// 关卡和关卡里打开的弹窗、面板
/// </summary>
public class MissionManager : MonoBehaviour
{
    private static MissionManager m_Instance;
    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Requires GameManager.Instance to exist when this is first read.
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }
            return m_Instance;
        }
    }

    public MissionBase m_MissionNow { get; private set; }
    private Dictionary<int, MissionBase> m_Missions = new Dictionary<int, MissionBase>();
    private List<PopBase> m_OpenPops = new List<PopBase>();
    private List<PanelBase> m_OpenPanels = new List<PanelBase>();
    /// <summary>
    /// 道具打开的弹窗 -> 道具名
    /// </summary>
    private Dictionary<PopBase, string> m_BagPops = new Dictionary<PopBase, string>();

    public void OpenMission(int Index)
    {
        MissionBase mission;
        // A mission is built on its first open. After that, the cached object is reused with
        // whatever state it kept.
        if (!m_Missions.TryGetValue(Index, out mission))
        {
            GameObject prefab = Resources.Load<GameObject>(((MissionName)Index).ToString());
            GameObject go = Instantiate(prefab);
            go.transform.SetParent(UIRoot.Instance.transform, false);
            mission = go.GetComponent<MissionBase>();
            m_Missions.Add(Index, mission);
            // Init runs only when the mission is created, but Open runs every time.
            mission.Init((MissionName)Index);
        }
        m_MissionNow = mission;
        mission.Open();
    }

    public void CloseMission()
    {
        if (m_MissionNow == null)
        {
            return;
        }
        m_MissionNow.Close();
        // Missions with m_CloseDestroy set are removed from the cache, so the next OpenMission
        // instantiates them again.
        if (m_MissionNow.m_CloseDestroy)
        {
            m_Missions.Remove((int)m_MissionNow.m_MissionName);
            Destroy(m_MissionNow.gameObject);
        }
        m_MissionNow = null;
    }

    /// <summary>
    /// 删档后清掉载入的关卡，下次进入重新读数据
    /// </summary>
    public void ClearAll()
    {
        CloseMission();
        // Destroys every cached mission, including ones that were closed but kept.
        foreach (var item in m_Missions)
        {
            Destroy(item.Value.gameObject);
        }
        m_Missions.Clear();
    }

    #region Pop

    public void OpenPop(PopBase Pop)
    {
        // Remove then Add moves a reopened pop to the top instead of listing it twice.
        m_OpenPops.Remove(Pop);
        m_OpenPops.Add(Pop);
        Pop.Open();
    }

    public void ClosePop()
    {
        if (m_OpenPops.Count == 0)
        {
            return;
        }
        PopBase pop = m_OpenPops[m_OpenPops.Count - 1];
        m_OpenPops.RemoveAt(m_OpenPops.Count - 1);
        pop.Close();
        string itemName;
        // Only pops opened through OpenBagPop have an entry here. The bag window is told which
        // item's pop closed.
        if (m_BagPops.TryGetValue(pop, out itemName))
        {
            m_BagPops.Remove(pop);
            WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(itemName);
        }
    }

    public void CloseAllPop()
    {
        // Each ClosePop removes one entry, so the loop ends when the stack is empty.
        while (m_OpenPops.Count > 0)
        {
            ClosePop();
        }
    }

    /// <summary>
    /// 打开道具对应的弹窗（关卡m_Pops里与道具同名的弹窗）
    /// </summary>
    public void OpenBagPop(string ItemName)
    {
        PopBase pop = null;
        // The loop does not stop at the first match, so among pops with duplicate names the last
        // one wins.
        for (int i = 0; i < m_MissionNow.m_Pops.Length; i++)
        {
            if (m_MissionNow.m_Pops[i].name == ItemName)
            {
                pop = m_MissionNow.m_Pops[i];
            }
        }
        if (pop == null)
        {
            Debug.LogWarning("没有道具弹窗:" + ItemName);
            return;
        }
        // Only a bag pop on top is closed first, so one item's pop replaces another's while a
        // non-bag pop underneath stays open.
        if (m_OpenPops.Count > 0 && m_BagPops.ContainsKey(m_OpenPops[m_OpenPops.Count - 1]))
        {
            ClosePop();
        }
        // The item name is passed as Init's first parameter, which LockBase stores as
        // m_BagItemName.
        pop.Init(ItemName);
        m_BagPops[pop] = ItemName;
        OpenPop(pop);
    }

    #endregion

    #region Panel

    public void OpenPanel(PanelBase Panel)
    {
        // Panels follow the same move-to-top rule as pops.
        m_OpenPanels.Remove(Panel);
        m_OpenPanels.Add(Panel);
        Panel.Open();
    }

    public void ClosePanel()
    {
        if (m_OpenPanels.Count == 0)
        {
            return;
        }
        PanelBase panel = m_OpenPanels[m_OpenPanels.Count - 1];
        m_OpenPanels.RemoveAt(m_OpenPanels.Count - 1);
        panel.Close();
    }

    public void CloseAllPanel()
    {
        while (m_OpenPanels.Count > 0)
        {
            ClosePanel();
        }
    }

    #endregion
}
