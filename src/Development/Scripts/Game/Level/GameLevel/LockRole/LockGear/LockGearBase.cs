/*
 * Runs a drag-to-place lock puzzle. Each trigger image carries a LockGearItem that forwards its
 * begin, move and end drag events to DragBegin, DragMove and DragEnd here, and the item's own
 * bounds and target point drive the clamping and snapping. A piece dropped close enough to its
 * target is snapped into place, and its raycast flag is turned off so it can no longer be dragged.
 * Once no trigger still accepts raycasts, LockOpen runs. LockOpen saves progress, updates the bag
 * and the shown images, and plays the rotation animations. When the "LockGame3" operation is
 * already saved, Start only replays those animations.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LockGearBase : LockBase
{
    public RectTransform[] m_trueTrans;
    private int key ;
    /// <summary>
    /// 拖动到目标位的的误差
    /// </summary>
    public float m_Tolerance;

    /// <summary>
    /// 当前拖动的物体
    /// </summary>
    private RectTransform m_DragItemTrans;
    /// <summary>
    /// Start fills this with each trigger's world position, in the same order as m_Triggers, and
    /// LockReset copies them back. It holds seven entries.
    /// </summary>
    private Vector3[] m_BeginTrans = new Vector3[7];
    private Vector2[] beginPos = new Vector2[7];
    public DOTweenAnimation[] RotateAnim;

    public override void Init( params string[] itemName )
    {
        base.Init( itemName );

        // Every trigger object must carry a LockGearItem; giving it this lock is what routes its
        // drag events to the methods below.
        for (int i = 0; i < m_Triggers.Length; ++i )
        {
            
            m_Triggers[i].GetComponent<LockGearItem>().Init( this );
        }
    }

    private void Start()
    {
        // A saved "LockGame3" operation means the puzzle was already solved, so only the rotation
        // animations replay. Otherwise the starting positions are recorded for LockReset.
        if (GameDataManager.GetOpreationData("LockGame3"))
        {
            
            for (int i = 0; i < RotateAnim.Length; ++i)
            {
                RotateAnim[i].DOPlayForward();

            }


        }
        else
        {
            for (int i = 0; i < m_Triggers.Length; ++i)
            {
                m_BeginTrans[i] = m_Triggers[i].rectTransform.position;
            }
        }
    }

    /// <summary>
    /// 开始拖动扳手
    /// </summary>
    /// <param name="Item"></param>
    public void DragBegin( LockGearItem Item )
    {
        m_DragItemTrans = Item.GetComponent<RectTransform>();
        // Moving the piece to the last sibling draws it above the other pieces while it is
        // dragged.
        m_DragItemTrans.SetAsLastSibling();
    }

    /// <summary>
    /// 移动扳手
    /// </summary>
    /// <param name="Item"></param>
    public void DragMove( LockGearItem Item, Vector2 Delta )
    {
        
        m_DragItemTrans.anchoredPosition += Delta * 1;

        Vector2 pos =  m_DragItemTrans.anchoredPosition;
        // Clamping happens after the delta is applied, per axis, against the item's own box. With
        // the default ±265 bounds, x = 260 plus a delta of 15 gives 275, which is clamped back to
        // 265.
        pos.x = Mathf.Clamp( pos.x, Item.m_MinPos.x, Item.m_MaxPos.x );
        pos.y = Mathf.Clamp( pos.y, Item.m_MinPos.y, Item.m_MaxPos.y );
        m_DragItemTrans.anchoredPosition = pos;
    }

    /// <summary>
    /// 结束拖动扳手
    /// </summary>
    /// <param name="Item"></param>
    public void DragEnd( LockGearItem Item )
    {
        //判断是否在目标位置容差范围内
        if ((Mathf.Abs( (m_DragItemTrans.anchoredPosition - Item.m_TargetPos).x ) <= m_Tolerance)
            && (Mathf.Abs( (m_DragItemTrans.anchoredPosition - Item.m_TargetPos).y ) <= m_Tolerance))
        {
            //目标为开锁点
            Item.GetComponent<Image>().raycastTarget = false;
            // The drop test checks each axis separately against m_Tolerance, so the accepted area
            // is a square, not a circle. With a tolerance of 20 and a target of (100, 50), a drop
            // at (115, 40) passes. A drop outside it leaves the piece where it was released. A
            // passing piece has its raycast turned off first, and then it slides onto the exact
            // target over 0.25.
            m_DragItemTrans.DOAnchorPos( Item.m_TargetPos, 0.25f ).OnComplete
                (
                    () =>
                    {
                        // A trigger whose raycast is still on has not been placed yet, so the lock
                        // stays shut. LockOpen runs only after the last snap finishes with every
                        // trigger disabled.
                        for (int i = 0; i < m_Triggers.Length; ++i)
                        {
                            if (m_Triggers[i].raycastTarget == true)
                            {
                                return;
                            }
                        }
                        LockOpen();
                    }
                );
        }
    }

    protected override void OpenInit()
    {
        // After the base setup, every trigger is hidden as well.
        base.OpenInit();

        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            m_Triggers[i].InVisiable();
        }
    }
    public override void LockReset()
    {
        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            m_Triggers[i].rectTransform.position = m_BeginTrans[i];
            m_Triggers[i].raycastTarget = true;
        }
    }
    public override void LockOpen()
    {
        // LockOpen does not call the base version; it performs the whole opening sequence itself.
        GameDataManager.SaveOperationData(m_OpreationName);
        // The stored tip index only ever moves upward. A lower m_TipIndex leaves it unchanged.
        if (m_TipIndex > GameDataManager.GetMissionData("TipIndex", 1))
        {
            GameDataManager.SaveMissionData("TipIndex", m_TipIndex.ToString());
        }
        //删除
        var tempWindow = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        for (var i = 0; i < m_DeleteItemNames.Length; ++i)
        {
            tempWindow.DeleteItem(m_DeleteItemNames[i]);
        }

        // Turning off every trigger's raycast ends any further dragging before the pieces are
        // hidden.
        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            m_Triggers[i].raycastTarget = false;
        }
        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            m_Triggers[i].InVisiable();
        }
        for (int i = 0; i < RotateAnim.Length; ++i)
        {
            RotateAnim[i].DOPlayForward();
           
        }

        //消失的Image
        for (var i = 0; i < m_HideImages.Length; ++i)
        {
            m_HideImages[i].Hide();
        }

        //显示的Image
        for (var i = 0; i < m_ShowImages.Length; ++i)
        {
            m_ShowImages[i].Show();
        }

        //可见的Image
        for (var i = 0; i < m_VisiableImages.Length; ++i)
        {
            m_VisiableImages[i].Visiable();
        }
        //不可见的Image
        for (var i = 0; i < m_InVisiableImages.Length; ++i)
        {
            m_InVisiableImages[i].InVisiable();
        }
        //射线为True的Image
        for (var i = 0; i < m_RayCastTrueImages.Length; ++i)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        //射线为False的Image
        for (var i = 0; i < m_RayCastFalseImages.Length; ++i)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }

        //加入已打开背包
        m_LockOpend = true;
        //关闭界面
        if (m_CompleteClose)
        {
            // The popup is closed through a delayed callback, and only when m_CompleteClose is
            // set. The skip and reset buttons are hidden straight away in either case.
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                MissionManager.Instance.ClosePop();
            });
        }
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideResetBtn();
    }
}
