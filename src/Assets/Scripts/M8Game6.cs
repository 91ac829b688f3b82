/*
 * Runs a grid puzzle in which a beam enters a 7x7 board at column 6, row 0, travels downward, is
 * turned by the Game6Item pieces it meets, and is drawn cell by cell as instantiated laser images.
 * Init records each trigger's piece, its grid cell and the cells it covers. DragBegin, DragMove
 * and DragEnd let pieces with m_MoveType 1 slide vertically through free cells, snap them to the
 * grid and retrace the beam. TraceLaser follows the beam recursively and shares the space offset,
 * the RayPos visited map and the ReceiveItemX/Y cursor with SwitchDirection. When a right-up beam
 * reaches a Receive piece while cells (0,5) and (1,4) are lit, LockOpen resets the board and shows
 * the solved layout; Start shows the same layout when the saved flag is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// m_Triggers holds one image per piece, and every per-piece array below is indexed in the same
/// order as m_Triggers.
/// </summary>
public class M8Game6 : LockBase
{ 
    /// <summary>
    /// Column and row counts of m_CheckBoard. The Down trace also stops at m_SizeY while it indexes
    /// the 7x7 arrays, so m_SizeY must not exceed 7.
    /// </summary>
    public int m_SizeX;

    public int m_SizeY;

    /// <summary>
    /// Anchored-position distance of one grid cell, used to limit and snap drags. Beam segments are
    /// spaced by a fixed 60 units instead.
    /// </summary>
    public float m_GridSize;

    /// <summary>
    /// Laser segment instances of the current trace. cloneCount is the next free slot, so one trace
    /// can place at most 50 segments. Every slot is destroyed on reset, on open and on each drag
    /// move.
    /// </summary>
    GameObject[] clone = new GameObject[50];

    /// <summary>
    /// Game6Item component of each trigger, at the same index as in m_Triggers, BeginX/BeginY and
    /// BeginPos.
    /// </summary>
    private Game6Item[] m_AllItems;

    /// <summary>
    /// Occupancy map: 1 marks a cell covered by a piece and 0 a free cell. Only the drag code reads
    /// it, to find how far a piece may slide.
    /// </summary>
    private int[,] m_CheckBoard;

    /// <summary>
    /// Piece lookup keyed by each piece's origin cell (m_PosX, m_PosY). Only the origin cell is
    /// filled, so TraceLaser passes through a larger piece's other cells as if they were empty.
    /// </summary>
    private Game6Item[,] m_Items;

    /// <summary>
    /// Prefab cloned for each vertical beam segment. Up segments use the same image rotated 180
    /// degrees.
    /// </summary>
    public GameObject VerticalLaser;

    /// <summary>
    /// Prefab for horizontal segments. Right segments are rotated 180 degrees and Left ones are
    /// not.
    /// </summary>
    public GameObject CrosswiseLaser;

    /// <summary>
    /// Prefab for diagonal segments. The rotation is -180 degrees for RightUp, 90 for RightDown,
    /// -90 for LeftUp and none for LeftDown.
    /// </summary>
    public GameObject SlantLaser;

    /// <summary>
    /// Scratch references to the segment being created, shared by TraceLaser and SwitchDirection.
    /// </summary>
    private GameObject cloneObj;

    Image cloneimage;

    /// <summary>
    /// Container that every segment is re-parented under.
    /// </summary>
    public Transform parent;

    /// <summary>
    /// Start point of the beam, and the scale that is copied onto every segment.
    /// </summary>
    public RectTransform LaserBeginPos;

    /// <summary>
    /// Cells the beam has lit or entered during the current trace. Most branches stop when they
    /// meet a lit cell, which ends loops between pieces. DragBegin, LockReset and LockOpen clear it
    /// before the next trace.
    /// </summary>
    bool[,] RayPos = new bool[7, 7];

    /// <summary>
    /// Local-position offset from the current origin to the next segment, moved 60 units for each
    /// drawn cell. For example, a Down trace places segments at y+0, y-60 and y-120 below its
    /// origin. The branches reset it to 0 when the beam meets a piece.
    /// </summary>
    float space;

    int cloneCount;

    /// <summary>
    /// Anchored position of each trigger, captured in Start and restored by LockReset. The array
    /// holds at most 20 triggers.
    /// </summary>
    Vector2[] BeginPos = new Vector2[20];

    /// <summary>
    /// Starting grid cell of each piece, taken in Init. LockReset and LockOpen copy it back because
    /// DragEnd changes m_PosY.
    /// </summary>
    int[] BeginX = new int[20];
    int[] BeginY = new int[20];

    /// <summary>
    /// Target positions and images for the solved layout. Start and LockOpen move triggers 0, 7,
    /// 10, 16 and 17 to IfSkipPos[0..4], so at least 18 triggers and 5 positions are needed.
    /// </summary>
    public RectTransform[] IfSkipPos;
    public Image[] SkipImage;

    public Sprite red;

    /// <summary>
    /// Captures the starting trigger positions and draws the first beam. When the saved "LockGame6"
    /// flag is true, it also moves five pieces to their solved positions and shows SkipImage.
    /// TraceLaser reads m_Items, so Init must have run before this.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            BeginPos[i] = m_Triggers[i].rectTransform.anchoredPosition;
        }

        // The beam enters at column 6, row 0, heading down from LaserBeginPos.
        TraceLaser(LaserType.Down, LaserBeginPos, 6, 0);
        // Only the trigger images move here. The pieces' grid coordinates and the beam already
        // drawn keep the starting layout.
        if (GameDataManager.GetOpreationData("LockGame6")==true)
        {
            m_Triggers[0].rectTransform.anchoredPosition = IfSkipPos[0].anchoredPosition;
            m_Triggers[7].rectTransform.anchoredPosition = IfSkipPos[1].anchoredPosition;
            m_Triggers[10].rectTransform.anchoredPosition = IfSkipPos[2].anchoredPosition;
            m_Triggers[16].rectTransform.anchoredPosition = IfSkipPos[3].anchoredPosition;
            m_Triggers[17].rectTransform.anchoredPosition = IfSkipPos[4].anchoredPosition;
            for (int i = 0; i < SkipImage.Length; i++)
            {
                SkipImage[i].Visiable();
            }
        }
    }

    //初始化
    public override void Init(params string[] itemName)
    {
        // Builds the piece lookup and occupancy map from each trigger's Game6Item and records each
        // starting cell, then hands over to LockBase.Init. Only the first entry of itemName is
        // kept.
        m_Items = new Game6Item[7, 7];
        // With no names passed, m_BagItemName keeps its previous value.
        if (itemName.Length>0)
        {
            m_BagItemName = itemName[0];
        }
        m_CheckBoard = new int[m_SizeX, m_SizeY];

        m_AllItems = new Game6Item[m_Triggers.Length];

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_AllItems[i] = m_Triggers[i].GetComponent<Game6Item>();
            // The item is initialised before its m_PosX and m_PosY are read.
            m_AllItems[i].Init(this);

            Game6Item item = m_AllItems[i];

            // Two pieces on the same origin cell overwrite each other here, and the later trigger
            // wins.
            m_Items[item.m_PosX, item.m_PosY] = item;

            m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY] = 1;

            BeginX[i] = m_AllItems[i].m_PosX;
            BeginY[i] = m_AllItems[i].m_PosY;

            // Marks the origin cell, then m_SizeX-1 cells to the right along the row and m_SizeY-1
            // cells down the column. For a piece at (2,3) sized 1x2, that is (2,3) and (2,4). Only
            // these two lines are marked, not a full rectangle.
            for (int j = 1; j < m_AllItems[i].m_SizeX; j++)
                m_CheckBoard[m_AllItems[i].m_PosX + j, m_AllItems[i].m_PosY] = 1;

            for (int j = 1; j < m_AllItems[i].m_SizeY; j++)
                m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY + j] = 1;
        }
     
        base.Init();

    }

    /// <summary>
    /// Returns the puzzle to its starting layout. It restores trigger positions and piece cells,
    /// removes all segments, clears RayPos and the board, rebuilds m_Items and the board, and
    /// redraws the beam.
    /// </summary>
    public override void LockReset()
    {
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_Triggers[i].rectTransform.anchoredPosition = BeginPos[i];
        }

        // The board is cleared first because the rebuild below only sets cells to 1.
        for (int i = 0; i < m_SizeX; i++)
            for (int j = 0; j < m_SizeY; j++)
                m_CheckBoard[i, j] = 0;
        // Destroying every slot removes the segments of the previous trace, and cloneCount then
        // restarts at 0.
        for (int i = 0; i < clone.Length; i++)
        {
            Destroy(clone[i]);
        }
        cloneCount = 0;
        for (int i = 0; i < 7; i++)
            for (int j = 0; j < 7; j++)
                RayPos[i, j] = false;

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_AllItems[i].m_PosX = BeginX[i];
            m_AllItems[i].m_PosY = BeginY[i];
        }

        // A fresh lookup drops the entries that DragEnd moved.
        m_Items = new Game6Item[7, 7];

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_AllItems[i] = m_Triggers[i].GetComponent<Game6Item>();
            m_AllItems[i].Init(this);

            Game6Item item = m_AllItems[i];

            m_Items[item.m_PosX, item.m_PosY] = item;

            m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY] = 1;

            for (int j = 1; j < m_AllItems[i].m_SizeX; j++)
                m_CheckBoard[m_AllItems[i].m_PosX + j, m_AllItems[i].m_PosY] = 1;

            for (int j = 1; j < m_AllItems[i].m_SizeY; j++)
                m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY + j] = 1;
        }
   
        TraceLaser(LaserType.Down, LaserBeginPos, 6, 0);
    }

    /// <summary>
    /// Runs LockBase's open handling and resets the grid state and beam as LockReset does, except
    /// that trigger images are not returned to BeginPos. It then shows SkipImage and moves five
    /// triggers to the solved positions. It can be reached from inside TraceLaser, so the redraw
    /// here runs nested inside the trace that found the receiver.
    /// </summary>
    public override void LockOpen()
    {
        base.LockOpen();

        for (int i = 0; i < m_SizeX; i++)
            for (int j = 0; j < m_SizeY; j++)
                m_CheckBoard[i, j] = 0;
        for (int i = 0; i < clone.Length; i++)
        {
            Destroy(clone[i]);
        }
        cloneCount = 0;
        for (int i = 0; i < 7; i++)
            for (int j = 0; j < 7; j++)
                RayPos[i, j] = false;

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_AllItems[i].m_PosX = BeginX[i];
            m_AllItems[i].m_PosY = BeginY[i];
        }

        m_Items = new Game6Item[7, 7];

        for (int i = 0; i < m_Triggers.Length; i++)
        {
            m_AllItems[i] = m_Triggers[i].GetComponent<Game6Item>();
            m_AllItems[i].Init(this);

            Game6Item item = m_AllItems[i];

            m_Items[item.m_PosX, item.m_PosY] = item;

            m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY] = 1;

            for (int j = 1; j < m_AllItems[i].m_SizeX; j++)
                m_CheckBoard[m_AllItems[i].m_PosX + j, m_AllItems[i].m_PosY] = 1;

            for (int j = 1; j < m_AllItems[i].m_SizeY; j++)
                m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY + j] = 1;
        }
    
        // After this nested trace returns, the outer trace continues with the receiver's
        // direction. TraceLaser has no Receive branch, so that call draws nothing.
        TraceLaser(LaserType.Down, LaserBeginPos, 6, 0);

        for (int i = 0; i < SkipImage.Length; i++)
        {
            SkipImage[i].Visiable();
        }
      
        m_Triggers[0].rectTransform.anchoredPosition = IfSkipPos[0].anchoredPosition;
        m_Triggers[7].rectTransform.anchoredPosition = IfSkipPos[1].anchoredPosition;
        m_Triggers[10].rectTransform.anchoredPosition = IfSkipPos[2].anchoredPosition;
        m_Triggers[16].rectTransform.anchoredPosition = IfSkipPos[3].anchoredPosition;
        m_Triggers[17].rectTransform.anchoredPosition = IfSkipPos[4].anchoredPosition;
    }
    /// <summary>
    /// Transform of the piece being dragged and its anchored position at drag start. DragEnd snaps
    /// the piece from m_regionPos.
    /// </summary>
    private RectTransform m_trans;
    private Vector2 m_regionPos;

    /// <summary>
    /// Anchored-y limits for the current drag, set by DragBegin.
    /// </summary>
    private float minY;
    private float maxY;

    /// <summary>
    /// Cell under which the dragged piece is stored in m_Items when the drag starts.
    /// </summary>
    int CurrentX;
    int CurrentY;

    /// <summary>
    /// Grid cell where the beam continues, shared by TraceLaser and SwitchDirection. It is set to
    /// the hit cell, stepped one cell by SwitchDirection, then passed into the recursive call.
    /// </summary>
    int ReceiveItemX;
    int ReceiveItemY;

    /// <summary>
    /// Prepares a drag. It finds the piece's key cell and clears RayPos so the next trace can light
    /// cells again. It stores the transform and start position and, for vertical movers, works out
    /// how far the piece can slide.
    /// </summary>
    public void DragBegin(Game6Item Item)
    {
        // Scans all 49 cells. If the piece is not in m_Items, CurrentX and CurrentY keep their
        // values from the previous drag.
        for (int i = 0; i < 7; i++)
            for (int j = 0; j < 7; j++)
               if(m_Items[i,j]==Item)
                {
                    CurrentX = i;
                    CurrentY = j;
                }

        for (int i = 0; i < 7; i++)
            for (int j = 0; j < 7; j++)
                RayPos[i, j] = false;

        m_trans = Item.GetComponent<RectTransform>();
        m_regionPos = m_trans.anchoredPosition;

        if (Item.m_MoveType == 1)
        {

            int minypos, maxypos;
            minypos = maxypos = Item.m_PosY;

            // Counts free cells above the piece (lower row indices) until it reaches an occupied
            // cell or row 0.
            for (int i = Item.m_PosY - 1; i >= 0; i--)
            {
                if (m_CheckBoard[Item.m_PosX, i] == 1)
                {
                    break;
                }
                else
                {
                    minypos--;
                }
            }
            // Counts free cells below the piece, starting just past its last row (m_PosY +
            // m_SizeY).
            for (int i = Item.m_PosY + Item.m_SizeY; i < m_CheckBoard.GetLength(1); i++)
            {
                if (m_CheckBoard[Item.m_PosX, i] == 1)
                {
                    break;
                }
                else
                {
                    maxypos++;
                }
            }

            // A higher row index is lower on screen. Example: m_PosY 2, m_SizeY 2, rows 0 and 1
            // free, row 4 free and row 5 taken gives minypos 0 and maxypos 3. The piece may then
            // go one cell down (minY = y - m_GridSize) and two cells up (maxY = y + 2·m_GridSize).
            minY = m_trans.anchoredPosition.y - (maxypos - Item.m_PosY) * m_GridSize;
            maxY = m_trans.anchoredPosition.y + (Item.m_PosY - minypos) * m_GridSize;
        }

    }


    /// <summary>
    /// Removes every beam segment while a piece moves. For vertical movers it adds Delta.y to the
    /// anchored y, clamped to [minY, maxY], and keeps x fixed; other move types stay where they
    /// are.
    /// </summary>
    public void DragMove(Game6Item Item, Vector2 Delta)
    {
        for (int i = 0; i < clone.Length; i++)
        {
            Destroy(clone[i]);
        }
        cloneCount = 0;
        if (Item.m_MoveType == 1)
        {
            m_trans.anchoredPosition = new Vector2(m_trans.anchoredPosition.x, Mathf.Clamp(m_trans.anchoredPosition.y + Delta.y, minY, maxY));
        }
    }

    /// <summary>
    /// Snaps a vertical mover to whole cells, moves its entries in the board and in m_Items, then
    /// redraws the beam. The redraw runs for every move type.
    /// </summary>
    public void DragEnd(Game6Item Item)
    {
        if (Item.m_MoveType == 1)
        {

            float deltaY = m_trans.anchoredPosition.y - m_regionPos.y;
            // Moves under 10 units count as no move.
            if (Mathf.Abs(deltaY) < 10f)
            {
                deltaY = 0f;
            }

            // Rounds away from zero, so any move past the dead zone snaps a whole cell in that
            // direction. With m_GridSize 100, deltaY 30 gives ceil(0.3) = 1 cell up, and deltaY
            // -130 gives floor(-1.3) = -2, two cells down. Because DragMove clamps to the
            // DragBegin limits, the result stays within free cells.
            int offset_n;
            if (deltaY > 0)
            {
                offset_n = Mathf.CeilToInt(deltaY / m_GridSize);
            }
            else
            {
                offset_n = Mathf.FloorToInt(deltaY / m_GridSize);
            }
            m_regionPos.y += offset_n * m_GridSize;
            m_trans.anchoredPosition = m_regionPos;

            // The old column cells are freed before m_PosY changes.
            for (int i = 0; i < Item.m_SizeY; i++)
                m_CheckBoard[Item.m_PosX, Item.m_PosY + i] = 0;

            m_Items[CurrentX, CurrentY] = null;

            // Moving up on screen (a positive offset) means a lower row index, hence the
            // subtraction.
            Item.m_PosY -= offset_n;

            for (int i = 0; i < Item.m_SizeY; i++)
                m_CheckBoard[Item.m_PosX, Item.m_PosY + i] = 1;

            // Stored under the original column CurrentX and the new row.
            m_Items[CurrentX, Item.m_PosY] = Item;
        }

        TraceLaser(LaserType.Down, LaserBeginPos, 6, 0);
    }

    /// <summary>
    /// Follows the beam from cell (x, y) in direction type. It draws one segment per free cell at
    /// currentposition plus the running space offset and marks RayPos. On reaching a piece it
    /// records the cell in ReceiveItemX/Y, lets SwitchDirection draw the first outgoing segment and
    /// step the cursor, and recurses from the piece's rect in the piece's direction. Every branch
    /// then breaks, so one call follows one straight run.
    /// </summary>
    private void TraceLaser(LaserType type, RectTransform currentposition,int x = 0, int y = 0)
    {
        if (type == LaserType.Down)
        {
            for (int yy = y; yy < m_SizeY; yy++)
            {
                // On an empty cell it draws unless the cell is already lit. Meeting a lit cell
                // ends the beam here.
                if (m_Items[x,yy]==null)
                {
                    if (RayPos[x,yy]==false)
                    {
                        cloneObj = Instantiate(VerticalLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x), currentposition.localPosition.y + space);
                        space -= 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        RayPos[x, yy] = true;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    Game6Item node = m_Items[x, yy];

                    // The offset restarts so SwitchDirection draws at the piece itself.
                    space = 0f;

                    ReceiveItemX = x;
                    ReceiveItemY = yy;
                    // A piece already entered on this trace ends the beam, which keeps two facing
                    // pieces from recursing without end.
                    if(RayPos[ReceiveItemX,ReceiveItemY]==false)
                    {
                        RayPos[x, yy] = true;
                        SwitchDirection(node);
                    }
                    else
                    {
                        break;
                    }
                    // Continues from the cell SwitchDirection stepped to. For straight directions,
                    // space has already moved one cell past the piece.
                    TraceLaser(node.GetDirection(), node.rect, ReceiveItemX, ReceiveItemY);

                    space = 0f;
                    break;

                }
            }
        }
        else if (type == LaserType.Up)
        {
            // Mirror of Down: the row index falls, and segments are rotated 180 degrees and placed
            // 60 units higher each step.
            for (int yy = y; yy >= 0; yy--)
            {
                if (m_Items[x, yy] == null)
                {
                    if (RayPos[x, yy] == false)
                    {
                        cloneObj = Instantiate(VerticalLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, -180);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x), currentposition.localPosition.y + space);
                        space += 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        RayPos[x, yy] = true;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    Game6Item node = m_Items[x, yy];

                    space = 0f;
                    ReceiveItemX = x;
                    ReceiveItemY = yy;
                    if (RayPos[ReceiveItemX, ReceiveItemY] == false)
                    {
                        RayPos[x, yy] = true;
                        SwitchDirection(node);
                    }
                    else
                    {
                        break;
                    }
                    TraceLaser(node.GetDirection(), node.rect, ReceiveItemX, ReceiveItemY);

                    space = 0f;
                    break;

                }
            }
        }
        else if (type == LaserType.Right)
        {
            // Runs to column 6. This branch neither reads nor sets RayPos, for free cells or for
            // the piece it hits.
            for (int xx = x; xx < 7; xx++)
            {
                if (m_Items[xx, y] == null)
                {
                    cloneObj = Instantiate(CrosswiseLaser);
                    cloneimage = cloneObj.GetComponent<Image>();
                    cloneimage.rectTransform.SetParent(parent);
                    cloneimage.rectTransform.Rotate(0, 0, -180);
                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                    cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x + space), currentposition.localPosition.y);
                    space += 60f;

                    clone[cloneCount] = cloneObj;
                    cloneCount++;
                }
                else
                {
                    Game6Item node = m_Items[xx, y];

                    space = 0f;
                    ReceiveItemX = xx;
                    ReceiveItemY = y;

                    SwitchDirection(node);

                    TraceLaser(node.GetDirection(), node.rect, ReceiveItemX, ReceiveItemY);

                    space = 0f;
                    break;
                }
            }
        }
        else if (type == LaserType.Left)
        {
            // A lit free cell is skipped rather than ending the beam. Only a piece already entered
            // stops it.
            for (int xx = x; xx >= 0; xx--)
            {
                if (m_Items[xx, y] == null)
                {
                    if (RayPos[xx, y] == false)
                    {
                        cloneObj = Instantiate(CrosswiseLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x + space), currentposition.localPosition.y);
                        space -= 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        RayPos[xx, y] = true;
                    }
                }
                else
                {
                    Game6Item node = m_Items[xx, y];

                    space = 0f;
                    ReceiveItemX = xx;
                    ReceiveItemY = y;
                    if (RayPos[ReceiveItemX, ReceiveItemY] == false)
                    {
                        RayPos[xx, y] = true;
                        SwitchDirection(node);
                    }
                    else
                    {
                        break;
                    }
                    TraceLaser(node.GetDirection(), node.rect, ReceiveItemX, ReceiveItemY);

                    space = 0f;
                    break;

                }
            }
        }
        else if (type == LaserType.RightUp)
        {
            // Diagonal up and right. Each drawn free cell moves the column +1 and the row -1 and
            // shifts the segment 60 units right and 60 up. The beam stops when the row leaves
            // 0..6.
            for (int xx = x; xx < 7; xx++)
            {
                if (m_Items[xx, y] == null)
                {
                    if (RayPos[xx, y] == false)
                    {
                        cloneObj = Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, -180);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x + space), currentposition.localPosition.y + space);
                        space += 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;
                        RayPos[xx, y] = true;
                        y--;

                        if (xx < 0 || y > (6) || y < 0 || xx > 6)
                        {
                            break;
                        }
                        if (y < 0)
                        {
                            y = 0;
                        }
                        if (y >= 6)
                        {
                            y = 6;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    // On a piece, it draws the diagonal segment into it, then handles the piece's
                    // direction inline. This copy of SwitchDirection also handles Receive and does
                    // not cap the column at 6.
                    Game6Item node = m_Items[xx, y];

                    ReceiveItemX = xx;
                    ReceiveItemY = y;
                    if (RayPos[ReceiveItemX, ReceiveItemY] == false)
                    {
                        RayPos[xx, y] = true;
                        cloneObj = Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, -180);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x + space), currentposition.localPosition.y + space);
                        space -= 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        // space ends at 0, so the outgoing segment starts at the piece.
                        space = 0f;

                        switch (node.GetDirection())
                        {
                            case LaserType.Down:
                                cloneObj = Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2((node.rect.localPosition.x), node.rect.localPosition.y + space);

                                clone[cloneCount] = cloneObj;
                                cloneCount++;

                                space -= 60f;

                                ReceiveItemY += 1;

                                break;
                            case LaserType.Up:
                                cloneObj = Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.Rotate(0, 0, -180);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2((node.rect.localPosition.x), node.rect.localPosition.y + space);

                                clone[cloneCount] = cloneObj;
                                cloneCount++;

                                space += 60f;

                                ReceiveItemY -= 1;

                                break;
                            case LaserType.Right:
                                cloneObj = Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.Rotate(0, 0, -180);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2((node.rect.localPosition.x + space), node.rect.localPosition.y);

                                clone[cloneCount] = cloneObj;
                                cloneCount++;

                                space += 60f;

                                ReceiveItemX += 1;

                                break;
                            case LaserType.Left:
                                cloneObj = Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2((node.rect.localPosition.x + space), node.rect.localPosition.y);

                                clone[cloneCount] = cloneObj;
                                cloneCount++;

                                space -= 60f;

                                ReceiveItemX -= 1;

                                break;
                            // Diagonal exits draw nothing here. The cursor moves from the piece's
                            // own m_PosX/m_PosY, and because space is 0, the recursive call draws
                            // the first diagonal segment at the piece.
                            case LaserType.RightUp:
                                ReceiveItemX = node.m_PosX;
                                ReceiveItemX += 1;
                                ReceiveItemY = node.m_PosY;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.RightDown:
                                ReceiveItemX = node.m_PosX;
                                ReceiveItemX += 1;
                                ReceiveItemY = node.m_PosY;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.LeftUp:
                                ReceiveItemX = node.m_PosX;
                                ReceiveItemX -= 1;
                                ReceiveItemY = node.m_PosY;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.LeftDown:
                                ReceiveItemX = node.m_PosX;
                                ReceiveItemX -= 1;
                                ReceiveItemY = node.m_PosY;
                                ReceiveItemY += 1;
                                break;
                            // At the receiver, the lock opens only if cells (0,5) and (1,4) were
                            // lit somewhere in this trace, since RayPos builds up across the whole
                            // recursion.
                            case LaserType.Receive:
                                if (RayPos[0, 5] == true && RayPos[1, 4] == true)
                                {
                                    LockOpen();
                                }
                                break;
                        }

                    }
                    else
                    {
                        break;
                    }

                    TraceLaser(node.GetDirection(), node.rect, ReceiveItemX, ReceiveItemY);

                    space = 0f;
                    break;

                }
            }
        }
        else if (type == LaserType.RightDown)
        {
            // Diagonal down and right: column +1 and row +1 per cell, with the segment placed 60
            // right and 60 down and rotated 90 degrees.
            for (int xx = x; xx < 7; xx++)
            {
                if (m_Items[xx, y] == null)
                {
                    if (RayPos[xx, y] == false)
                    {
                        cloneObj = Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, 90);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x + space), currentposition.localPosition.y - space);
                        space += 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        RayPos[xx, y] = true;
                        y++;
                        if (xx < 0 || y > (6) || y < 0 || xx > 6)
                        {
                            break;
                        }
                        if (y < 0)
                        {
                            y = 0;
                        }
                        if (y >= 6)
                        {
                            y = 6;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    Game6Item node = m_Items[xx, y];

                    ReceiveItemX = xx;
                    ReceiveItemY = y;
                    if (RayPos[ReceiveItemX, ReceiveItemY] == false)
                    {
                        RayPos[xx, y] = true;

                        cloneObj = Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, 90);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x + space), currentposition.localPosition.y - space);
                        space += 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        space = 0f;

                        SwitchDirection(node);


                    }
                    else
                    {
                        break;
                    }
                    TraceLaser(node.GetDirection(), node.rect, ReceiveItemX, ReceiveItemY);

                    space = 0f;
                    break;

                }
            }
        }
        else if (type == LaserType.LeftUp)
        {
            // Diagonal up and left: column -1 and row -1 per cell, with the segment placed 60 left
            // and 60 up and rotated -90 degrees.
            for (int xx = x; xx >= 0; xx--)
            {
                if (m_Items[xx, y] == null)
                {
                    if (RayPos[xx, y] == false)
                    {
                        cloneObj = Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, -90);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x - space), currentposition.localPosition.y + space);
                        space += 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        RayPos[xx, y] = true;
                        y--;
                        if (xx < 0 || y > (6) || y < 0 || xx > 6)
                        {
                            break;
                        }
                        if (y < 0)
                        {
                            y = 0;
                        }
                        if (y >= 6)
                        {
                            y = 6;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    Game6Item node = m_Items[xx, y];

                    ReceiveItemX = xx;
                    ReceiveItemY = y;

                    if (RayPos[ReceiveItemX, ReceiveItemY] == false)
                    {
                        RayPos[xx, y] = true;
                        cloneObj = Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, -90);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x - space), currentposition.localPosition.y + space);
                        space += 60F;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        space = 0f;

                        SwitchDirection(node);
                    }
                    else
                    {
                        break;
                    }

                    TraceLaser(node.GetDirection(), node.rect, ReceiveItemX, ReceiveItemY);

                    space = 0f;
                    break;

                }
            }
        }
        else if (type == LaserType.LeftDown)
        {
            // Diagonal down and left: column -1 and row +1 per cell. space falls by 60 and is
            // added to both x and y, giving 60 left and 60 down. The segment is not rotated.
            for (int xx = x; xx >= 0; xx--)
            {
                if (m_Items[xx, y] == null)
                {
                    if (RayPos[xx, y] == false)
                    {
                        cloneObj = Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x + space), currentposition.localPosition.y + space);
                        space -= 60f;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;
                        RayPos[xx, y] = true;
                        y++;
                        if (xx < 0 || y > (6) || y < 0 || xx > 6)
                        {
                            break;
                        }
                        if (y < 0)
                        {
                            y = 0;
                        }
                        if (y >= 6)
                        {
                            y = 6;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    Game6Item node = m_Items[xx, y];

                    ReceiveItemX = xx;
                    ReceiveItemY = y;

                    if (RayPos[ReceiveItemX, ReceiveItemY] == false)
                    {
                        RayPos[xx, y] = true;
                        cloneObj = Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2((currentposition.localPosition.x + space), currentposition.localPosition.y + space);
                        space -= 60F;

                        clone[cloneCount] = cloneObj;
                        cloneCount++;

                        space = 0f;

                        SwitchDirection(node);
                    }
                    else
                    {
                        break;
                    }

                    TraceLaser(node.GetDirection(), node.rect, ReceiveItemX, ReceiveItemY);

                    space = 0f;
                    break;

                }
            }
        }
    }

    /// <summary>
    /// Starts the beam leaving item. For straight directions it draws a segment at the item's rect
    /// offset by space, moves space one cell onward and steps ReceiveItemX/Y from the hit cell. For
    /// diagonals it only sets the cursor one diagonal step from the item's m_PosX/m_PosY. Callers
    /// set ReceiveItemX/Y to the hit cell first. Receive matches no case, so nothing is drawn and
    /// the cursor stays put.
    /// </summary>
    public void SwitchDirection(Game6Item item)
    {
        switch (item.GetDirection())
        {
            case LaserType.Down:
                cloneObj = Instantiate(VerticalLaser);
                cloneimage = cloneObj.GetComponent<Image>();
                cloneimage.rectTransform.SetParent(parent);
                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                cloneimage.transform.localPosition = new Vector2((item.rect.localPosition.x), item.rect.localPosition.y + space);

                clone[cloneCount] = cloneObj;
                cloneCount++;

                space -= 60f;

                // Example: a piece at (3,2) facing Down draws at its own position and leaves space
                // at -60 and the cursor at (3,3). The recursive Down trace then draws its next
                // segment one cell lower.
                ReceiveItemY += 1;

                break;
            case LaserType.Up:
                cloneObj = Instantiate(VerticalLaser);
                cloneimage = cloneObj.GetComponent<Image>();
                cloneimage.rectTransform.SetParent(parent);
                cloneimage.rectTransform.Rotate(0, 0, -180);
                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                cloneimage.transform.localPosition = new Vector2((item.rect.localPosition.x), item.rect.localPosition.y + space);

                clone[cloneCount] = cloneObj;
                cloneCount++;

                space += 60f;

                ReceiveItemY -= 1;

                break;
            case LaserType.Right:
                cloneObj = Instantiate(CrosswiseLaser);
                cloneimage = cloneObj.GetComponent<Image>();
                cloneimage.rectTransform.SetParent(parent);
                cloneimage.rectTransform.Rotate(0, 0, -180);
                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                cloneimage.transform.localPosition = new Vector2((item.rect.localPosition.x + space), item.rect.localPosition.y);

                clone[cloneCount] = cloneObj;
                cloneCount++;

                space += 60f;

                ReceiveItemX += 1;

                break;
            case LaserType.Left:
                cloneObj = Instantiate(CrosswiseLaser);
                cloneimage = cloneObj.GetComponent<Image>();
                cloneimage.rectTransform.SetParent(parent);
                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                cloneimage.transform.localPosition = new Vector2((item.rect.localPosition.x + space), item.rect.localPosition.y);

                clone[cloneCount] = cloneObj;
                cloneCount++;

                space -= 60f;

                ReceiveItemX -= 1;

                break;
            case LaserType.RightUp:
                ReceiveItemX = item.m_PosX;
                ReceiveItemX += 1;
                ReceiveItemY = item.m_PosY;
                ReceiveItemY -= 1;
                // The column is capped at 6 so the next lookup stays inside the 7-wide arrays.
                if (ReceiveItemX>6)
                    ReceiveItemX = 6;
                break;
            case LaserType.RightDown:
                ReceiveItemX = item.m_PosX;
                ReceiveItemX += 1;
                ReceiveItemY = item.m_PosY;
                ReceiveItemY += 1;
                if (ReceiveItemX > 6)
                    ReceiveItemX = 6;
                break;
            case LaserType.LeftUp:
                ReceiveItemX = item.m_PosX;
                ReceiveItemX -= 1;
                ReceiveItemY = item.m_PosY;
                ReceiveItemY -= 1;
                break;
            case LaserType.LeftDown:
                ReceiveItemX = item.m_PosX;
                ReceiveItemX -= 1;
                ReceiveItemY = item.m_PosY;
                ReceiveItemY += 1;
                break;
        }
    }
}
