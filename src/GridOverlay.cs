/*
 * Builds the horizontally scrolling construction grid and sizes the add-object menu to match it.
 * Start derives the cell size from the screen height and stores it in the static gridConst, which
 * GridObject uses for snapping. It then sizes the menu items through setSizes and creates
 * countGrid cells. startScroll and moveScroll let a drag on a fixed block scroll the grid: the
 * first records where the drag began, the second turns pointer travel into a normalized scroll
 * position. Static fields hold colours, grid size and scene objects, some of which GridObject
 * reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridOverlay : MonoBehaviour {

    /// <summary>
    /// Prefab copied once for each cell in generateGrid.
    /// </summary>
    public GameObject gridSimple;
    /// <summary>
    /// Menu root, found under the scene root in Start; setSizes looks up every menu item beneath
    /// it.
    /// </summary>
    public static GameObject addLayout;
    /// <summary>
    /// Content object named inner that receives the cells; its width scales pointer travel in
    /// moveScroll.
    /// </summary>
    GameObject grid;
    public static GameObject objectsLayer;
    ScrollRect scrollRect;

    public static GameObject activeGridCell;

    /// <summary>
    /// Cell edge length; the value 50 holds only until Start replaces it from the screen height.
    /// All snapping and menu sizes are multiples of it.
    /// </summary>
    public static float gridConst = 50;

    /// <summary>
    /// Number of cells generated; GridObject treats gridCell0 and gridCell(countGrid - 1) as the
    /// two ends.
    /// </summary>
    public static int countGrid = 100;

    /// <summary>
    /// Hex colour strings, converted through SFun.HexToColor wherever they are applied.
    /// </summary>
    public static string greenColor = "FFFFFF80";
    public static string redColor = "FF000080";
    public static string fullAlphaColor = "FFFFFFFF";
    public static string nullAlphaColor = "FFFFFF00";
    public static string cellAlphaColor = "FFFFFF80";

    /// <summary>
    /// Pointer position and scroll position at drag start, set by startScroll and read by
    /// moveScroll.
    /// </summary>
    Vector2 oldXY;
    float scrollPos;

    /// <summary>
    /// Stays Vector3.zero until the first GridObject gesture stores that block's position.
    /// </summary>
    public static Vector3 lastStationPos = Vector3.zero;

    /// <summary>
    /// Must run once at the start of each drag, before any moveScroll call.
    /// </summary>
    public void startScroll(Vector2 newPos)
    {
        oldXY = newPos;
        scrollPos = scrollRect.horizontalNormalizedPosition;
        
    }

    public void moveScroll(Vector2 newPos)
    {
        // Moving the pointer left gives a positive delta and raises the normalized position.
        var delta = oldXY.x - newPos.x;

        // Pointer travel as a fraction of the content width, added to the position saved at drag
        // start: 500 pixels over a 5000-pixel grid adds 0.1.
        var newScrollPos = delta / grid.GetComponent<RectTransform>().sizeDelta.x;

        // A new value is written only while the current position lies within 0 to 1; the checks
        // below clamp any overshoot back to 0 or 1.
        if (scrollRect.horizontalNormalizedPosition <=1 && scrollRect.horizontalNormalizedPosition >= 0)
        scrollRect.horizontalNormalizedPosition = scrollPos + newScrollPos;

        if (scrollRect.horizontalNormalizedPosition > 1)
        {
            scrollRect.horizontalNormalizedPosition = 1f;
        }
        else if (scrollRect.horizontalNormalizedPosition < 0)
        {
            scrollRect.horizontalNormalizedPosition = 0;
        }
        
    }

    // Use this for initialization
    void Start () {
        // Looked up first because setSizes, generateGrid and the final scroll reset all depend on
        // these objects.
        scrollRect = GetComponent<ScrollRect>();
        grid = SFun.getChildGameObject(this.gameObject, "inner");

        objectsLayer = SFun.getChildGameObject(this.gameObject, "objectsLayer");

        

        // Seven cells span the screen height. Screen.height is an int, so the division truncates
        // before the float is stored: 1080 gives 154, not 154.29.
        gridConst = Screen.height / 7;

        //addCategory
        addLayout = SFun.getChildGameObject(this.transform.root.gameObject, "addLayout");

        // Needs both gridConst and addLayout set above.
        setSizes();

        // Runs after gridConst is final, so the cells' GridLayoutGroup sizes use the
        // screen-derived value.
        generateGrid();

        // Opens the view at the right end of the content.
        scrollRect.horizontalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Gives each menu item a LayoutElement preferred size in grid cells. Icons are one cell square
    /// or two to three cells wide, lock badges are half a cell square, and price labels are half a
    /// cell tall. Every line looks its child up again from addLayout.
    /// </summary>
    void setSizes()
    {

        // addCategory1 to addCategory7 are one cell square.
        for (int i = 1; i <= 7; i++)
        {
            SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCategory"), "addCategory" + i).GetComponent<LayoutElement>().preferredWidth = gridConst;
            SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCategory"), "addCategory" + i).GetComponent<LayoutElement>().preferredHeight = gridConst;
        }

        //addObject1Layout
        for (int i = 1; i <= 10; i++)
        {
            // ic_6 and ic_7 are skipped here; the two-cell ic_6_cow and ic_7_horse items are sized
            // below instead.
            if ((i < 6) || (i > 7))
            {
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_" + i).GetComponent<LayoutElement>().preferredWidth = gridConst;
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_" + i).GetComponent<LayoutElement>().preferredHeight = gridConst;
            }
        }

        // Lock badges are half a cell on each side.
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_3_lock").GetComponent<LayoutElement>().preferredWidth = gridConst * 0.5f;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_3_lock").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_5_lock").GetComponent<LayoutElement>().preferredWidth = gridConst * 0.5f;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_5_lock").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_7_lock").GetComponent<LayoutElement>().preferredWidth = gridConst * 0.5f;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_7_lock").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_10_lock").GetComponent<LayoutElement>().preferredWidth = gridConst * 0.5f;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_10_lock").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        // Two cells wide and one cell high.
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_6_cow").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_6_cow").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_7_horse").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "ic_7_horse").GetComponent<LayoutElement>().preferredHeight = gridConst;



        for (int i = 1; i <= 10; i++)
        {
            // Prices 6 and 7 are two cells wide, the same width as ic_6_cow and ic_7_horse; the
            // other eight are one cell wide.
            if ((i == 6) || (i == 7))
            {
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "object" + i + "Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "object" + i + "Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;
            }
            else
            {
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "object" + i + "Price").GetComponent<LayoutElement>().preferredWidth = gridConst;
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject1Layout"), "object" + i + "Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;
            }
        }

        //addObject2Layout
        for (int i = 1; i <= 3; i++)
        {
            // addObject2Layout repeats the pattern for three one-cell icons and their
            // one-cell-wide prices.
            SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject2Layout"), "ic_" + i).GetComponent<LayoutElement>().preferredWidth = gridConst;
            SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject2Layout"), "ic_" + i).GetComponent<LayoutElement>().preferredHeight = gridConst;
        }

        for (int i = 1; i <= 3; i++)
        {
            SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject2Layout"), "object" + i + "Price").GetComponent<LayoutElement>().preferredWidth = gridConst;
            SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject2Layout"), "object" + i + "Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;
        }

        //addObject2Layout
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject2Layout"), "ic_3_lock").GetComponent<LayoutElement>().preferredWidth = gridConst * 0.5f;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addObject2Layout"), "ic_3_lock").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        //addStationLayout
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "addStation1").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        // Station icons and station prices are all two cells wide; icons are one cell tall and
        // prices half a cell.
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "addStation1").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "addStation2").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "addStation2").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "addStation3").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "addStation3").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "station1Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "station1Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "station2Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "station2Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "station3Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addStationLayout"), "station3Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        //addTrainLayout

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "addTrain2").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        // addTrain2 and train1Price are two cells wide, while addTrain3 and train2Price are three
        // cells wide.
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "addTrain2").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "addTrain3").GetComponent<LayoutElement>().preferredWidth = gridConst * 3;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "addTrain3").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "train1Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "train1Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "train2Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 3;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "train2Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "addTrain3_lock").GetComponent<LayoutElement>().preferredWidth = gridConst * 0.5f;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addTrainLayout"), "addTrain3_lock").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        //addWagonLayout

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addWagonLayout"), "addWagon2").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        // Wagons use the same two-cell and three-cell widths as the trains.
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addWagonLayout"), "addWagon2").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addWagonLayout"), "addWagon3").GetComponent<LayoutElement>().preferredWidth = gridConst * 3;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addWagonLayout"), "addWagon3").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addWagonLayout"), "wagon1Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addWagonLayout"), "wagon1Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addWagonLayout"), "wagon2Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 3;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addWagonLayout"), "wagon2Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        //addCarriageLayout

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage1").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        // Carriage icons: three two-cell items followed by two three-cell ones.
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage1").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage2").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage2").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage2_up").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage2_up").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage3").GetComponent<LayoutElement>().preferredWidth = gridConst * 3;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage3").GetComponent<LayoutElement>().preferredHeight = gridConst;

        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage3_up").GetComponent<LayoutElement>().preferredWidth = gridConst * 3;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage3_up").GetComponent<LayoutElement>().preferredHeight = gridConst;

        for (int i = 1; i <= 5; i++)
        {
            // carriage4Price and carriage5Price take three cells, the same width as addCarriage3
            // and addCarriage3_up; the first three prices take two.
            if ((i == 4) || (i == 5))
            {
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "carriage" + i + "Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 3;
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "carriage" + i + "Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

            }
            else
            {
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "carriage" + i + "Price").GetComponent<LayoutElement>().preferredWidth = gridConst * 2;
                SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "carriage" + i + "Price").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;
            }
        }



        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage3_lock").GetComponent<LayoutElement>().preferredWidth = gridConst * 0.5f;
        SFun.getChildGameObject(SFun.getChildGameObject(addLayout, "addCarriageLayout"), "addCarriage3_lock").GetComponent<LayoutElement>().preferredHeight = gridConst * 0.5f;

        // The addCategory container is 3.5 cells wide and 1.2 cells tall.
        SFun.getChildGameObject(addLayout, "addCategory").GetComponent<LayoutElement>().preferredWidth = gridConst * 3.5f;
        SFun.getChildGameObject(addLayout, "addCategory").GetComponent<LayoutElement>().preferredHeight = gridConst * 1.2f;

        // Both menu scrollers start at their left end, normalized position 0.
        SFun.getChildGameObject(addLayout, "scrollObjects").GetComponent<ScrollRect>().horizontalNormalizedPosition = 0f;
        SFun.getChildGameObject(addLayout, "scrollCarriage").GetComponent<ScrollRect>().horizontalNormalizedPosition = 0f;



    }

    /// <summary>
    /// Creates countGrid cells named from gridCell0 upward; GridObject compares block names against
    /// the first and last of these names.
    /// </summary>
    void generateGrid()
    {
        for (int i = 0; i < countGrid; i++)
        {
            GameObject gridCell = Instantiate(gridSimple);
            gridCell.name = "gridCell" + i;
            gridCell.transform.SetParent(grid.transform);
            // Each new cell becomes the first child, so with the default countGrid the final order
            // runs from gridCell99 down to gridCell0.
            gridCell.transform.SetSiblingIndex(0);

            // Top and bottom rows use one-cell squares and the rail row two cells by one, all
            // scaled by gridConst.
            SFun.getChildGameObject(gridCell, "grid_obj_top").GetComponent<GridLayoutGroup>().cellSize = new Vector2(gridConst, gridConst);
            SFun.getChildGameObject(gridCell, "grid_rail").GetComponent<GridLayoutGroup>().cellSize = new Vector2(gridConst * 2, gridConst);
            SFun.getChildGameObject(gridCell, "grid_obj_bottom").GetComponent<GridLayoutGroup>().cellSize = new Vector2(gridConst, gridConst);
        }
    }

    

    // Update is called once per frame
    void Update () {
		
	}

    public void scrollChange()
    {
        if (scrollRect.horizontalNormalizedPosition < 0.1f)
        {
        }

        
    }

}
