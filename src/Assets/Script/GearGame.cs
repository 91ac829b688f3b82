/*
 * Drives a grid-maze lock in which direction buttons move mGameobject between nodes listed in
 * MoveCoordinate, tweening it with DOTween and keeping the current node index in x. Each
 * Coordinate gives, per direction, a target RectTransform and the index of the node reached there.
 * A few nodes block one direction until a gear component reports isColl. Going down from node 1
 * with its gear set opens the lock. LockReset returns to node 0, and LockOpen parks the object at
 * node 1's down target.
 */
using UnityEngine;
using DG.Tweening;

public class GearGame : LockBase
{
    //移动物体
    public Transform mGameobject;
    //移动坐标
    public Coordinate[] MoveCoordinate;
    //横向碰撞力 2个
    public GearCollision[] gearIsRotate;
    //纵向碰撞力 2个
    public GearCollision1[] gear1IsRotate;
    //物体目前位置
    private int x;
    /// <summary>
    /// A saved "GearGame" flag means the lock was solved before, so the object is placed at its
    /// final spot at once; x is left untouched.
    /// </summary>
    void Start()
    {
        //第二次进入游戏界面时之间复位
        if (GameDataManager.GetOpreationData("GearGame"))
        {
            mGameobject.transform.position = MoveCoordinate[1].DownRectTransform.position;

        }
    }
    //6个触发点方向
    public override void LockReset()
    {
        //重置位置
        mGameobject.transform.localPosition = MoveCoordinate[1].LeftRectTransform.anchoredPosition;
        //检测位置重置
        x = 0;
    }
    /// <summary>
    /// Calls the base open first, then snaps the object to node 1's down target, the same spot the
    /// final tween in Down heads to.
    /// </summary>
    public override void LockOpen()
    {
        base.LockOpen();
        mGameobject.transform.position = MoveCoordinate[1].DownRectTransform.position;
    }
    /// <summary>
    /// Moves one step right from node x. A missing right target means no move. A negative Right
    /// moves the object but keeps x. For example, Right = 3 at x = 0 tweens to node 0's right
    /// target and sets x to 3. Node 1 only goes right once gearIsRotate[0].isColl is set. x changes
    /// at once, not when the 0.3 s tween ends, so a quick second press plans from the new node.
    /// </summary>
    public void Right()
    {
        //不为
        if (x!=1)
        {
            if (MoveCoordinate[x].RightRectTransform!=null)
            {
                //靠近右的时候停止
                 mGameobject.transform.DOMove(MoveCoordinate[x].RightRectTransform.position, 0.3f,false);
                //x坐标不等于-1
                if (MoveCoordinate[x].Right>=0)
                    x = MoveCoordinate[x].Right;            
            }
        }
            
        else if(x==1&&gearIsRotate[0].isColl)
        {
            //右方向停止
            if (MoveCoordinate[x].RightRectTransform != null)
            {
                //靠近右的时候停止
                mGameobject.transform.DOMove(MoveCoordinate[x].RightRectTransform.position, 0.3f,false);
                //x坐标不等于-1
                if (MoveCoordinate[x].Right >= 0)
                    x = MoveCoordinate[x].Right;
            }
        }
        

    }
    /// <summary>
    /// Same stepping rule as Right, leftward; node 12 stays put until gearIsRotate[1].isColl is
    /// set.
    /// </summary>
    public void Left()
    {
        //不为
        if (x != 12)
        {
            //左方向停止
            if (MoveCoordinate[x].LeftRectTransform!=null)
            {
                //靠近左的时候停止
                mGameobject.transform.DOMove(MoveCoordinate[x].LeftRectTransform.position, 0.3f,false);
                //x坐标不等于-1
                if (MoveCoordinate[x].Left >= 0)
                    x = MoveCoordinate[x].Left;
            }
           
        }
        
        else if (x == 12 && gearIsRotate[1].isColl)
        {
            //左方向停止
            if (MoveCoordinate[x].LeftRectTransform != null)
            {
                //靠近左的时候停止
                mGameobject.transform.DOMove(MoveCoordinate[x].LeftRectTransform.position, 0.3f,false);
                //x坐标不等于-1
                if (MoveCoordinate[x].Left >= 0)
                    x = MoveCoordinate[x].Left;
            }
        }
    }
    /// <summary>
    /// Same stepping rule upward; node 15 needs gear1IsRotate[0].isColl.
    /// </summary>
    public void Up()
    {
        //不为 15
        if (x != 15)
        {
            //上方向停止
            if (MoveCoordinate[x].UpRectTransform!=null)
            {
                //靠近上的时候停止
                mGameobject.transform.DOMove(MoveCoordinate[x].UpRectTransform.position, 0.3f,false);
                //x坐标不等于-1
                if (MoveCoordinate[x].Up >= 0)
                    x = MoveCoordinate[x].Up;
            }
            
        }
       
        else if (x == 15 && gear1IsRotate[0].isColl)
        {
            //上方向停止
            if (MoveCoordinate[x].UpRectTransform != null)
            {
                //靠近上的时候停止
                mGameobject.transform.DOMove(MoveCoordinate[x].UpRectTransform.position, 0.3f,false);
                //x坐标不等于-1
                if (MoveCoordinate[x].Up >= 0)
                    x = MoveCoordinate[x].Up;
            }
        }

         
    }
    /// <summary>
    /// Same stepping rule downward, with two gated nodes: node 1 needs gear1IsRotate[1].isColl and
    /// node 14 needs gear1IsRotate[0].isColl.
    /// </summary>
    public void Down()
    {
        //不为
        if (x != 1&&x!=14)
        {
            //下方向停止
            if (MoveCoordinate[x].DownRectTransform!=null)
            {
                //靠近下的时候停止
                mGameobject.transform.DOMove(MoveCoordinate[x].DownRectTransform.position, 0.3f,false);
                //x坐标不等于-1
                if (MoveCoordinate[x].Down >= 0)
                    x = MoveCoordinate[x].Down;
            }
            
        }

        else if (x == 1 && gear1IsRotate[1].isColl)
        {
            //下方向停止
            if (MoveCoordinate[x].DownRectTransform!=null)
            {
                //靠近下的时候停止
                mGameobject.transform.DOMove(MoveCoordinate[x].DownRectTransform.position, 0.3f,false);
                // The 0.3 s delay equals the tween length, so LockOpen runs as the object arrives;
                // Invoke finds the method by its name string, so renaming LockOpen breaks this.
                Invoke("LockOpen", 0.3f);
                //x坐标不等于-1
                if (MoveCoordinate[x].Down >= 0)
                    x = MoveCoordinate[x].Down;
            }
        }

        else if (x == 14 &&gear1IsRotate[0].isColl)
        {
            //下方向停止
            if (MoveCoordinate[x].DownRectTransform != null)
            {
                //靠近下的时候停止
                mGameobject.transform.DOMove(MoveCoordinate[x].DownRectTransform.position, 0.3f,false);
                //x坐标不等于-1
                if (MoveCoordinate[x].Down >= 0)
                    x = MoveCoordinate[x].Down;
            }
        }
    }
    /// <summary>
    /// Shows the bottom banner ad while the lock window is open; Close hides it again.
    /// </summary>
    public override void Open()
    {
        base.Open();
        AdManager.Instance.ShowBottmBanner();
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HidenBottomBanner();
    }
}
