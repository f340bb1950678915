/*
 * Lets a UI block be dragged across the construction grid in edit mode. It snaps the block to
 * whole gridConst cells and renames it so the number and side tags in its name follow the cell it
 * sits on. Pointer-down and begin-drag record the start state, and each drag event moves the block
 * through setCurrentPosition. Pointer-up either snaps the block back to its start position and
 * name when a collision is flagged, or commits the final name through setStopPosition. Blocks
 * tagged fixedObject never move; their drags go to the GridOverlay two levels up, which scrolls
 * the grid instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GridObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Pointer position at the start of the gesture; drag displacement is measured from it.
    /// </summary>
    Vector2 offset;
    /// <summary>
    /// Block position at the start of the gesture; snapped moves are added to it and a rejected
    /// drop returns here.
    /// </summary>
    Vector2 startPos;
    /// <summary>
    /// Last position applied during the drag, compared with the next candidate to tell which way a
    /// blocked station is being pushed.
    /// </summary>
    Vector2 oldPos;

    /// <summary>
    /// True while the block overlaps something or sits in a forbidden row; pointer-up reads it to
    /// decide between reverting and committing.
    /// </summary>
    bool collisionObject;

    /// <summary>
    /// Whole cells moved horizontally from startPos, truncated toward zero; setStopPosition turns
    /// this into the new name.
    /// </summary>
    int countOffsetX;
    int countOffsetY;

    int newGridNum;

    int startGridNum;
    /// <summary>
    /// The name with every digit removed; setCurrentPosition may swap its row prefix during a drag.
    /// </summary>
    string objectName;

    string startName;

    /// <summary>
    /// OnBeginDrag(PointerEventData eventData);
    /// Called by a BaseInputModule before a drag is started.
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        // A fixed block does not move, so the drag is handed to the grid and the whole view
        // scrolls.
        if (!this.tag.Equals("fixedObject"))
        {
            // This also runs outside edit mode and after OnPointerDown in the same gesture, so
            // offset and startPos are captured again at the drag start.
            setStartPosition(eventData.position);
        }
        else
        {
            //Выбираем родителя у родителя(grid)
            var parentObj = SFun.getParentGameObject(this.gameObject, 2);
            // startScroll records the pointer and scroll position that moveScroll later measures
            // from, so it must come first.
            parentObj.GetComponent<GridOverlay>().startScroll(eventData.position);

        }
    }

    /// <summary>
    /// OnDrag(PointerEventData eventData);
    /// Called by a BaseInputModule when a drag is occurring.
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (!this.tag.Equals("fixedObject"))
        {
            // Called for every drag event; setCurrentPosition itself checks edit mode before
            // moving anything.
            setCurrentPosition(eventData.position);
        }
        else
        {
            //Выбираем родителя у родителя(grid)
            var parentObj = SFun.getParentGameObject(this.gameObject, 2);
            parentObj.GetComponent<GridOverlay>().moveScroll(eventData.position);
        }
    }

    /// <summary>
    /// OnEndDrag(PointerEventData eventData);
    /// /// Called by a BaseInputModule when a drag is ended.
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ConstructorController.resetButtons();

        // Only movable blocks in edit mode record a start state; any other press only resets the
        // buttons.
        if (ConstructorController.editModeActive && !this.tag.Equals("fixedObject"))
        {
            gameObject.GetComponent<Image>().color = SFun.HexToColor(GridOverlay.greenColor);
            setStartPosition(eventData.position);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (ConstructorController.editModeActive && !this.tag.Equals("fixedObject"))
        {
            gameObject.GetComponent<Image>().color = SFun.HexToColor(GridOverlay.greenColor);

            // A flagged collision rejects the whole move: position, name and the shared current
            // position name go back to the values setStartPosition captured.
            if (collisionObject)
            {
                transform.position = startPos;
                gameObject.name = startName;

                ConstructorController.currentPositionName = startName;

                collisionObject = false;
            }
            else
            {
                // Recomputed from where the block was left, e.g. gridConst 50 and 150 units right
                // of start gives 3.
                countOffsetX = (int)((transform.position.x - startPos.x) / GridOverlay.gridConst);
                setStopPosition();
            }

            // Published in both branches, so ConstructorController sees false after a revert.
            ConstructorController.collisionObject = collisionObject;
        }
    }


    public void OnCollisionEnter2D(Collision2D coll)
    {
        collisionObject = true;
        ConstructorController.collisionObject = collisionObject;
    }

    public void OnCollisionStay2D(Collision2D coll)
    {
        collisionObject = true;
        ConstructorController.collisionObject = collisionObject;

        // While the overlap lasts, this block is painted redColor and the other object
        // fullAlphaColor.
        GetComponent<Image>().color = SFun.HexToColor(GridOverlay.redColor);

        coll.gameObject.GetComponent<Image>().color = SFun.HexToColor(GridOverlay.fullAlphaColor);
    }

    public void OnCollisionExit2D(Collision2D coll)
    {
        // Any exit clears the flag; an overlap that still continues sets it again on its next
        // OnCollisionStay2D call.
        collisionObject = false;
        ConstructorController.collisionObject = collisionObject;

        gameObject.GetComponent<Image>().color = SFun.HexToColor(GridOverlay.greenColor);

        coll.gameObject.GetComponent<Image>().color = SFun.HexToColor(GridOverlay.fullAlphaColor);
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Snapshot taken at press and again at drag start; the drag and drop rules all compare against
    /// these values.
    /// </summary>
    void setStartPosition(Vector2 inputPos)
    {

        offset = new Vector2(inputPos.x, inputPos.y);
        startPos = transform.position;
        oldPos = startPos;
        startName = gameObject.name;

        collisionObject = false;

        countOffsetX = 0;
        countOffsetY = 0;

        // Only a gesture that starts while lastStationPos is still zero stores its position; later
        // calls leave it.
        if (GridOverlay.lastStationPos == Vector3.zero)
        {
            GridOverlay.lastStationPos = transform.position;
        }

        //выбираем значемое белым, т.е. номер в имени объекта
        startGridNum = int.Parse(System.Text.RegularExpressions.Regex.Replace(gameObject.name, @"[^0-9]", string.Empty));

        //Получаем имя объекта без числа в конце (например left_rail_),
        //чтобы к нему сложить новое число
        objectName = System.Text.RegularExpressions.Regex.Replace(gameObject.name, @"[0-9]", string.Empty);

        // Both values above come from the name. For left_rail_12, startGridNum is 12 and
        // objectName is left_rail_. Digits found in two places are joined into one number. A name
        // with no digits makes int.Parse throw a FormatException. newGridNum starts equal to
        // startGridNum, so a drag with no horizontal move keeps the old number.
        newGridNum = startGridNum;
    }

    /// <summary>
    /// Every two cells of horizontal travel change the number by one, and a rightward move lowers
    /// it. An odd count switches the block between its left_ and right_ form.
    /// </summary>
    void setStopPosition()
    {

        // Integer division truncates toward zero: with startGridNum 10, an offset of 3 gives 9 and
        // an offset of -3 gives 11.
        newGridNum = startGridNum - (countOffsetX / 2);


        if ((countOffsetX % 2) == 0)
        {
            gameObject.name = objectName + newGridNum;

            

        }
        else
        {
            // Odd leftward move: left_ becomes right_ one number higher, right_ becomes left_ at
            // the same number. For example, left_ at 10 moved -3 gives right_ 12, and right_ at 10
            // moved -1 gives left_ 10.
            if (countOffsetX < 0)
            {
                if (objectName.Contains("left_"))
                {
                    newGridNum++;

                    gameObject.name = objectName.Replace("left_", "right_") + newGridNum;
                }
                else
                {
                    gameObject.name = objectName.Replace("right_", "left_") + newGridNum;
                }
            }
            else
            {
                // Odd rightward move: left_ becomes right_ at the same number, right_ becomes
                // left_ one lower. For example, right_ at 10 moved +1 gives left_ 9.
                if (objectName.Contains("left_"))
                {
                    gameObject.name = objectName.Replace("left_", "right_") + newGridNum;

                }
                else
                {
                    newGridNum--;

                    gameObject.name = objectName.Replace("right_", "left_") + newGridNum;
                }
            }

            
        }

        // Published on every drag event as well as on drop.
        ConstructorController.currentPositionName = gameObject.name;

    }

    void setCurrentPosition (Vector2 inputPos)
	{
		// Pointer displacement since the gesture began. The next step rounds it to whole cells and
		// adds it to startPos, so with gridConst 50 a displacement of (73, -20) becomes startPos +
		// (50, 0).
		Vector3 newPos = new Vector3 (inputPos.x - offset.x, inputPos.y - offset.y, 0);

        //Перемещаем блоки по сетке, в зависимости от размера GridOverlay.gridConst
        newPos = new Vector3(Mathf.Round(newPos.x / GridOverlay.gridConst) * GridOverlay.gridConst + startPos.x, Mathf.Round(newPos.y / GridOverlay.gridConst) * GridOverlay.gridConst + startPos.y, 0);

        if (ConstructorController.editModeActive && !this.tag.Equals("fixedObject"))
        {
            if (gameObject.name.Contains("stationObj"))
            {
                // Stations stay on their start row and only slide sideways.
                newPos.y = startPos.y;
            }


            countOffsetY = (int)((transform.position.y - startPos.y) / GridOverlay.gridConst);


            // These row checks read transform.position, which still holds the position applied on
            // the previous drag event, not newPos.
            if (gameObject.name.Contains("objectObj"))
            {
                // Heights above 6 cells or below 2 cells, and heights between 3 and 4 cells, are
                // refused. Each of these sets the collision flag, so a drop there is reverted.
                if ((transform.position.y > (6 * GridOverlay.gridConst)) || (transform.position.y < (2 * GridOverlay.gridConst)))
                {
                    collisionObject = true;
                    GetComponent<Image>().color = SFun.HexToColor(GridOverlay.redColor);
                }
                else if ((transform.position.y > (3 * GridOverlay.gridConst)) && (transform.position.y < (4 * GridOverlay.gridConst)))
                {
                    collisionObject = true;
                    GetComponent<Image>().color = SFun.HexToColor(GridOverlay.redColor);
                }
                else
                {
                    // The block turns greenColor only if no collision was flagged before. The flag
                    // is then cleared either way, until the next OnCollisionStay2D sets it again.
                    if (!collisionObject)
                    {
                        GetComponent<Image>().color = SFun.HexToColor(GridOverlay.greenColor);
                    }

                    collisionObject = false;

                }


                // Row bands rename the object: 5–6 cells gives toptop_, 4–5 gives topbottom_, 2–3
                // gives bottombottom_. objectName itself changes, so later setStopPosition calls
                // use the new prefix. A height exactly on a multiple of gridConst falls in no band
                // and keeps the name.
                if ((transform.position.y > (5 * GridOverlay.gridConst)) && (transform.position.y < (6 * GridOverlay.gridConst)))
                {
                    if (objectName.Contains("bottombottom_"))
                    {
                        objectName = objectName.Replace("bottombottom_", "toptop_");
                        gameObject.name = objectName + newGridNum;
                    }
                    else if (objectName.Contains("topbottom_"))
                    {
                        objectName = objectName.Replace("topbottom_", "toptop_");
                        gameObject.name = objectName + newGridNum;
                    }
                }
                else if ((transform.position.y > (4 * GridOverlay.gridConst)) && (transform.position.y < (5 * GridOverlay.gridConst)))
                {
                    if (objectName.Contains("bottombottom_"))
                    {
                        objectName = objectName.Replace("bottombottom_", "topbottom_");
                        gameObject.name = objectName + newGridNum;
                    }
                    else if (objectName.Contains("toptop_"))
                    {
                        objectName = objectName.Replace("toptop_", "topbottom_");
                        gameObject.name = objectName + newGridNum;
                    }
                }
                else if ((transform.position.y > (2 * GridOverlay.gridConst)) && (transform.position.y < (3 * GridOverlay.gridConst)))
                {
                    if (objectName.Contains("topbottom_"))
                    {
                        objectName = objectName.Replace("topbottom_", "bottombottom_");
                        gameObject.name = objectName + newGridNum;
                    }
                    else if (objectName.Contains("toptop_"))
                    {
                        objectName = objectName.Replace("toptop_", "bottombottom_");
                    }

                    // Written for every object in the 2–3 band, which also covers the toptop_ case
                    // above.
                    gameObject.name = objectName + newGridNum;

                }

            }

            ConstructorController.collisionObject = collisionObject;

            // Taken from the previously applied position, so the name set by setStopPosition below
            // trails this call's move by one event.
            countOffsetX = (int)((transform.position.x - startPos.x) / GridOverlay.gridConst);

            bool moveStation = true;
            bool isRight = true;
            // A station is held back when its number is within 8 of any station in
            // ConstructorController.onScreenStation; the loop stops at the first such station.
            if (gameObject.name.Contains("stationObj"))
            {


                int currentNum = System.Int32.Parse(System.Text.RegularExpressions.Regex.Replace(gameObject.name, @"[^0-9]", string.Empty));

                foreach (var item in ConstructorController.onScreenStation)
                {
                    int itemNum = System.Int32.Parse(System.Text.RegularExpressions.Regex.Replace(item.name, @"[^0-9]", string.Empty));

                    // Example: a station numbered 20 blocks 13 to 27, while 28 and above or 12 and
                    // below are free.
                    int maxNum = itemNum + 8;
                    int minNum = itemNum - 8;

                    if (currentNum >= maxNum || currentNum <= minNum)
                    {
                        moveStation = true;
                    }
                    else
                    {
                        moveStation = false;

                        int rightDelta = maxNum - currentNum;
                        int leftDelta = currentNum - minNum;

                        Debug.Log("limits: " + rightDelta +" "+ leftDelta);

                        // leftDelta exceeds 8 exactly when currentNum is above itemNum: 23 against
                        // 20 gives 11 and isRight, 17 gives 5 and not isRight.
                        if (leftDelta > 8)
                        {
                            isRight = true;
                        }
                        else
                        {
                            isRight = false;
                        }

                        

                        break;
                    }

                    

                    
                }

            }
            

            // A blocked station may only move so that its number moves further from the
            // neighbour's, since moving left raises the number. An isRight station may therefore
            // only go left and the other only right; any other move keeps the current x.
            if (!moveStation)
            {
                if (isRight)
                {
                    if (newPos.x < oldPos.x)
                    {
                        moveStation = false;
                    }
                    else
                    {
                        newPos.x = transform.position.x;
                    }
                }
                else
                {
                    if (newPos.x > oldPos.x)
                    {
                        moveStation = false;
                    }
                    else
                    {
                        newPos.x = transform.position.x;
                    }
                }
                
            }


            Debug.Log("moveStation: " + moveStation);

           setStopPosition();

            // At the grid ends, left_ and right_ blocks cannot go further: a gridCell0 block
            // cannot move right and a gridCell(countGrid - 1) block cannot move left.
            if (gameObject.name.Contains("gridCell0"))
            {
                if (gameObject.name.Contains("left_") || gameObject.name.Contains("right_"))
                {
                    if (newPos.x > transform.position.x)
                    {
                        newPos.x = transform.position.x;
                    }
                }

            }

            if (gameObject.name.Contains("gridCell" + (GridOverlay.countGrid - 1)))
            {
                if (gameObject.name.Contains("left_") || gameObject.name.Contains("right_"))
                {
                    if (newPos.x < transform.position.x)
                    {
                        newPos.x = transform.position.x;
                    }
                }

            }

            // A flagged block above the top limit may not rise and one below the bottom limit may
            // not sink, so it can only be dragged back toward the allowed rows.
            if ((transform.position.y > (6 * GridOverlay.gridConst)) && (collisionObject))
            {
                if (newPos.y > transform.position.y)
                {
                    newPos.y = transform.position.y;
                }

            }

            if ((transform.position.y < (2 * GridOverlay.gridConst)) && (collisionObject))
            {
                if (newPos.y < transform.position.y)
                {
                    newPos.y = transform.position.y;
                }

            }

            transform.position = newPos;
            // Kept for the next event's station direction test.
            oldPos = newPos;
        }

	}

}
