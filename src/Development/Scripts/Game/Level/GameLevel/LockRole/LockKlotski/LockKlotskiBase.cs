/*
 * Runs a sliding-block lock on an m_SizeX by m_SizeY occupancy grid, where a value of 1 marks a
 * taken cell. Each block's LockKlotskiDragItem forwards its drag events here. DragBegin scans the
 * grid for free cells along the block's single axis and turns them into pixel limits. DragMove
 * clamps the drag to those limits. DragEnd rounds the offset to whole cells, moves the block's
 * occupancy, and calls ChargeOpen. The lock opens once m_TargetItem's anchor cell equals
 * (m_TargetX, m_TargetY). Grid x grows to the right, and grid y grows downward while anchored y
 * grows upward.
 */
using UnityEngine;


public class LockKlotskiBase : LockBase
{
    public Transform TrueTrans;
    /// <summary>
    /// 宽向棋盘个数
    /// </summary>
    public int m_SizeX;
    /// <summary>
    /// 长向棋盘个数
    /// </summary>
    public int m_SizeY;
    /// <summary>
    /// 单个格子比例
    /// </summary>
    public float m_GridSize;
    /// <summary>
    /// 拖动的目标物体
    /// </summary>
    public LockKlotskiDragItem m_TargetItem;
    /// <summary>
    /// 目标物体到达的的X坐标
    /// </summary>
    public int m_TargetX;
    /// <summary>
    /// 目标物体到达的的Y坐标
    /// </summary>
    public int m_TargetY;
    /// <summary>
    /// 棋盘中的所有物体
    /// </summary>
    private LockKlotskiDragItem[] m_AllItems;
    /// <summary>
    /// 检测棋盘
    /// </summary>
    private int[,] m_CheckBoard;
    /// <summary>
    /// 是否完成
    /// </summary>
    private bool isComplete;
    /// <summary>
    /// 当前拖动物体的Transform
    /// </summary>
    private RectTransform m_trans;
    /// <summary>
    /// 移动点
    /// </summary>
    private Vector2 m_regionPos;
    /// <summary>
    /// X轴可以到达的最小值
    /// </summary>
    private float minX;
    /// <summary>
    /// X轴可以到达的最大值
    /// </summary>
    private float maxX;
    /// <summary>
    /// Y轴可以到达的最小值
    /// </summary>
    private float minY;
    /// <summary>
    /// Y轴可以到达的最大值
    /// </summary>
    private float maxY;
    /// <summary>
    /// BeginPos, BeginX and BeginY store each trigger's starting anchored position and grid cell
    /// for LockReset. They hold eleven entries, indexed like m_Triggers.
    /// </summary>
    private Vector2[] BeginPos = new Vector2[11];
    int[] BeginX = new int[11];
    int[] BeginY = new int[11];

