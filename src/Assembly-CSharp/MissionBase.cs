/*
 * Holds one mission screen, its pop-ups and panels. Init sets these up once. Open reads the saved
 * chapter, and InitOperation then applies the chapter locks and operation data for every chapter
 * reached since the last call. Close hides the screen and has MissionManager close its panels and
 * pops.
 */
using UnityEngine;

public class MissionBase : MonoBehaviour {
    [HideInInspector]
    public ChapterOperationDatas[] m_OperationDatas;
    [HideInInspector]
    public ChapterLocks[] m_ChapterLocks;
    public MissionName m_MissionName { get; private set; }
    public Window_Common m_Common { get; private set; }

    public bool m_CloseDestroy;
    public PopBase[] m_Pops;
    public PanelBase[] m_Panels;
    /// <summary>
    /// The number of chapters already applied; InitOperation only covers chapters from here up to
    /// the new value.
    /// </summary>
    private int m_ChapterIndex;

    public virtual void Init(MissionName Name)
    {

        m_MissionName = Name;
        m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
        for (int i = 0; i < m_Pops.Length; i++)
        {
            m_Pops[i].Init(new string[0]);
        }
        for (int i = 0; i < m_Panels.Length; i++)
        {
            m_Panels[i].Init();
        }
    }

    public virtual void InitOperation(int ChapterIndex)
    {
        // Example: going from 0 to chapter 3 applies chapters 0, 1 and 2; a later move to 4
        // applies only chapter 3. m_ChapterLocks must be at least as long as m_OperationDatas.
        for (int i = m_ChapterIndex; i < m_OperationDatas.Length && i < ChapterIndex; i++)
        {
            for (int j = 0; j < m_ChapterLocks[i].m_Locks.Length; j++)
            {
                m_ChapterLocks[i].m_Locks[j].Init();
            }

            for (int j = 0; j < m_OperationDatas[i].m_ChapterOperationDatas.Length; j++)
            {
                m_OperationDatas[i].m_ChapterOperationDatas[j].Init();
            }
        }
        // Set even when the value goes down, in which case nothing is applied.
        m_ChapterIndex = ChapterIndex;
    }

    public virtual void Open()
    {
        // Chapter defaults to 1 when no value has been saved.
        int chapterIndex = GameDataManager.GetMissionData("Chapter", 1);
        if (m_ChapterIndex != chapterIndex)
        {
            InitOperation(chapterIndex);
        }
        // Moving it to the end of its siblings draws it above them.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).RefreshName(this);
        UIRoot.Instance.CloseLoading(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
        MissionManager.Instance.CloseAllPanel();
        MissionManager.Instance.CloseAllPop();
    }


    public void Btn_ClosePanel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePanel();
    }

    public void Btn_GoToMission(int Missionindex)
    {
        GameManager.Instance.GoTo(Missionindex, true);

    }
}

[System.Serializable]
public class ChapterLocks
{
    public ChapterLock[] m_Locks;
}

[System.Serializable]
public class ChapterLock
{
    public UnityEngine.UI.Image m_Trigger;
    public bool m_RayCast;
    /// <summary>
    /// The default alpha 0 leaves the trigger invisible, though it can still take clicks when
    /// m_RayCast is set.
    /// </summary>
    public Color m_Color = new Color(1, 1, 1, 0);

    public void Init()
    {
        m_Trigger.raycastTarget = m_RayCast;
        m_Trigger.color = m_Color;
    }
}
