/*
 * Handles a click on one item of a construction grid: it moves the selection highlight from the
 * previously active cell to this item, then decides which add-menu categories, items and prices to
 * show. State is shared through static members of ConstructorController and GridOverlay, such as
 * the active cell, the on-screen lists, the occupied-slot lists and the layout root. OnClick runs
 * first and then calls checkButtons, which picks one branch by the object's tag. For station and
 * object items, checkButtons first calls checkOccupedCell, which writes six free-run counts into
 * ConstructorController.occupedCellList that checkButtons then reads by index. Cell numbers come
 * from the digits in object names, and occupancy is tested by building "gridCellN_objectObjectK"
 * strings and looking them up in ConstructorController.occupedGridList.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class GridItem : MonoBehaviour {

    /// <summary>
    /// Sprite put on this item when it becomes the selected cell.
    /// </summary>
    public Sprite activeImage;
    /// <summary>
    /// Sprite that this item writes onto the previously selected cell when deselecting it, unless
    /// that cell's name contains "railwayObject". It is this component's sprite, not the old cell's
    /// own, that gets applied.
    /// </summary>
    public Sprite notActiveImage;
    /// <summary>
    /// Not used for this item's own selection; it is written onto a previously selected cell whose
    /// name contains "railwayObject" when that cell is deselected.
    /// </summary>
    public Sprite activeRailImage;

	void Start () {	
	}
	
	void Update () {	
	}

    public void OnClick() {

        if (!ConstructorController.editModeActive)
        {
            ConstructorController.resetColors();
            // On the first click no cell is active yet, so only the new item is highlighted.
            if (GridOverlay.activeGridCell != null)
            {
                if(GridOverlay.activeGridCell.name.Contains("railwayObject"))
                {
                    GridOverlay.activeGridCell.GetComponent<UnityEngine.UI.Image>().sprite = activeRailImage;
                }
                else
                {
                    GridOverlay.activeGridCell.GetComponent<UnityEngine.UI.Image>().sprite = notActiveImage;
                }
                
                // The deselected cell gets fullAlphaColor while the new one gets cellAlphaColor;
                // both are hex strings turned into colors by SFun.HexToColor.
                GridOverlay.activeGridCell.GetComponent<UnityEngine.UI.Image>().color = SFun.HexToColor(GridOverlay.fullAlphaColor);
            }
            GridOverlay.activeGridCell = gameObject;
            GetComponent<UnityEngine.UI.Image>().sprite = activeImage;
            GetComponent<UnityEngine.UI.Image>().color = SFun.HexToColor(GridOverlay.cellAlphaColor);
            // After this step GridOverlay.activeGridCell and
            // ConstructorController.activeGameObject both point at this item.
            ConstructorController.activeGameObject = gameObject;
            // The menu is built only after the selection state above is updated.
            checkButtons();
        }       
    }

    /// <summary>
    /// Shows the base add layout with only addCategory visible, then runs the first branch whose
    /// tag test matches. A tag that matches none leaves just addCategory showing.
    /// </summary>
    void checkButtons()
    {
        // The railway count is compared with a cell name, while the station and object counts are
        // only tested for zero further down.
        int lastRailway = ConstructorController.onScreenRailway.Count;
        int lastStation = ConstructorController.onScreenStation.Count;
        int lastObject = ConstructorController.onScreenObjects.Count;

        // Categories 1 to 7 are hidden first, so each branch below only switches on what it needs.
        // Without this, menus opened by an earlier click would stay visible.
        ConstructorController.resetButtons();
        GridOverlay.addLayout.SetActive(true);
        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory").SetActive(true);
        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory1").SetActive(false);
        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory2").SetActive(false);
        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory3").SetActive(false);
        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory4").SetActive(false);
        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory5").SetActive(false);
        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory6").SetActive(false);
        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory7").SetActive(false);

        if (this.tag.Equals("railwayObj"))
        {
            // Widths are multiples of GridOverlay.gridConst: 2.5 for the narrower menus and 3.5
            // when addCategory4 is also shown.
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory").GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth = GridOverlay.gridConst * 2.5f;
            // addCategory3 shows only when the item's cell, as returned by
            // SFun.getParentGameObject, is named "gridCell" followed by the railway count. For
            // example, with 4 pieces on screen, only an item under "gridCell4" gets it.
            if (SFun.getParentGameObject(this.gameObject, 1).name.Equals("gridCell" + lastRailway))
            {
                SFun.getChildGameObject(GridOverlay.addLayout, "addCategory3").SetActive(true);
            }
            else
            {
                SFun.getChildGameObject(GridOverlay.addLayout, "addCategory3").SetActive(false);
            }
        }
        else if (this.tag.Equals("objectStationObj"))
        {
            // checkOccupedCell must run before occupedCellList is read, because it rebuilds that
            // list. Indices 0 and 1 are the forward runs along slots 3/4 and 5/6, and indices 3
            // and 4 are the backward runs.
            checkOccupedCell();
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory").GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth = GridOverlay.gridConst * 2.5f;
            int minForward = Mathf.Min(ConstructorController.occupedCellList[0], ConstructorController.occupedCellList[1]);
            int minBackward = Mathf.Min(ConstructorController.occupedCellList[3], ConstructorController.occupedCellList[4]);
            // stationRoom adds the shorter free run of the two slot pairs forward to the shorter
            // one backward. With forward 3 and 5 and backward 1 and 0, that is 3 + 0 = 3, so
            // addStation1 and addStation2 show, and addStation3 does not because 3 is not above 3.
            int stationRoom = minForward + minBackward;
            // Total free run on both sides along slots 3/4. For example, forward 0 and backward 2
            // give 2, so the animal items below are shown.
            int freeFirstPair = ConstructorController.occupedCellList[0] + ConstructorController.occupedCellList[3];
            int freeSecondPair = ConstructorController.occupedCellList[1] + ConstructorController.occupedCellList[4];

            // Items named objectObject3 or objectObject4 use the first pair's sum; any other name
            // uses the second pair's sum.
            if(this.gameObject.name == "objectObject3" || this.gameObject.name == "objectObject4")
            {                
                // Each animal icon and its price under addObject1Price are toggled together, so a
                // price never shows without its icon.
                if(freeFirstPair > 0)
                {
                    SFun.getChildGameObject(GridOverlay.addLayout, "ic_6_cow").SetActive(true);
                    SFun.getChildGameObject(GridOverlay.addLayout, "ic_7_horse").SetActive(true);                    
                    SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object6Price").SetActive(true);
                    SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object7Price").SetActive(true);
                }
                else
                {
                    SFun.getChildGameObject(GridOverlay.addLayout, "ic_6_cow").SetActive(false);
                    SFun.getChildGameObject(GridOverlay.addLayout, "ic_7_horse").SetActive(false);
                    SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object6Price").SetActive(false);
                    SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object7Price").SetActive(false);
                }
            }
            else
            {
                if (freeSecondPair > 0)
                {
                    SFun.getChildGameObject(GridOverlay.addLayout, "ic_6_cow").SetActive(true);
                    SFun.getChildGameObject(GridOverlay.addLayout, "ic_7_horse").SetActive(true);
                    SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object6Price").SetActive(true);
                    SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object7Price").SetActive(true);
                }
                else
                {
                    SFun.getChildGameObject(GridOverlay.addLayout, "ic_6_cow").SetActive(false);
                    SFun.getChildGameObject(GridOverlay.addLayout, "ic_7_horse").SetActive(false);
                    SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object6Price").SetActive(false);
                    SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object7Price").SetActive(false);
                }
            }

            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory1").SetActive(true);
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory2").SetActive(true);
            
            // With no station on screen, addCategory4 opens at the wide size without the spacing
            // and border checks below.
            if (lastStation == 0)
            {                
                SFun.getChildGameObject(GridOverlay.addLayout, "addCategory4").SetActive(true);
                SFun.getChildGameObject(GridOverlay.addLayout, "addCategory").GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth = GridOverlay.gridConst * 3.5f;
            }
            else
            {                
                // The cell number is taken from the digits of the cell name and compared with the
                // digits of each station's own name.
                int thisCell = int.Parse(Regex.Replace(SFun.getParentGameObject(this.gameObject, 1).name, "[^0-9]", string.Empty));
                bool availableToBuild = true;
                foreach (GameObject station in ConstructorController.onScreenStation)
                {
                    int existedCell = int.Parse(Regex.Replace(station.name, "[^0-9]", string.Empty));
                    // A station blocks every cell less than 8 away on either side. For example, a
                    // station at 10 blocks cells 3 to 17, while cell 18 passes. The loop breaks at
                    // the first conflict, so the else branch cannot re-enable building.
                    if (thisCell < existedCell + 8 && thisCell > existedCell - 8)
                    {
                        availableToBuild = false; break;
                    }
                    else
                    {
                        availableToBuild = true;
                    }
                }
                if (availableToBuild && thisCell > 2 && thisCell < GridOverlay.countGrid - 2)
                {
                    // With no objects on screen, the menu opens without consulting stationRoom.
                    if (lastObject == 0)
                    {
                        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory").GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth = GridOverlay.gridConst * 3.5f;
                        SFun.getChildGameObject(GridOverlay.addLayout, "addCategory4").SetActive(true);
                    }
                    else
                    {
                        // Thresholds step up the station options: a room of 2 shows the first
                        // option, 3 adds the second and 4 or more adds the third. The station2 and
                        // station3 prices are hidden here and switched back on by the larger
                        // thresholds.
                        if(stationRoom > 1)
                        {
                            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory").GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth = GridOverlay.gridConst * 3.5f;
                            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory4").SetActive(true);
                            SFun.getChildGameObject(GridOverlay.addLayout, "addStation1").SetActive(true);
                            SFun.getChildGameObject(GridOverlay.addLayout, "station1Price").SetActive(true);
                            SFun.getChildGameObject(GridOverlay.addLayout, "station2Price").SetActive(false);
                            SFun.getChildGameObject(GridOverlay.addLayout, "station3Price").SetActive(false);
                        }
                        else
                        {
                            // When the room is 1 or less, the station category stays closed even
                            // though spacing and borders allowed it.
                            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory4").SetActive(false);
                        }
                        if(stationRoom > 2)
                        {
                            SFun.getChildGameObject(GridOverlay.addLayout, "addStation2").SetActive(true);
                            SFun.getChildGameObject(GridOverlay.addLayout, "station2Price").SetActive(true);
                        }
                        else
                        {
                            SFun.getChildGameObject(GridOverlay.addLayout, "addStation3").SetActive(false);
                        }
                        // The third option needs more than 3 free half-slots across both
                        // directions.
                        if (stationRoom > 3)
                        {
                            SFun.getChildGameObject(GridOverlay.addLayout, "addStation3").SetActive(true);
                            SFun.getChildGameObject(GridOverlay.addLayout, "station3Price").SetActive(true);
                        }
                        else
                        {                            
                            SFun.getChildGameObject(GridOverlay.addLayout, "addStation3").SetActive(false);
                        }
                    }
                }
            }
        }
        else if (this.tag.Contains("objectObj"))
        {
            // Width is set before the scan here, while the station branch sets it after; either
            // order works because checkOccupedCell does not touch the layout.
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory").GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth = GridOverlay.gridConst * 2.5f;
            checkOccupedCell();
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory1").SetActive(true);
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory2").SetActive(true);
            // Indices 2 and 5 are the forward and backward runs along slots 7/8. The animal items
            // show when either side has at least one free slot.
            if ((ConstructorController.occupedCellList[2] + ConstructorController.occupedCellList[5]) > 0)
            {
                SFun.getChildGameObject(GridOverlay.addLayout, "ic_6_cow").SetActive(true);
                SFun.getChildGameObject(GridOverlay.addLayout, "ic_7_horse").SetActive(true);
                SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object6Price").SetActive(true);
                SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object7Price").SetActive(true);
            }
            else
            {
                SFun.getChildGameObject(GridOverlay.addLayout, "ic_6_cow").SetActive(false);
                SFun.getChildGameObject(GridOverlay.addLayout, "ic_7_horse").SetActive(false);
                SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object6Price").SetActive(false);
                SFun.getChildGameObject(SFun.getChildGameObject(GridOverlay.addLayout, "addObject1Price"), "object7Price").SetActive(false);
            }
        }

        else if (this.tag.Equals("trainObj"))
        {
            // No preferredWidth is set in this or the next two branches, so addCategory keeps the
            // width last assigned to it.
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory5").SetActive(true);
        }
        else if (this.tag.Equals("wagonObj"))
        {
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory6").SetActive(true);
        }
        else if (this.tag.Equals("carriageObj"))
        {
            SFun.getChildGameObject(GridOverlay.addLayout, "addCategory7").SetActive(true);
            // The carriage index is the digits of this item's own name, so "carriage12" gives 12.
            // A name without digits makes int.Parse throw a FormatException.
            ConstructorController.currentCarriage = int.Parse(Regex.Replace(this.gameObject.name, "[^0-9]", string.Empty));
        }
        
    }

    /// <summary>
    /// Slots form a line of halves: cell N's objectObject3 then objectObject4, then cell N+1's 3
    /// and 4, and likewise for the 5/6 and 7/8 lanes. For the clicked half, the method walks up to
    /// five neighbouring halves forward and five backward in each lane it handles, not counting
    /// itself. It counts free halves until the first occupied one.
    /// </summary>
    void checkOccupedCell()
    {
        string thisCell = SFun.getParentGameObject(this.gameObject, 1).name;
        // The cell number comes from stripping every non-digit, so "gridCell12" gives 12; any other
        // digit in the name is joined into the number.
        int thisCellNum = int.Parse(Regex.Replace(thisCell, "[^0-9]", string.Empty));

        // Neighbour numbers may fall outside the grid, but a key is only built from them behind
        // the bound checks below.
        int cellBack1 = thisCellNum - 1;
        int cellForward1 = thisCellNum + 1;
        int cellBack2 = thisCellNum - 2;
        int cellForward2 = thisCellNum + 2;
        int cellBack3 = thisCellNum - 3;
        int cellForward3 = thisCellNum + 3;
                              
        // Counts start at zero, so a name outside objectObject3 to objectObject8, or a lane not
        // handled for this name, reports zero.
        int CountForward1 = 0;
        int CountForward2 = 0;
        int CountForward3 = 0;

        int CountBackward1 = 0;
        int CountBackward2 = 0;
        int CountBackward3 = 0;

        // Names 3 and 5 both fill lanes 3/4 and 5/6, so clicking either first half gives
        // CountForward1 and CountForward2.
        if (this.gameObject.name.Equals("objectObject3") || this.gameObject.name.Equals("objectObject5"))
        {
            List<string> occupedCell = new List<string>();
            // Bound checks drop keys past the grid end. For example, with countGrid 10 and cell 8,
            // the keys for cell 8 and cell 9 are kept and those for cell 10 are dropped, so the
            // count is at most 3.
            if(thisCellNum <= GridOverlay.countGrid - 1)
            {
                // This key uses the parent's name directly while the others rebuild "gridCell"
                // plus a number. They line up only when the parent is named exactly "gridCell"
                // followed by its number.
                occupedCell.Add(thisCell + "_objectObject4");
            }

            if (thisCellNum <= GridOverlay.countGrid - 2)
            {
                occupedCell.Add("gridCell" + cellForward1 + "_objectObject3"); occupedCell.Add("gridCell" + cellForward1 + "_objectObject4");
            }

            if (thisCellNum <= GridOverlay.countGrid - 3)
            {
                occupedCell.Add("gridCell" + cellForward2 + "_objectObject3"); occupedCell.Add("gridCell" + cellForward2 + "_objectObject4");
            }
 
            // Counting stops at the first occupied key, so the count is a contiguous free run. For
            // example, at cell 5 with "gridCell6_objectObject4" occupied, the walk counts
            // gridCell5_objectObject4 and gridCell6_objectObject3, then stops at 2.
            foreach (string cell in occupedCell)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountForward1 += 1;
                }
                else
                {
                    break;
                }
            }

            List<string> occupedCell1 = new List<string>();
            if (thisCellNum <= GridOverlay.countGrid - 1)
            {
                occupedCell1.Add(thisCell + "_objectObject6");
            }

            if (thisCellNum <= GridOverlay.countGrid - 2)
            {
                occupedCell1.Add("gridCell" + cellForward1 + "_objectObject5"); occupedCell1.Add("gridCell" + cellForward1 + "_objectObject6");
            }

            if (thisCellNum <= GridOverlay.countGrid - 3)
            {
                occupedCell1.Add("gridCell" + cellForward2 + "_objectObject5"); occupedCell1.Add("gridCell" + cellForward2 + "_objectObject6");
            }
   
            foreach (string cell in occupedCell1)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountForward2 += 1;
                }
                else
                {
                    break;
                }
            }
        }

        else if (this.gameObject.name.Equals("objectObject4") || this.gameObject.name.Equals("objectObject6"))
        {
            // From a second half, the forward walk starts at the next cell's first half and
            // reaches one half into cell N+3, which keeps the window at five halves.
            List<string> occupedCell = new List<string>();
            
            if (thisCellNum <= GridOverlay.countGrid - 2)
            {
                occupedCell.Add("gridCell" + cellForward1 + "_objectObject3"); occupedCell.Add("gridCell" + cellForward1 + "_objectObject4");
            }

            if (thisCellNum <= GridOverlay.countGrid - 3)
            {
                occupedCell.Add("gridCell" + cellForward2 + "_objectObject3"); occupedCell.Add("gridCell" + cellForward2 + "_objectObject4");
            }

            if (thisCellNum <= GridOverlay.countGrid - 4)
            {
                occupedCell.Add("gridCell" + cellForward3 + "_objectObject3");
            }

            foreach (string cell in occupedCell)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountForward1 += 1;
                }
                else
                {
                    break;
                }
            }

            List<string> occupedCell1 = new List<string>();

            if (thisCellNum <= GridOverlay.countGrid - 2)
            {
                occupedCell1.Add("gridCell" + cellForward1 + "_objectObject5"); occupedCell1.Add("gridCell" + cellForward1 + "_objectObject6");
            }

            if (thisCellNum <= GridOverlay.countGrid - 3)
            {
                occupedCell1.Add("gridCell" + cellForward2 + "_objectObject5"); occupedCell1.Add("gridCell" + cellForward2 + "_objectObject6");
            }

            if (thisCellNum <= GridOverlay.countGrid - 4)
            {
                occupedCell1.Add("gridCell" + cellForward3 + "_objectObject5");
            }

            foreach (string cell in occupedCell1)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountForward2 += 1;
                }
                else
                {
                    break;
                }
            }
        }

        else if (this.gameObject.name.Equals("objectObject7"))
        {
            // The 7/8 lane only fills CountForward3; lanes 3/4 and 5/6 stay zero for this name.
            List<string> occupedCell = new List<string>();

            if (thisCellNum <= GridOverlay.countGrid - 1)
            {
                occupedCell.Add(thisCell + "_objectObject8");
            }

            if (thisCellNum <= GridOverlay.countGrid - 2)
            {
                occupedCell.Add("gridCell" + cellForward1 + "_objectObject7"); occupedCell.Add("gridCell" + cellForward1 + "_objectObject8");
            }

            if (thisCellNum <= GridOverlay.countGrid - 3)
            {
                occupedCell.Add("gridCell" + cellForward2 + "_objectObject7"); occupedCell.Add("gridCell" + cellForward2 + "_objectObject8");
            }

            foreach (string cell in occupedCell)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountForward3 += 1;
                }
                else
                {
                    break;
                }
            }
        }

        else if (this.gameObject.name.Equals("objectObject8"))
        {
            List<string> occupedCell = new List<string>();

            if (thisCellNum <= GridOverlay.countGrid - 2)
            {
                occupedCell.Add("gridCell" + cellForward1 + "_objectObject7"); occupedCell.Add("gridCell" + cellForward1 + "_objectObject8");
            }

            if (thisCellNum <= GridOverlay.countGrid - 3)
            {
                occupedCell.Add("gridCell" + cellForward2 + "_objectObject7"); occupedCell.Add("gridCell" + cellForward2 + "_objectObject8");
            }

            if (thisCellNum <= GridOverlay.countGrid - 4)
            {
                occupedCell.Add("gridCell" + cellForward3 + "_objectObject7");
            }

            foreach (string cell in occupedCell)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountForward3 += 1;
                }
                else
                {
                    break;
                }
            }
        }

        // The backward walk is a separate chain and lists halves in reverse order, the second half
        // of each earlier cell before its first half.
        if (this.gameObject.name.Equals("objectObject3") || this.gameObject.name.Equals("objectObject5"))
        {
            List<string> occupedCell2 = new List<string>();
            // Requiring at least 1 keeps cellBack1 from being negative, so cell 0 gets no backward
            // keys from a first half.
            if (thisCellNum >= 1)
            {
                occupedCell2.Add("gridCell" + cellBack1 + "_objectObject4"); occupedCell2.Add("gridCell" + cellBack1 + "_objectObject3");
            }

            if (thisCellNum >= 2)
            {
                occupedCell2.Add("gridCell" + cellBack2 + "_objectObject4"); occupedCell2.Add("gridCell" + cellBack2 + "_objectObject3");
            }
            if (thisCellNum >= 3)
            {
                occupedCell2.Add("gridCell" + cellBack3 + "_objectObject4");
            }

            foreach (string cell in occupedCell2)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountBackward1 += 1;
                }
                else
                {
                    break;
                }
            }

            List<string> occupedCell3 = new List<string>();
            if (thisCellNum >= 1)
            {
                occupedCell3.Add("gridCell" + cellBack1 + "_objectObject6"); occupedCell3.Add("gridCell" + cellBack1 + "_objectObject5");
            }

            if (thisCellNum >= 2)
            {
                occupedCell3.Add("gridCell" + cellBack2 + "_objectObject6"); occupedCell3.Add("gridCell" + cellBack2 + "_objectObject5");
            }
            if (thisCellNum >= 3)
            {
                occupedCell3.Add("gridCell" + cellBack3 + "_objectObject6");
            }

            foreach (string cell in occupedCell3)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountBackward2 += 1;
                }
                else
                {
                    break;
                }
            }
        }

        else if (this.gameObject.name.Equals("objectObject4") || this.gameObject.name.Equals("objectObject6"))
        {
            List<string> occupedCell = new List<string>();
            if (thisCellNum >= 0)
            {
                // From a second half, the nearest half behind is the same cell's first half, so it
                // is checked before the earlier cells.
                occupedCell.Add(thisCell + "_objectObject3");
            }

            if (thisCellNum >= 1)
            {
                occupedCell.Add("gridCell" + cellBack1 + "_objectObject4"); occupedCell.Add("gridCell" + cellBack1 + "_objectObject3");
            }

            if (thisCellNum >= 2)
            {
                occupedCell.Add("gridCell" + cellBack2 + "_objectObject4"); occupedCell.Add("gridCell" + cellBack2 + "_objectObject3");
            }

            foreach (string cell in occupedCell)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountBackward1 += 1;
                }
                else
                {
                    break;
                }
            }

            List<string> occupedCell1 = new List<string>();
            if (thisCellNum >= 0)
            {
                occupedCell1.Add(thisCell + "_objectObject5");
            }

            if (thisCellNum >= 1)
            {
                occupedCell1.Add("gridCell" + cellBack1 + "_objectObject6"); occupedCell1.Add("gridCell" + cellBack1 + "_objectObject5");
            }

            if (thisCellNum >= 2)
            {
                occupedCell1.Add("gridCell" + cellBack2 + "_objectObject6"); occupedCell1.Add("gridCell" + cellBack2 + "_objectObject5");
            }

            foreach (string cell in occupedCell1)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountBackward2 += 1;
                }
                else
                {
                    break;
                }
            }
        }

        else if (this.gameObject.name.Equals("objectObject7"))
        {
            List<string> occupedCell = new List<string>();

            if (thisCellNum >= 1)
            {
                occupedCell.Add("gridCell" + cellBack1 + "_objectObject8"); occupedCell.Add("gridCell" + cellBack1 + "_objectObject7");
            }

            if (thisCellNum >= 2)
            {
                occupedCell.Add("gridCell" + cellBack2 + "_objectObject8"); occupedCell.Add("gridCell" + cellBack2 + "_objectObject7");
            }

            if (thisCellNum >= 3)
            {
                occupedCell.Add("gridCell" + cellBack3 + "_objectObject8");
            }

            foreach (string cell in occupedCell)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountBackward3 += 1;
                }
                else
                {
                    break;
                }
            }
        }

        else if (this.gameObject.name.Equals("objectObject8"))
        {

            List<string> occupedCell = new List<string>();
            if (thisCellNum >= 0)
            {
                occupedCell.Add(thisCell + "_objectObject7");
            }

            if (thisCellNum >= 1)
            {
                occupedCell.Add("gridCell" + cellBack1 + "_objectObject8"); occupedCell.Add("gridCell" + cellBack1 + "_objectObject7");
            }

            if (thisCellNum >= 2)
            {
                occupedCell.Add("gridCell" + cellBack2 + "_objectObject8"); occupedCell.Add("gridCell" + cellBack2 + "_objectObject7");
            }

            foreach (string cell in occupedCell)
            {
                if (!ConstructorController.occupedGridList.Contains(cell))
                {
                    CountBackward3 += 1;
                }
                else
                {
                    break;
                }
            }
        }

        // The six counts are written in a fixed order: forward 1, 2, 3, then backward 1, 2, 3.
        // checkButtons reads them by position 0 to 5, so changing this order changes which menu
        // items appear.
        ConstructorController.occupedCellList.Clear();
        ConstructorController.occupedCellList.Add(CountForward1);
        ConstructorController.occupedCellList.Add(CountForward2);
        ConstructorController.occupedCellList.Add(CountForward3);

        ConstructorController.occupedCellList.Add(CountBackward1);
        ConstructorController.occupedCellList.Add(CountBackward2);
        ConstructorController.occupedCellList.Add(CountBackward3);
    }
}
