/*
 * Runs a grid puzzle in which pieces sit on a board and a beam is drawn as UI image segments, cell
 * by cell, from a start cell, with pieces turning it into new directions. Init builds two grids
 * from the pieces: m_Items, keyed by each piece's anchor cell, and m_CheckBoard, which marks the
 * cells pieces cover. DragBegin, DragMove and DragEnd must be called in that order for one piece
 * at a time: they slide a column piece through free cells, snap it to whole cells, update both
 * grids, destroy the old segments and call TraceLaser again. TraceLaser is recursive and shares
 * space, cloneCount, clone and the ReceiveItem fields across its calls.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the board state for the pieces listed in the base class's m_Triggers and draws the beam
/// over them; Init passes this instance to each LaserDragItem, and the Drag methods take the piece
/// as their argument.
/// </summary>
public class LaserBase : LockBase
{
    /// <summary>
    /// Board width and height in cells; they size m_CheckBoard, and m_SizeY also bounds the
    /// downward trace, while other scans use a fixed 7.
    /// </summary>
    public int m_SizeX;
    public int m_SizeY;
    /// <summary>
    /// Distance in anchored-position units between neighbouring cells; DragBegin turns free-cell
    /// counts into drag limits with it and DragEnd turns drag distance back into cells.
    /// </summary>
    public float m_GridSize;

    /// <summary>
    /// One LaserDragItem per entry of m_Triggers, in the same order.
    /// </summary>
    private LaserDragItem[] m_AllItems;
    /// <summary>
    /// Occupancy grid indexed [x, y]: 1 where a piece covers the cell, 0 where it is free.
    /// DragBegin reads it to find how far a piece may slide; DragEnd rewrites the moved piece's
    /// cells.
    /// </summary>
    private int[,] m_CheckBoard;
    /// <summary>
    /// Pieces keyed by their anchor cell [m_PosX, m_PosY]. Other cells a piece covers stay null
    /// here, so the trace only sees a piece at its anchor.
    /// </summary>
    private LaserDragItem[,] m_Items;

    /// <summary>
    /// Segment prefabs: VerticalLaser for Up and Down, CrosswiseLaser for Left and Right,
    /// SlantLaser for the diagonals; each segment placed is a new instance of one of them.
    /// </summary>
    public GameObject VerticalLaser;
    public GameObject CrosswiseLaser;
    public GameObject SlantLaser;
    /// <summary>
    /// Scratch references to the segment being placed; every placing step overwrites them.
    /// </summary>
    private GameObject cloneObj;
    private Image cloneimage;

    /// <summary>
    /// Every segment is parented here and copies LaserBeginPos's local scale; LaserBeginPos is also
    /// the rect the first downward run is measured from.
    /// </summary>
    public Transform parent;
    public RectTransform LaserBeginPos;
    /// <summary>
    /// Running offset of the next segment from the current reference rect. It changes by 60 per
    /// segment in the direction of travel and is set to 0 when a piece turns the beam, so offsets
    /// restart at that piece.
    /// </summary>
    float space = 0;
    /// <summary>
    /// Count of filled entries in clone; only DragEnd resets it to 0, after the old segments are
    /// destroyed.
    /// </summary>
    int cloneCount = 0;
    /// <summary>
    /// Set by DragBegin for the piece being dragged and used by DragMove and DragEnd, so those two
    /// act on the piece from the most recent DragBegin.
    /// </summary>
    RectTransform m_trans;
    /// <summary>
    /// Anchored position at drag start; DragEnd either snaps back to it or moves it by whole cells.
    /// </summary>
    Vector2 m_regionPos;
    /// <summary>
    /// Clamp range for the dragged piece's anchored y, computed in DragBegin.
    /// </summary>
    float minY;
    float maxY;
    /// <summary>
    /// Holds every placed segment so DragEnd can destroy them before retracing. Capacity is 50 and
    /// cloneCount is not checked against it, so a trace that places a 51st segment throws
    /// IndexOutOfRangeException.
    /// </summary>
    GameObject[] clone = new GameObject[50];
    /// <summary>
    /// Set to false once the downward run reaches a piece and not set back to true anywhere in this
    /// class.
    /// </summary>
    bool isFirst = true;
    /// <summary>
    /// Draws the starting beam down from cell (6, 0). TraceLaser reads m_Items, which only Init
    /// allocates, so Init must already have run when Unity calls Start.
    /// </summary>
    void Start()
    {
        TraceLaser(LaserType.Down, LaserBeginPos, 6, 0);

    }



    /// <summary>
    /// Builds both grids from the pieces in m_Triggers. Each trigger must carry a LaserDragItem,
    /// and every anchor and covered cell must lie inside both arrays, or GetComponent returns null
    /// or an index goes out of range. Only the first itemName is used; with none, m_BagItemName
    /// keeps its earlier value.
    /// </summary>
    public override void Init(params string[] itemName)
    {

        // Fixed at 7 by 7 whatever m_SizeX and m_SizeY are; DragBegin's scan and the RightUp trace
        // use the same bound.
        m_Items = new LaserDragItem[7, 7];
        if (itemName.Length > 0)
        {
            m_BagItemName = itemName[0];
        }

        //构造检测二位数组；0代表空白格子 
        m_CheckBoard = new int[m_SizeX, m_SizeY];
        //初始化ITEM状态 
        m_AllItems = new LaserDragItem[m_Triggers.Length];
        for (int i = 0; i < m_Triggers.Length; i++)
        {
            // Each trigger must have a LaserDragItem component, or the Init call on the next line
            // is made on null.
            m_AllItems[i] = m_Triggers[i].GetComponent<LaserDragItem>();
            m_AllItems[i].Init(this);

            //扫描棋盘
            LaserDragItem currentItem = m_AllItems[i];
            // Two pieces with the same anchor leave only the later one in m_Items, though both
            // mark m_CheckBoard.
            m_Items[currentItem.m_PosX, currentItem.m_PosY] = currentItem;


            //标记所占的panel
            m_CheckBoard[m_AllItems[i].m_PosX, m_AllItems[i].m_PosY] = 1;
            // Marks the anchor, then cells to its right for the piece's width, then cells below
            // for its height. Example: a piece at (2, 3) with m_SizeX 2 and m_SizeY 3 marks (2,3),
            // (3,3), (2,4) and (2,5).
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

    // 横 = Row 列 = Column
    public void DragBegin(LaserDragItem Item)
    {
        // Finds the piece's anchor cell by scanning m_Items. If the piece is not there, CurrentX
        // and CurrentY keep the previous drag's values; with several matches the last in scan
        // order wins. DragEnd uses them to clear the old m_Items entry.
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                if (m_Items[i, j] == Item)
                {
                    CurrentX = i;
                    CurrentY = j;
                }
            }
        }

        // Caches the transform and the starting position that DragMove and DragEnd use.
        m_trans = Item.GetComponent<RectTransform>();
        m_regionPos = m_trans.anchoredPosition;
        // Only m_MoveType 1 pieces get limits, and they slide along their column; DragMove and
        // DragEnd leave pieces of other move types where they are.
        if (Item.m_MoveType == 1)
        {
            int minIndex, maxIndex;
            // Both counters start at the anchor row: minIndex drops by one for each free cell
            // above, maxIndex rises by one for each free cell below the piece's last row.
            minIndex = maxIndex = Item.m_PosY;
            // The upward walk starts one row above the anchor, so the piece's own cells are not
            // scanned.
            int grid = Item.m_PosY - 1;

            //找到顶部最大距离
            while (grid >= 0)
            {
                // Stops at the first occupied cell; reaching row 0 with no block lets minIndex
                // fall to 0.
                if (m_CheckBoard[Item.m_PosX, grid] == 1)
                    break;

                grid--;
                minIndex--;
            }

            //找到底部最大距离
            grid = Item.m_PosY + Item.m_SizeY;
            // The downward walk starts just past the piece's last row, PosY + SizeY, and stops at
            // an occupied cell or the board's height.
            while (grid < m_CheckBoard.GetLength(1))
            {
                if (m_CheckBoard[Item.m_PosX, grid] == 1)
                    break;

                grid++;
                maxIndex++;
            }
            // Grid y grows downward while anchored y grows upward, so free cells below lower minY
            // and free cells above raise maxY. Example: m_GridSize 100, PosY 2, SizeY 1, rows 0, 1
            // and 3 free, row 4 occupied: minIndex 0, maxIndex 3, so minY = y - 100 and maxY = y +
            // 200.
            minY = m_trans.anchoredPosition.y - (maxIndex - Item.m_PosY) * m_GridSize;
            maxY = m_trans.anchoredPosition.y + (Item.m_PosY - minIndex) * m_GridSize;
        }
    }

    /// <summary>
    /// Moves a column piece by the vertical part of Delta only, keeping x fixed. Relies on m_trans,
    /// minY and maxY set by DragBegin for this same piece.
    /// </summary>
    public void DragMove(LaserDragItem Item, Vector2 Delta)
    {
        if (Item.m_MoveType == 1)
        {
            // The clamp keeps the piece inside the free cells found at drag start, so the grids
            // need no update until DragEnd.
            m_trans.anchoredPosition = new Vector2(m_trans.anchoredPosition.x, Mathf.Clamp(m_trans.anchoredPosition.y + Delta.y, minY, maxY));
        }
    }

    /// <summary>
    /// Snaps a column piece to whole cells, updates m_CheckBoard and m_Items, and redraws the beam.
    /// </summary>
    public void DragEnd(LaserDragItem Item)
    {
        if (Item.m_MoveType == 1)
        {
            // Total vertical travel since DragBegin; positive is up on screen.
            float deltaY = m_trans.anchoredPosition.y - m_regionPos.y;
            //不足一个格子回退
            if (Mathf.Abs(deltaY) < 10)
            {
                // A move of less than 10 units returns to the start position and leaves the grids
                // and the beam untouched.
                m_trans.anchoredPosition = m_regionPos;
                return;
            }
            else
            {
                int grid;
                // Rounds away from zero, so any move past the 10-unit dead zone shifts at least
                // one cell. With m_GridSize 100: deltaY 30 gives ceil(0.3) = 1 cell up, and deltaY
                // -130 gives floor(-1.3) = -2, two cells down. The clamp limits lie a whole number
                // of cells from the start, so the rounded count does not exceed the free cells
                // DragBegin found.
                if (deltaY > 0)
                    grid = Mathf.CeilToInt(deltaY / m_GridSize);
                else
                    grid = Mathf.FloorToInt(deltaY / m_GridSize);


                // The snapped position is built from the drag-start position, not the current one,
                // so fractional drag offsets are dropped.
                m_regionPos.y += grid * m_GridSize;
                m_trans.anchoredPosition = m_regionPos;

                //清除记录
                for (int j = 0; j < Item.m_SizeY; ++j)
                {
                    // Clears the old cells before marking the new ones, so spans that overlap end
                    // up marked correctly.
                    m_CheckBoard[Item.m_PosX, Item.m_PosY + j] = 0;
                }
                // Removes the old anchor entry found by DragBegin.
                m_Items[CurrentX, CurrentY] = null;
                // Subtracted because a positive deltaY moves up on screen, toward lower grid rows.
                Item.m_PosY -= grid;
                for (int j = 0; j < Item.m_SizeY; ++j)
                {
                    // Marks the piece's new span in its column.
                    m_CheckBoard[Item.m_PosX, Item.m_PosY + j] = 1;
                }
                // Re-registers the piece at its new anchor; CurrentX equals m_PosX because
                // DragBegin found the piece in that column.
                m_Items[CurrentX, Item.m_PosY] = Item;
                // Walks the whole array rather than only cloneCount entries.
                for (int i = 0; i < clone.Length; i++)
                {
                    Destroy(clone[i]);
                }
                // The next trace fills clone from index 0 again.
                cloneCount = 0;
                // Redraws from the same cell and rect as Start, now reading the updated m_Items.
                TraceLaser(LaserType.Down, LaserBeginPos, 6, 0);

            }
        }
    }

    /// <summary>
    /// Anchor cell of the piece being dragged, found by DragBegin.
    /// </summary>
    int CurrentX;
    int CurrentY;

    /// <summary>
    /// The last piece with m_Type 1 that the downward run reached. It is kept across traces, and
    /// the end of TraceLaser starts a second beam from it once, guarded by its IsGetType flag.
    /// </summary>
    LaserDragItem TwoWayItem;
    /// <summary>
    /// Cell that the next recursive trace starts from: the turning piece's cell moved one step in
    /// its new direction.
    /// </summary>
    int ReceiveItemX;
    int ReceiveItemY;
    /// <summary>
    /// Walks cells from (x, y) in direction type, placing one segment per free cell at
    /// currentposition plus space. On reaching a piece it turns: for a straight new direction it
    /// first draws a segment on the piece's own rect, then it works out the next cell, recurses
    /// from the piece's rect and returns. A run also ends at the board edge. Directions with no
    /// case of their own, such as Right and RightDown, fall to default and place nothing.
    /// </summary>
    private void TraceLaser(LaserType type, RectTransform currentposition, int x = 0, int y = 0)
    {
        switch (type)
        {
            case LaserType.Down:
                // Of all the runs, only the downward one is bounded by m_SizeY rather than by 0 or
                // 7.
                for (int j = y; j < m_SizeY; j++)
                {

                    // A free cell gets one vertical segment, then space moves 60 lower for the
                    // next.
                    if (m_Items[x, j] == null)
                    {

                        if (isFirst)
                        {
                            cloneObj = GameObject.Instantiate(VerticalLaser);
                            cloneimage = cloneObj.GetComponent<Image>();
                            cloneimage.rectTransform.SetParent(parent);
                            cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                            // Positioned from currentposition; with space starting at 0 the
                            // segments land at y offsets 0, -60, -120 and so on.
                            cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x, currentposition.localPosition.y + space);
                            space -= 60;
                            clone[cloneCount++] = cloneObj;
                        }
                        else
                        {
                            cloneObj = GameObject.Instantiate(VerticalLaser);
                            cloneimage = cloneObj.GetComponent<Image>();
                            cloneimage.rectTransform.SetParent(parent);
                            cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                            cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x, currentposition.localPosition.y + space);
                            space -= 60;
                            clone[cloneCount++] = cloneObj;
                        }
                    }
                    else
                    {
                        // A piece ends the straight run at this cell.
                        LaserDragItem item = m_Items[x, j];
                        // Set on any piece hit by the downward run, whatever its m_Type.
                        isFirst = false;
                        // Pieces with m_Type 1 are recorded in TwoWayItem before turning; apart
                        // from that, both branches turn the beam the same way.
                        if (item.m_Type == 1)
                        {
                            TwoWayItem = item;
                            // Offsets restart at the piece, so the first turned segment sits on
                            // the piece's own rect.
                            space = 0;
                            ReceiveItemX = x;
                            ReceiveItemY = j;
                            // Straight directions draw the piece's own segment here and leave
                            // space one step along, so the recursive call continues 60 units
                            // further from item.rect. Diagonal directions draw nothing here and
                            // take the next cell from the piece's own m_PosX and m_PosY rather
                            // than the hit cell; grid y falls going up.
                            switch (item.GetDirection())
                            {
                                case LaserType.Down:
                                    cloneObj = GameObject.Instantiate(VerticalLaser);
                                    cloneimage = cloneObj.GetComponent<Image>();
                                    cloneimage.rectTransform.SetParent(parent);
                                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                    cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                    clone[cloneCount++] = cloneObj;
                                    space -= 60;
                                    // Next cell is one row below the hit cell.
                                    ReceiveItemY += 1;
                                    break;
                                case LaserType.Up:
                                    cloneObj = GameObject.Instantiate(VerticalLaser);
                                    cloneimage = cloneObj.GetComponent<Image>();
                                    cloneimage.rectTransform.SetParent(parent);
                                    // Up reuses the vertical prefab, turned 180 degrees.
                                    cloneimage.rectTransform.Rotate(0, 0, 180);
                                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                    cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                    clone[cloneCount++] = cloneObj;
                                    // Up moves segments higher on screen, so space grows.
                                    space += 60;
                                    ReceiveItemY -= 1;
                                    break;
                                case LaserType.Right:
                                    // Horizontal turns use the crosswise prefab, offset along x
                                    // instead of y.
                                    cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                    cloneimage = cloneObj.GetComponent<Image>();
                                    cloneimage.rectTransform.SetParent(parent);
                                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                    cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                    clone[cloneCount++] = cloneObj;
                                    space += 60;
                                    ReceiveItemX += 1;
                                    break;
                                case LaserType.Left:
                                    cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                    cloneimage = cloneObj.GetComponent<Image>();
                                    cloneimage.rectTransform.SetParent(parent);
                                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                    cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                    clone[cloneCount++] = cloneObj;
                                    space -= 60;
                                    ReceiveItemX -= 1;
                                    break;
                                case LaserType.RightUp:
                                    // Example: a piece anchored at (3, 4) that turns RightUp gives
                                    // the next cell (4, 3).
                                    ReceiveItemX = item.m_PosX;
                                    ReceiveItemY = item.m_PosY;


                                    ReceiveItemX += 1;
                                    ReceiveItemY -= 1;
                                    break;
                                case LaserType.RightDown:

                                    // RightDown steps one column right and one row down from the
                                    // anchor.
                                    ReceiveItemX = item.m_PosX;
                                    ReceiveItemY = item.m_PosY;

                                    ReceiveItemX += 1;
                                    ReceiveItemY += 1;
                                    break;
                                case LaserType.LeftUp:
                                    // LeftUp steps one column left and one row up from the anchor.
                                    ReceiveItemX = item.m_PosX;
                                    ReceiveItemY = item.m_PosY;

                                    ReceiveItemX -= 1;
                                    ReceiveItemY -= 1;
                                    break;
                                case LaserType.LeftDown:
                                    // LeftDown steps one column left and one row down from the
                                    // anchor.
                                    ReceiveItemX = item.m_PosX;
                                    ReceiveItemY = item.m_PosY;

                                    ReceiveItemX -= 1;
                                    ReceiveItemY += 1;
                                    break;
                            }
                            // The recursion carries the beam on; returning afterwards stops this
                            // run at the piece and skips the TwoWayItem check at the end for this
                            // call.
                            TraceLaser(item.GetDirection(), item.rect, ReceiveItemX, ReceiveItemY);
                            // Resets the offset, so a trace that later starts from this state
                            // begins at 0.
                            space = 0;
                            return;
                        }
                        else
                        {
                            // Same turn as in the branch above, without recording TwoWayItem.
                            space = 0;
                            ReceiveItemX = x;
                            ReceiveItemY = j;
                            switch (item.GetDirection())
                            {
                                case LaserType.Down:
                                    cloneObj = GameObject.Instantiate(VerticalLaser);
                                    cloneimage = cloneObj.GetComponent<Image>();
                                    cloneimage.rectTransform.SetParent(parent);
                                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                    cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                    clone[cloneCount++] = cloneObj;
                                    space -= 60;
                                    ReceiveItemY += 1;
                                    break;
                                case LaserType.Up:
                                    cloneObj = GameObject.Instantiate(VerticalLaser);
                                    cloneimage = cloneObj.GetComponent<Image>();
                                    cloneimage.rectTransform.SetParent(parent);
                                    cloneimage.rectTransform.Rotate(0, 0, 180);
                                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                    cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                    clone[cloneCount++] = cloneObj;
                                    space += 60;
                                    ReceiveItemY -= 1;
                                    break;
                                case LaserType.Right:
                                    cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                    cloneimage = cloneObj.GetComponent<Image>();
                                    cloneimage.rectTransform.SetParent(parent);
                                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                    cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                    clone[cloneCount++] = cloneObj;
                                    space += 60;
                                    ReceiveItemX += 1;
                                    break;
                                case LaserType.Left:
                                    cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                    cloneimage = cloneObj.GetComponent<Image>();
                                    cloneimage.rectTransform.SetParent(parent);
                                    cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                    cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                    clone[cloneCount++] = cloneObj;
                                    space -= 60;
                                    ReceiveItemX -= 1;
                                    break;
                                case LaserType.RightUp:
                                    ReceiveItemX = item.m_PosX;
                                    ReceiveItemY = item.m_PosY;


                                    ReceiveItemX += 1;
                                    ReceiveItemY -= 1;
                                    break;
                                case LaserType.RightDown:

                                    ReceiveItemX = item.m_PosX;
                                    ReceiveItemY = item.m_PosY;

                                    ReceiveItemX += 1;
                                    ReceiveItemY += 1;
                                    break;
                                case LaserType.LeftUp:
                                    ReceiveItemX = item.m_PosX;
                                    ReceiveItemY = item.m_PosY;


                                    ReceiveItemX -= 1;
                                    ReceiveItemY -= 1;
                                    break;
                                case LaserType.LeftDown:
                                    ReceiveItemX = item.m_PosX;
                                    ReceiveItemY = item.m_PosY;

                                    ReceiveItemX -= 1;
                                    ReceiveItemY += 1;
                                    break;
                            }
                            // Hands the beam to the new direction and ends this run at the piece.
                            TraceLaser(item.GetDirection(), item.rect, ReceiveItemX, ReceiveItemY);
                            space = 0;
                            return; ;
                        }
                    }
                }
                // Reached when the run leaves the board without meeting a piece; control then goes
                // to the TwoWayItem check.
                break;
            case LaserType.Up:
                // Walks upward from row y to row 0 in column x.
                for (int yy = y; yy >= 0; yy--)
                {
                    if (m_Items[x, yy] == null)
                    {
                        cloneObj = GameObject.Instantiate(VerticalLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        // Turned 180 degrees to point up; each following segment sits 60 units
                        // higher.
                        cloneimage.rectTransform.Rotate(0, 0, 180);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x, currentposition.localPosition.y + space);
                        space += 60;
                        clone[cloneCount++] = cloneObj;
                    }
                    else
                    {
                        // This run and the ones below turn at any piece without checking m_Type,
                        // so only the downward run can set TwoWayItem.
                        LaserDragItem item = m_Items[x, yy];
                       

                        // The turned beam's offsets are measured from the piece's rect, starting
                        // at 0.
                        space = 0;
               
                        ReceiveItemX = x;
                        ReceiveItemY = yy;
                        // Same turning table as the downward run: straight directions draw on the
                        // piece and step from the hit cell, diagonals step from the piece's
                        // anchor.
                        switch (item.GetDirection())
                        {
                            case LaserType.Down:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.Up:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.Rotate(0, 0, 180);
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.Right:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemX += 1;
                                break;
                            case LaserType.Left:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemX -= 1;
                                break;
                            case LaserType.RightUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX += 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.RightDown:

                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX += 1;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.LeftUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX -= 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.LeftDown:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX -= 1;
                                ReceiveItemY += 1;
                                break;
                        }
                        // Hands the beam on and ends the upward run.
                        TraceLaser(item.GetDirection(), item.rect, ReceiveItemX, ReceiveItemY);
                        space = 0;
                        return; ;
                    }
                }
                    break;
            case LaserType.Left:
                // Walks left along row y to column 0; horizontal segments step 60 units left.
                for (int lx = x; lx >= 0; lx--)
                {
                    if (m_Items[lx, y] == null)
                    {
                        cloneObj = GameObject.Instantiate(CrosswiseLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        // Only x carries the offset, so segments stay on currentposition's row.
                        cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x + space, currentposition.localPosition.y);
                        space -= 60;
                        clone[cloneCount++] = cloneObj;
                    }
                    else
                    {
                        LaserDragItem item = m_Items[lx, y];
                        space = 0;

                        // The hit cell is the base for straight turns; diagonal turns replace it
                        // with the piece's anchor.
                        ReceiveItemX = lx;
                        ReceiveItemY = y;

                        switch (item.GetDirection())
                        {
                            case LaserType.Down:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.Up:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.Rotate(0, 0, 180);
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.Right:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemX += 1;
                                break;
                            case LaserType.Left:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemX -= 1;
                                break;
                            case LaserType.RightUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX += 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.RightDown:

                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX += 1;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.LeftUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX -= 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.LeftDown:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX -= 1;
                                ReceiveItemY += 1;
                                break;
                        }
                        // Hands the beam on and ends the leftward run.
                        TraceLaser(item.GetDirection(), item.rect, ReceiveItemX, ReceiveItemY);
                        space = 0;
                        return;
                    }
                }
                break;
            case LaserType.RightUp:
                // Diagonal up and to the right: the loop steps the column, and y is changed inside
                // the body for the row step. The run ends at column 7 or once y drops below 0.
                for (int xx = x; xx < 7; xx++)
                {
                    if (m_Items[xx, y] == null)
                    {
                        // Slant prefab turned 180 degrees for this diagonal.
                        cloneObj = GameObject.Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, 180);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        // Both coordinates use space, so with space 60 the segment sits 60 right
                        // and 60 up from currentposition.
                        cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x + space, currentposition.localPosition.y + space);
                        space += 60;
                        clone[cloneCount++] = cloneObj;
                        // Next row up; the loop's xx++ supplies the column step, giving one cell
                        // diagonally per pass.
                        y -= 1;
                        // Leaving the top row ends the run and goes on to the TwoWayItem check.
                        if (xx < 0 || y < 0)
                            break;
                        else
                        {
                            // Caps y at 6, the last row index of the 7-row m_Items.
                            if (y >= 6)
                                y = 6;
                        }
                    }
                    else
                    {
                        // A slant segment is also placed on the hit piece's cell before the beam
                        // turns.
                        cloneObj = GameObject.Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.Rotate(0, 0, 180);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x + space, currentposition.localPosition.y + space);
                        space -= 60;
                        clone[cloneCount++] = cloneObj;
                        // The piece looked up at the current diagonal cell.
                        LaserDragItem item = m_Items[xx, y];
                        // Offsets restart at the piece for the turned beam.
                        space = 0;
                        ReceiveItemX = xx;
                        ReceiveItemY = y;
                        switch (item.GetDirection())
                        {
                            case LaserType.Down:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.Up:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.Rotate(0, 0, 180);
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.Right:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemX += 1;
                                break;
                            case LaserType.Left:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemX -= 1;
                                break;
                            case LaserType.RightUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX += 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.RightDown:

                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX += 1;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.LeftUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX -= 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.LeftDown:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX -= 1;
                                ReceiveItemY += 1;
                                break;
                        }
                        // Hands the beam on and ends the diagonal run.
                        TraceLaser(item.GetDirection(), item.rect, ReceiveItemX, ReceiveItemY);
                        space = 0;
                        return;
                    }
                }
                break;
            case LaserType.LeftUp:
                // Diagonal up and to the left: column and row both fall each step. Segments use x
                // - space and y + space with space growing, so each one sits further left and
                // higher. The run ends at column 0 or row -1.
                for (int xx = x; xx >= 0; xx--)
                {
                    if (m_Items[xx, y] == null)
                    {
                        cloneObj = GameObject.Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        // Slant prefab turned -90 degrees for this diagonal.
                        cloneimage.rectTransform.Rotate(0, 0, -90);
                        cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x - space, currentposition.localPosition.y + space);
                        space += 60;
                        clone[cloneCount++] = cloneObj;
                        // Next row up, paired with the loop's column step to the left.
                        y -= 1;
                        // Leaving the top row ends the run.
                        if (xx < 0 || y < 0)
                            break;
                        else
                        {
                            if (y >= 6)
                                y = 6;
                        }
                    }
                    else
                    {
                        // As in the RightUp run, a slant segment is placed on the hit piece's cell
                        // before turning.
                        cloneObj = GameObject.Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.rectTransform.Rotate(0, 0, -90);
                        cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x - space, currentposition.localPosition.y + space);
                        space += 60;
                        clone[cloneCount++] = cloneObj;
                        // Offsets restart at the piece for the turned beam.
                        LaserDragItem item = m_Items[xx, y];
                        space = 0;
                        ReceiveItemX = xx;
                        ReceiveItemY = y;
                        switch (item.GetDirection())
                        {
                            case LaserType.Down:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.Up:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.Rotate(0, 0, 180);
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.Right:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemX += 1;
                                break;
                            case LaserType.Left:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemX -= 1;
                                break;
                            case LaserType.RightUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX += 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.RightDown:

                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX += 1;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.LeftUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX -= 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.LeftDown:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX -= 1;
                                ReceiveItemY += 1;
                                break;
                        }
                        // Hands the beam on and ends the diagonal run.
                        TraceLaser(item.GetDirection(), item.rect, ReceiveItemX, ReceiveItemY);
                        space = 0;
                        return;
                    }
                }
                break;
            case LaserType.LeftDown:
                // Diagonal down and to the left: the column falls and the row grows each step.
                // Segments use x + space and y + space with space falling, so each one sits
                // further left and lower. The run ends at column 0 or past row 6.
                for (int xx = x; xx >= 0; xx--)
                {
                    if (m_Items[xx, y] == null)
                    {
                        // Slant prefab with no rotation for this diagonal.
                        cloneObj = GameObject.Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x + space, currentposition.localPosition.y + space);
                        space -= 60;
                        clone[cloneCount++] = cloneObj;
                        // Next row down, paired with the loop's column step to the left.
                        y += 1;
                        // Passing row 6 ends the run before m_Items is indexed past its last row.
                        if (xx < 0 || y > 6)
                            break;
                        else
                        {
                            if (y >= 6)
                                y = 6;
                        }
                    }
                    else
                    {
                        // A slant segment is placed on the hit piece's cell before turning.
                        cloneObj = GameObject.Instantiate(SlantLaser);
                        cloneimage = cloneObj.GetComponent<Image>();
                        cloneimage.rectTransform.SetParent(parent);
                        cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                        cloneimage.transform.localPosition = new Vector2(currentposition.localPosition.x + space, currentposition.localPosition.y + space);
                        space -= 60;
                        clone[cloneCount++] = cloneObj;
                        // Offsets restart at the piece for the turned beam.
                        LaserDragItem item = m_Items[xx, y];
                        space = 0;
                        ReceiveItemX = xx;
                        ReceiveItemY = y;
                        switch (item.GetDirection())
                        {
                            case LaserType.Down:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.Up:
                                cloneObj = GameObject.Instantiate(VerticalLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.Rotate(0, 0, 180);
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x, item.rect.localPosition.y + space);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.Right:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space += 60;
                                ReceiveItemX += 1;
                                break;
                            case LaserType.Left:
                                cloneObj = GameObject.Instantiate(CrosswiseLaser);
                                cloneimage = cloneObj.GetComponent<Image>();
                                cloneimage.rectTransform.SetParent(parent);
                                cloneimage.rectTransform.localScale = LaserBeginPos.localScale;
                                cloneimage.transform.localPosition = new Vector2(item.rect.localPosition.x + space, item.rect.localPosition.y);
                                clone[cloneCount++] = cloneObj;
                                space -= 60;
                                ReceiveItemX -= 1;
                                break;
                            case LaserType.RightUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;
                                ReceiveItemX += 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.RightDown:

                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX += 1;
                                ReceiveItemY += 1;
                                break;
                            case LaserType.LeftUp:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;


                                ReceiveItemX -= 1;
                                ReceiveItemY -= 1;
                                break;
                            case LaserType.LeftDown:
                                ReceiveItemX = item.m_PosX;
                                ReceiveItemY = item.m_PosY;

                                ReceiveItemX -= 1;
                                ReceiveItemY += 1;
                                break;
                        }
                        // Hands the beam on and ends the diagonal run.
                        TraceLaser(item.GetDirection(), item.rect, ReceiveItemX, ReceiveItemY);
                        space = 0;
                        return;
                    }
                }
                break;
            // Any direction without a case above places no segments and goes straight to the
            // TwoWayItem check.
            default:
                break;
        }

        // Reached only when a run ended without turning. If an m_Type 1 piece was hit and its
        // IsGetType is still false, a second beam starts from that piece.
        if (TwoWayItem != null)
        {
            if (!TwoWayItem.IsGetType)
            {
                // The flag is set before the call, so the nested trace, reaching this same check,
                // does not start another beam from the same piece.
                TwoWayItem.IsGetType = !TwoWayItem.IsGetType;
                // The second beam starts at the piece's own rect and anchor cell, in whatever
                // direction GetDirection returns after the flag change.
                TraceLaser(TwoWayItem.GetDirection(), TwoWayItem.rect, TwoWayItem.m_PosX, TwoWayItem.m_PosY);
            }
        }
    }
}