    public override void Init( params string[] itemName )
    {
        if (itemName.Length > 0)
            m_BagItemName = itemName[0];
        // The board is rebuilt from the items' inspector values. Each item marks its anchor cell,
        // then m_SizeX − 1 cells to the right along its anchor row and m_SizeY − 1 cells along its
        // anchor column. For a block sized in both axes, only that row and column are marked.
        m_CheckBoard = new int[m_SizeX, m_SizeY];
        m_AllItems = new LockKlotskiDragItem[m_Triggers.Length];
        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            m_AllItems[i] = m_Triggers[i].GetComponent<LockKlotskiDragItem>();
            m_AllItems[i].Init( this );
            m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY] = 1;
            BeginX[i] = m_AllItems[i].m_PosX;
            BeginY[i] = m_AllItems[i].m_PosY;
            for (int j = 1; j < m_AllItems[i].m_SizeX; ++j)
            {
                m_CheckBoard[m_AllItems[i].m_PosX + j, m_AllItems[i].m_PosY] = 1;
            }
            for (int j = 1; j < m_AllItems[i].m_SizeY; ++j)
            {
                m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY + j] = 1;
            }
        }
        // The base Init is called with no arguments, after the bag item name has already been
        // taken from itemName.
        base.Init( );
    }
    private void Start()
    {
        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            BeginPos[i] = m_Triggers[i].rectTransform.anchoredPosition;
        }
        // A saved "LockGame1" operation only moves the target block onto TrueTrans. Its grid cell
        // and the board are left unchanged.
        if (GameDataManager.GetOpreationData("LockGame1"))
        {
            m_TargetItem.transform.position = TrueTrans.position;

        }
    }
    public override void LockReset()
    {
        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            m_Triggers[i].rectTransform.anchoredPosition = BeginPos[i];
        }

        // The board is cleared completely before the starting cells are restored and re-marked, so
        // no occupancy from earlier moves survives.
        for (int i = 0; i < m_SizeX; ++i)
        {
            for (int j= 0;j < m_SizeY; ++j)
            {
                m_CheckBoard[i, j] = 0;
            }
        }
        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            m_AllItems[i].m_PosX = BeginX[i];
            m_AllItems[i].m_PosY = BeginY[i];
       
        }
        // This re-marks the board the same way Init does, now using the restored starting cells.
        for (int i = 0; i < m_Triggers.Length; ++i)
        {
            m_AllItems[i] = m_Triggers[i].GetComponent<LockKlotskiDragItem>();
            m_AllItems[i].Init(this);
            m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY] = 1;
            for (int j = 1; j < m_AllItems[i].m_SizeX; ++j)
            {
                m_CheckBoard[m_AllItems[i].m_PosX + j, m_AllItems[i].m_PosY] = 1;
            }
            for (int j = 1; j < m_AllItems[i].m_SizeY; ++j)
            {
                m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY + j] = 1;
            }
        }
      
    }
    /// <summary>
    /// 检查完成条件
    /// </summary>
    public void ChargeOpen()
    {
        //目标物块到达目标位置
        if (m_TargetItem.m_PosX != m_TargetX || m_TargetItem.m_PosY != m_TargetY)
            return;
        // Reaching the target cell snaps the block onto TrueTrans and opens the lock. This check
        // runs after every committed move of any block.
        m_TargetItem.transform.position = TrueTrans.position;
        isComplete = true;
        LockOpen();
    }
    public override void LockOpen()
    {
        base.LockOpen();
        m_TargetItem.transform.position = TrueTrans.position;
    }
    /// <summary>
    /// 开始拖动想走格子
    /// </summary>
    /// <param name="Item"></param>
    public void DragBegin( LockKlotskiDragItem Item )
    {
        //当前拖动的物体
        m_trans = Item.GetComponent<RectTransform>();
        //当前点作为指定移动中间点
        m_regionPos = m_trans.anchoredPosition;


        //计算移动范围
        //水平物块
        if (Item.m_MoveType == 0)
        {
            //最小
            int minPos = Item.m_PosX;
            //向左
            for (int i = Item.m_PosX - 1; i >= 0; --i)
            {
                if (m_CheckBoard[i, Item.m_PosY] == 1)
                {
                    break;
                }
                // The scan stops at the first taken cell or at the board edge. It starts just
                // outside the block, so the block's own cells never stop it.
                --minPos;
            }
            //最大
            int maxPos = Item.m_PosX;
            //向右
            for (int i = Item.m_PosX + Item.m_SizeX; i < m_CheckBoard.GetLength(0); ++i)
            {
                if (m_CheckBoard[i, Item.m_PosY] == 1)
                {
                    break;
                }
                ++maxPos;
            }
            // Free cells become pixel limits. Example: PosX = 2, SizeX = 2, cells 0 and 1 free,
            // cell 4 taken, m_GridSize = 100 and x = 0. Then minPos = 0 and maxPos = 2, giving
            // minX = −200 and maxX = 0.
            maxX = m_trans.anchoredPosition.x + ((maxPos - Item.m_PosX) * m_GridSize);
            //拖拽位置
            minX = m_trans.anchoredPosition.x - ((Item.m_PosX - minPos) * m_GridSize);
        }
        //垂直物块
        else if (Item.m_MoveType == 1)
        {
            //最小
            int minPos = Item.m_PosY;
            //向上
            for (int i = Item.m_PosY - 1; i >= 0; --i)
            {
                if (m_CheckBoard[Item.m_PosX, i] == 1)
                {
                    break;
                }
                --minPos;
            }
            //最大
            int maxPos = Item.m_PosY;
            //向下
            for (int i = Item.m_PosY + Item.m_SizeY; i < m_CheckBoard.GetLength(1); ++i)
            {
                if (m_CheckBoard[Item.m_PosX, i] == 1)
                {
                    break;
                }
                ++maxPos;
            }

            // A higher grid y is lower on screen, so free cells below (maxPos) lower minY, and
            // free cells above (minPos) raise maxY.
            minY = m_trans.anchoredPosition.y - ((maxPos - Item.m_PosY) * m_GridSize);
            maxY = m_trans.anchoredPosition.y + ((Item.m_PosY - minPos) * m_GridSize);
        }
        else
        {
        }

    }

    /// <summary>
    /// 开始移动物块
    /// </summary>
    /// <param name="Item"></param>
    /// <param name="Delta"></param>
    public void DragMove( LockKlotskiDragItem Item, Vector2 Delta )
    {
        if (Item.m_MoveType == 0)
        {
            // Only the axis given by m_MoveType moves. Blocks with any other m_MoveType value stay
            // still.
            m_trans.anchoredPosition = new Vector2( Mathf.Clamp( m_trans.anchoredPosition.x + Delta.x, minX, maxX ), m_trans.anchoredPosition.y );
        }
        else if (Item.m_MoveType == 1)
        {
            m_trans.anchoredPosition = new Vector2( m_trans.anchoredPosition.x, Mathf.Clamp( m_trans.anchoredPosition.y + Delta.y, minY, maxY ) );
        }
        else
        {
        }
    }

    /// <summary>
    /// 结束物块
    /// </summary>
    /// <param name="Item"></param>
    public void DragEnd( LockKlotskiDragItem Item )
    {
        if (Item.m_MoveType == 0)
        {
            //移动偏移量
            float Pos = m_trans.anchoredPosition.x - m_regionPos.x;
            // An offset under 10 units is treated as no move. The block snaps back, the board is
            // unchanged, and ChargeOpen is skipped.
            if (Mathf.Abs( Pos ) < 10f)
            {
                m_trans.anchoredPosition = m_regionPos;
                return;
            }
            //移动方向
            int Dir;
            if (Pos > 0)
            {
                // The offset is rounded away from zero. With m_GridSize = 100, +30 becomes 1 cell
                // and −130 becomes −2. The limits set in DragBegin are whole cells, so rounding up
                // never passes a taken cell.
                Dir = (Mathf.CeilToInt( Pos / m_GridSize ));
            }
            else
            {
                Dir = (Mathf.FloorToInt( Pos / m_GridSize ));
            }

            //整形、物块复位
            m_regionPos.x = m_regionPos.x + (Dir * m_GridSize);
            m_trans.anchoredPosition = m_regionPos;
            //原占位清空
            for (int i = 0; i < Item.m_SizeX; ++i)
            {
                // Only the cells along the block's moving row are cleared and re-marked.
                m_CheckBoard[(Item.m_PosX + i), Item.m_PosY] = 0;
            }

            //修改物块X轴所占位置
            Item.m_PosX += Dir;
            //当前占位标识
            for (int i = 0; i < Item.m_SizeX; ++i)
            {
                m_CheckBoard[(Item.m_PosX + i), Item.m_PosY] = 1;
            }
        }
        //垂直物块
        else if (Item.m_MoveType == 1)
        {
            //移动偏移量
            float Pos = m_trans.anchoredPosition.y - m_regionPos.y;
            if (Mathf.Abs( Pos ) < 10f)
            {
                m_trans.anchoredPosition = m_regionPos;
                return;
            }
            //移动方向
            int Dir;
            if (Pos > 0)
            {
                // An upward drag gives a positive Dir, which lowers the grid y below.
                Dir = (Mathf.CeilToInt( Pos / m_GridSize ));
            }
            else
            {
                Dir = (Mathf.FloorToInt( Pos / m_GridSize ));
            }

            //整形、物块复位
            m_regionPos.y = m_regionPos.y + (Dir * m_GridSize);
            m_trans.anchoredPosition = m_regionPos;
            //原占位清空
            for (int i = 0; i < Item.m_SizeY; ++i)
            {
                m_CheckBoard[Item.m_PosX, Item.m_PosY + i] = 0;
            }

            //修改物块Y轴所占位置
            Item.m_PosY -= Dir;
            //当前占位标识
            for (int i = 0; i < Item.m_SizeY; ++i)
            {
                m_CheckBoard[Item.m_PosX, Item.m_PosY + i] = 1;
            }
        }
        else
        {
        }
        // Every committed move, horizontal or vertical, checks whether the target block has
        // reached its goal.
        ChargeOpen();
    }
}
