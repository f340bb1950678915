/*
 * Builds and saves a grid-based railway scene on a Unity UI layer. Once GridOverlay.objectsLayer
 * exists, it rebuilds rails, scenery and stations from numbered JSON records in PlayerPrefs, or on
 * a first run buys a starter layout with a temporary balance. Placing an item runs through
 * addObject, which charges via buyObject and creates a tinted preview at activeGameObject, then
 * through fixGameObject, which lists it, records the grid slots it covers and appends its record.
 * The train's engine, wagon and six carriage slots live in one JSON string that addObjectTrain
 * rewrites and checkTrain draws, sizes and positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using System;

/// <summary>
/// The static lists and flags below are public and outlive any one instance; nothing in this class
/// fills occupedCellList or sets collisionObject, so any values they hold are set outside it.
/// </summary>
public class ConstructorController : MonoBehaviour {
    /// <summary>
    /// Rails in placement order, filled by addObject and addStartObject. The last entry positions
    /// endStop, and Count serves as the number of rail pieces when checkTrain and checkTrainScroll
    /// turn camera Z into rail pieces.
    /// </summary>
    public static List<GameObject> onScreenRailway = new List<GameObject> ();
    /// <summary>
    /// Stations that have been fixed or loaded; resetColors restores their tint along with the
    /// other lists.
    /// </summary>
    public static List<GameObject> onScreenStation = new List<GameObject> ();
    /// <summary>
    /// Fixed or loaded scenery objects from both object categories.
    /// </summary>
    public static List<GameObject> onScreenObjects = new List<GameObject> ();
    /// <summary>
    /// Slot names of the form gridCellN_objectObjectM claimed by fixed stations and scenery.
    /// fixGameObject appends to it and rewrites it whole to PlayerPrefs as a JSON object keyed
    /// item0, item1 and so on; appended names are not compared with existing ones.
    /// </summary>
    public static List<string> occupedGridList = new List<string> ();

    /// <summary>
    /// Indexed by the digits of an item name, so objectObjOne4 uses entry 4; category one needs ten
    /// entries to match objectsOneCost and category two three.
    /// </summary>
    public List<Sprite> objectSpritesCategory1 = new List<Sprite> ();
    public List<Sprite> objectSpritesCategory2 = new List<Sprite> ();
    /// <summary>
    /// Entries 0 to 2 serve stationObj0 to stationObj2 and must line up with stationCost.
    /// </summary>
    public List<Sprite> stationSprites = new List<Sprite> ();

    /// <summary>
    /// Indexed directly by the numbers kept in the constructorTrain record for the engine, wagon
    /// and each carriage slot.
    /// </summary>
    public List<Sprite> objectTrainSprites = new List<Sprite> ();
    public List<Sprite> objectCarriageSprites = new List<Sprite> ();
    public List<Sprite> objectWagonSprites = new List<Sprite> ();


    /// <summary>
    /// Slot chosen for the next placement. addObject does nothing while it is null and sets it back
    /// to null when done, so each placement needs a fresh selection; its parent's name supplies the
    /// grid cell number.
    /// </summary>
    public static GameObject activeGameObject = null;
    /// <summary>
    /// Free-cell counts for the chosen slot, read only by addObject; their layout is described
    /// there.
    /// </summary>
    public static List<int> occupedCellList = new List<int> ();

    /// <summary>
    /// Prefab cloned for every placed item; the code expects a RectTransform, a BoxCollider2D and
    /// an Image on it.
    /// </summary>
    public GameObject objectObject;
    public GameObject railwayScreen;
    public GameObject gameScreen;
    public GameObject watchAds;
    public GameObject gameMenu;
    public GameObject mainCam;

    public Sprite railwaySprite;
    public Sprite mainRailSprite;
    public Sprite notActiveImage;

    /// <summary>
    /// Price tables filled once the saved scene is loaded. Each index matches the digit in the item
    /// name, except trainCost and coalCost, which addObjectTrain reads at the item number minus
    /// one.
    /// </summary>
    List<int> stationCost = new List<int> ();
    List<int> objectsOneCost = new List<int> ();
    List<int> objectsTwoCost = new List<int> ();
    List<int> trainCost = new List<int> ();
    List<int> wagonCost = new List<int> ();
    List<int> coalCost = new List<int> ();

    /// <summary>
    /// Preview created by addObject and finished by fixGameObject, which sets it back to null.
    /// </summary>
    GameObject newGridCell;
    /// <summary>
    /// Item name with its digits removed for non-rail items, such as objectObjOne; fixGameObject
    /// uses it to choose the list and the slot bookkeeping.
    /// </summary>
    string activeObjectName;
    /// <summary>
    /// Name exactly as passed to addObject, digits kept, such as objectObjOne4; it is saved as
    /// objectName so addStartObject can find the sprite index again.
    /// </summary>
    string saveObjectName;
    /// <summary>
    /// Type 0 to 2 of the last station added; addPosName and the mission checks in fixGameObject
    /// read it after addObject sets it.
    /// </summary>
    int countSprite;
    /// <summary>
    /// Side a station spreads to: 0 toward higher grid cell numbers (shifted left on screen), 2
    /// toward lower ones (shifted right), 1 straddling the chosen slot.
    /// </summary>
    int addStationState;
    /// <summary>
    /// Both values are kept from addObject until addPosName runs; the backward value also picks a
    /// type 1 or type 2 station's offset and slot list when it straddles its slot.
    /// </summary>
    int minTopBottomLeft;
    int minTopBottomRight;

    /// <summary>
    /// Index of the last scenery object added, read by addPosObjectName and the mission checks in
    /// fixGameObject.
    /// </summary>
    int countSpriteObject;
    /// <summary>
    /// For the two-cell pastures (index 5 and 6): 0 spreads to the neighbouring slot on the left of
    /// the screen, 1 to the one on the right.
    /// </summary>
    int addHorseState;

    /// <summary>
    /// Number of coin rewards paid by WatchVideo while this instance lives; nothing in this class
    /// reads it.
    /// </summary>
    public int countShowAd;

    /// <summary>
    /// Carriage slots filled, as last counted by checkTrain; addObjectTrain puts a newly added
    /// carriage into slot countCarriage + 1.
    /// </summary>
    int countCarriage = 1;
    /// <summary>
    /// True until checkTrain first places the train against the screen's right edge.
    /// </summary>
    bool firstTrainStart = true;

    /// <summary>
    /// True only while the first-run layout is being bought, which silences the analytics events
    /// and sounds in buyObject and fixGameObject.
    /// </summary>
    bool onlyStart;

    /// <summary>
    /// While true, fixGameObject returns without doing anything and the preview stays in place.
    /// </summary>
    public static bool collisionObject = false;
    /// <summary>
    /// Carriage slot 1 to 6 selected for an upgrade; 0 or any other value matches no slot in
    /// checkTrain or addObjectTrain.
    /// </summary>
    public static int currentCarriage = 0;
    /// <summary>
    /// True from the moment a preview is created until it is fixed.
    /// </summary>
    public static bool editModeActive = false;
    /// <summary>
    /// Name of the last created item, such as toptop_right_objectObjOne_gridCell4. Because the item
    /// name's digits are stripped, its only digits are the grid cell number that addPosName and
    /// addPosObjectName parse.
    /// </summary>
    public static string currentPositionName;

    /// <summary>
    /// Slot names gathered for the item being fixed; they are copied into occupedGridList and
    /// cleared at the end of each fix.
    /// </summary>
    List<string> posName = new List<string> ();

    /// <summary>
    /// Train's local position with half its width taken off; Vector2.zero means it has not been
    /// captured yet, and later calls of checkTrain subtract the camera-based distance from it.
    /// </summary>
    Vector2 trainPosition = Vector2.zero;
    /// <summary>
    /// Not assigned in this class; checkTrain and checkTrainScroll read only its z.
    /// </summary>
    public static Vector3 lastCamPosition;

    /// <summary>
    /// PlayerPrefs key of the locked item waiting for a video, such as opentree3; empty means the
    /// next completed video pays coins instead.
    /// </summary>
    string openElement = string.Empty;
    // Use this for initialization
    void Start () {
        // All setup depends on GridOverlay, so it runs from the coroutine rather than here.
        StartCoroutine (waitGridOverlay ());
        
    }

    /// <summary>
    /// Polls every half second by starting a fresh coroutine until GridOverlay.objectsLayer is set;
    /// only then can loaded items be parented to it.
    /// </summary>
    IEnumerator waitGridOverlay () {
        yield return new WaitForSeconds (0.5f);
        if (GridOverlay.objectsLayer == null) {
            StartCoroutine (waitGridOverlay ());
        } else {

            // Runs before the first-run branch sets its temporary unlock flags, so those flags do
            // not hide any lock icons when the starter layout is built.
            checkElement ();
            
            //load constructorObject
            for (int i = 0; i < PlayerPrefs.GetInt ("constructorObjectCount"); i++) {
                
                // Each record is a JSON object of strings. The Unicode minus sign is swapped for
                // an ASCII hyphen so that a negative coordinate written with it still passes
                // float.Parse; the sizes skip this step. Objects load first, then rails, then
                // stations.
                var goObjects = Json.Deserialize (PlayerPrefs.GetString ("constructorObject" + i)) as Dictionary<string, object>;
                addStartObject ((string)goObjects ["mainName"], (string)goObjects ["objectTag"], (string)goObjects ["objectName"], float.Parse (((string)goObjects ["posX"]).Replace ("−", "-")), float.Parse (((string)goObjects ["posY"]).Replace ("−", "-")), float.Parse (((string)goObjects ["posZ"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotX"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotY"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotZ"]).Replace ("−", "-")), float.Parse ((string)goObjects ["sizeX"]), float.Parse ((string)goObjects ["sizeY"]));

            }
            //load constructorRailway
            for (int i = 0; i < PlayerPrefs.GetInt ("constructorRailwayCount"); i++) {
               
                // Rails load after objects; addStartObject moves each to sibling index 0, so they
                // draw under everything else, and endStop ends at the last rail loaded.
                var goObjects = Json.Deserialize (PlayerPrefs.GetString ("constructorRailway" + i)) as Dictionary<string, object>;
                addStartObject ((string)goObjects ["mainName"], (string)goObjects ["objectTag"], (string)goObjects ["objectName"], float.Parse (((string)goObjects ["posX"]).Replace ("−", "-")), float.Parse (((string)goObjects ["posY"]).Replace ("−", "-")), float.Parse (((string)goObjects ["posZ"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotX"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotY"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotZ"]).Replace ("−", "-")), float.Parse ((string)goObjects ["sizeX"]), float.Parse ((string)goObjects ["sizeY"]));
            }
            //load constructorStation
            for (int i = 0; i < PlayerPrefs.GetInt ("constructorStationCount"); i++) {
                
                // Stations load last. None of the three loops checks for a missing key, so each
                // stored count must match the records written under it.
                var goObjects = Json.Deserialize (PlayerPrefs.GetString ("constructorStation" + i)) as Dictionary<string, object>;
                addStartObject ((string)goObjects ["mainName"], (string)goObjects ["objectTag"], (string)goObjects ["objectName"], float.Parse (((string)goObjects ["posX"]).Replace ("−", "-")), float.Parse (((string)goObjects ["posY"]).Replace ("−", "-")), float.Parse (((string)goObjects ["posZ"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotX"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotY"]).Replace ("−", "-")), float.Parse (((string)goObjects ["rotZ"]).Replace ("−", "-")), float.Parse ((string)goObjects ["sizeX"]), float.Parse ((string)goObjects ["sizeY"]));

            }
            //load constructorRailwayOccupedGridList

            if (!PlayerPrefs.GetString ("constructorRailwayOccupedGridList").Equals (string.Empty)) {
                // Keys are read as item0 to item(Count−1), so the stored object must use
                // contiguous keys from item0, which is the form fixGameObject writes.
                var occupedObjects = Json.Deserialize (PlayerPrefs.GetString ("constructorRailwayOccupedGridList")) as Dictionary<string, object>;
                for (int i = 0; i < occupedObjects.Count; i++) {
                    occupedGridList.Add ((string)occupedObjects ["item" + i]);
                }
            }


            // Station prices by type: stationObj0 1500, stationObj1 5000, stationObj2 25000.
            stationCost.Add (1500);
            stationCost.Add (5000);
            stationCost.Add (25000);

            // Indexed by the objectObjOne digit, in the order of the names in addObject: Bush1 to
            // Bush3, Cactus1, Cactus2, Pasture1, Pasture2, Tree1 to Tree3; for example
            // objectObjOne6, Pasture2, costs 2000.
            objectsOneCost.Add (200);
            objectsOneCost.Add (600);
            objectsOneCost.Add (1500);
            objectsOneCost.Add (100);
            objectsOneCost.Add (200);
            objectsOneCost.Add (1500);
            objectsOneCost.Add (2000);
            objectsOneCost.Add (200);
            objectsOneCost.Add (300);
            objectsOneCost.Add (1200);

            // Mill 500, Mine 500, MineGold 800, indexed by the objectObjTwo digit.
            objectsTwoCost.Add (500);
            objectsTwoCost.Add (500);
            objectsTwoCost.Add (800);

            // Read at objectNumber − 1, so Train2 (number 1) costs 10000 and Train3 (number 2)
            // costs 50000.
            trainCost.Add (10000);
            trainCost.Add (50000);

            // Read at the carriage number both when adding and when upgrading a carriage: 3000,
            // 10000 and 30000.
            wagonCost.Add (3000);
            wagonCost.Add (10000);
            wagonCost.Add (30000);

            // Read at wagon number − 1, so Wagon2 costs 1000 and Wagon3 costs 10000.
            coalCost.Add (1000);
            coalCost.Add (10000);

            // No saved item of any kind counts as a first run. The balance is raised to 100000 and
            // the seven unlock flags are set so the starter purchases below pass buyObject and
            // skip the video prompts.
            if (PlayerPrefs.GetInt ("constructorObjectCount") == 0 && PlayerPrefs.GetInt ("constructorRailwayCount") == 0 && PlayerPrefs.GetInt ("constructorStationCount") == 0) {
                onlyStart = true;
                PlayerPrefs.SetInt ("allmoney", 100000);
                PlayerPrefs.SetInt ("openbush3", 1);
                PlayerPrefs.SetInt ("opentree3", 1);
                PlayerPrefs.SetInt ("opencactus2", 1);
                PlayerPrefs.SetInt ("opengold3", 1);
                PlayerPrefs.SetInt ("opencow2", 1);
                PlayerPrefs.SetInt ("opentrain3", 1);
                PlayerPrefs.SetInt ("opencarriage3", 1);


                // Thirteen rails on gridCell0 to gridCell12, each through addObject, which fixes
                // rails by itself and charges 100 apiece, 1300 in total.
                for (int i = 0; i < 13; i++) {

                    activeGameObject = railwayScreen.getChildGameObject ("gridCell" + i).getChildGameObject ("railwayObject");
                    addObject ("railwayObj");

                }



                // Non-rail items only get a preview from addObject, so each needs fixGameObject
                // right after to be saved and to claim its slots. If occupedCellList is empty
                // here, the station free counts keep their old values, 0 for the first station,
                // and addObject straddles the slot.
                activeGameObject = railwayScreen.getChildGameObject ("gridCell1").getChildGameObject ("objectObject4");
                addObject ("stationObj0");
                fixGameObject ();

                activeGameObject = railwayScreen.getChildGameObject ("gridCell11").getChildGameObject ("objectObject4");
                addObject ("stationObj0");
                fixGameObject ();
  
  
                
                // The scenery includes Bush3 (objectObjOne2) and Cactus2 (objectObjOne4), which
                // pass the lock checks in addObject only because their flags were set above.
                activeGameObject = railwayScreen.getChildGameObject ("gridCell3").getChildGameObject ("objectObject3");
                addObject ("objectObjOne0");
                fixGameObject ();
                activeGameObject = railwayScreen.getChildGameObject ("gridCell3").getChildGameObject ("objectObject6");
                addObject ("objectObjOne0");
                fixGameObject ();
  
  
                activeGameObject = railwayScreen.getChildGameObject ("gridCell4").getChildGameObject ("objectObject8");
                addObject ("objectObjOne1");
                fixGameObject ();
                activeGameObject = railwayScreen.getChildGameObject ("gridCell6").getChildGameObject ("objectObject5");
                addObject ("objectObjOne1");
                fixGameObject ();
                activeGameObject = railwayScreen.getChildGameObject ("gridCell7").getChildGameObject ("objectObject5");
                addObject ("objectObjOne0");
                fixGameObject ();
  
                activeGameObject = railwayScreen.getChildGameObject ("gridCell4").getChildGameObject ("objectObject7");
                addObject ("objectObjOne4");
                fixGameObject ();
                activeGameObject = railwayScreen.getChildGameObject ("gridCell5").getChildGameObject ("objectObject4");
                addObject ("objectObjOne2");
                fixGameObject ();
  
                activeGameObject = railwayScreen.getChildGameObject ("gridCell7").getChildGameObject ("objectObject6");
                addObject ("objectObjOne0");
                fixGameObject ();
                activeGameObject = railwayScreen.getChildGameObject ("gridCell8").getChildGameObject ("objectObject7");
                addObject ("objectObjOne4");
                fixGameObject ();
  
  
                activeGameObject = railwayScreen.getChildGameObject ("gridCell10").getChildGameObject ("objectObject4");
                addObject ("objectObjOne4");
                fixGameObject ();
                activeGameObject = railwayScreen.getChildGameObject ("gridCell10").getChildGameObject ("objectObject5");
                addObject ("objectObjOne2");
                fixGameObject ();
                
                activeGameObject = railwayScreen.getChildGameObject ("gridCell11").getChildGameObject ("objectObject7");
                addObject ("objectObjOne4");
                fixGameObject ();
  
                activeGameObject = railwayScreen.getChildGameObject ("gridCell11").getChildGameObject ("objectObject8");
                addObject ("objectObjOne2");
                fixGameObject ();
              
                // The flags return to 0, so these items stay locked for the player even though
                // copies are already on the map.
                PlayerPrefs.SetInt ("openbush3", 0);
                PlayerPrefs.SetInt ("opentree3", 0);
                PlayerPrefs.SetInt ("opencactus2", 0);
                PlayerPrefs.SetInt ("opengold3", 0);
                PlayerPrefs.SetInt ("opencow2", 0);
                PlayerPrefs.SetInt ("opentrain3", 0);
                PlayerPrefs.SetInt ("opencarriage3", 0);
  
                // Whatever the starter purchases cost, the balance is then set to exactly 1800 and
                // both counters show it.
                PlayerPrefs.SetInt ("allmoney", 1800);
                railwayScreen.getChildGameObject ("allmoney").GetComponent<SmoothCounter> ().setTo = 1800f;
                gameMenu.getChildGameObject ("countmoney").GetComponent<SmoothCounter> ().setTo = 1800f;
                onlyStart = false;
  
            } else {
                // Not a first run: both counters show the stored balance.
                railwayScreen.getChildGameObject ("allmoney").GetComponent<SmoothCounter> ().setTo = PlayerPrefs.GetInt ("allmoney");
                gameMenu.getChildGameObject ("countmoney").GetComponent<SmoothCounter> ().setTo = PlayerPrefs.GetInt ("allmoney");
            }


            // A value of 1 scrolls the map fully to the right end, the side where checkTrain
            // places the train on its first call.
            railwayScreen.getChildGameObject ("scrollMap").GetComponent<ScrollRect> ().horizontalNormalizedPosition = 1f;
            // Draws and places the train once all other items exist.
            checkTrain ();
        }
    }

    /// <summary>
    /// Mirrors the whole train horizontally when MainController.normalDirection is false, then
    /// builds the view from the constructorTrain record.
    /// </summary>
    public void checkTrain () {
        if (MainController.normalDirection) {
            (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localScale = new Vector3 (1f, 1f, 1f);
        } else {
            (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localScale = new Vector3 (-1f, 1f, 1f);
        }
        // Engine type 2 is three cells long instead of two, which adds one cell to the train width
        // below.
        bool heavyWeight = false;

        
        
        // With no record yet, a default one is written: engine 0, wagon 1, carriage slot 1 of type
        // 0 and slots 2 to 6 empty. This branch sets no sprites or button states.
        if (PlayerPrefs.GetString ("constructorTrain").Equals (string.Empty)) {
            Dictionary<string,object> newTrain = new Dictionary<string, object> ();
            newTrain.Add ("train", "0");
            newTrain.Add ("wagon", "1");
            newTrain.Add ("carriage1", "0");
            newTrain.Add ("carriage2", "");
            newTrain.Add ("carriage3", "");
            newTrain.Add ("carriage4", "");
            newTrain.Add ("carriage5", "");
            newTrain.Add ("carriage6", "");
            PlayerPrefs.SetString ("constructorTrain", Json.Serialize (newTrain));
            countCarriage = 1;
        } else {
           
            var goObjects = Json.Deserialize (PlayerPrefs.GetString ("constructorTrain")) as Dictionary<string, object>;
            
                
            // Values are stored as strings; int.Parse throws on an empty string, so only carriage
            // slots 2 to 6 may be empty.
            int train = int.Parse ((string)goObjects ["train"]);
            if (train == 2) {
                heavyWeight = true;
            }

            // Buttons for engines at or below the owned one are hidden: engine 1 hides addTrain2,
            // and engine 2 also hides addTrain3. Nothing here shows them again.
            if (train == 1) {
                GridOverlay.addLayout.getChildGameObject ("addTrain2").SetActive (false);
            }
            if (train == 2) {
                GridOverlay.addLayout.getChildGameObject ("addTrain2").SetActive (false);
                GridOverlay.addLayout.getChildGameObject ("addTrain3").SetActive (false);
            }


            // countCarriage is rebuilt from the non-empty slots, and the upgrade buttons are shown
            // again before the selected slot hides the ones it no longer needs.
            countCarriage = 0;
            GridOverlay.addLayout.getChildGameObject ("addCarriage2_up").SetActive (true);
            GridOverlay.addLayout.getChildGameObject ("addCarriage3_up").SetActive (true);
            GridOverlay.addLayout.getChildGameObject ("carriage3Price").SetActive (true);
            GridOverlay.addLayout.getChildGameObject ("carriage5Price").SetActive (true);
            for (int i = 1; i <= 6; i++) {
                string carriage = (string)goObjects ["carriage" + i];
                if (!carriage.Equals (string.Empty)) {
                    countCarriage++;
                }

                // Only the slot in currentCarriage affects the buttons, and an empty slot counts
                // as type 0. Type 1 hides addCarriage2_up and carriage3Price; type 2 also hides
                // addCarriage3_up and carriage5Price.
                if (currentCarriage == i) {
                    int indexCarr = 0;
                    if (!carriage.Equals (string.Empty)) {
                        indexCarr = int.Parse (carriage);
                    }
                
                    if (indexCarr == 1) {
                        GridOverlay.addLayout.getChildGameObject ("addCarriage2_up").SetActive (false);
                        GridOverlay.addLayout.getChildGameObject ("carriage3Price").SetActive (false);
                    }
                    if (indexCarr == 2) {
                        GridOverlay.addLayout.getChildGameObject ("addCarriage2_up").SetActive (false);
                        GridOverlay.addLayout.getChildGameObject ("carriage3Price").SetActive (false);
                        GridOverlay.addLayout.getChildGameObject ("addCarriage3_up").SetActive (false);
                        GridOverlay.addLayout.getChildGameObject ("carriage5Price").SetActive (false);
                    }
                
                }
            }
            // Wagon and slot 1 are parsed without an empty check, so the record must always hold
            // values there.
            int wagon = int.Parse ((string)goObjects ["wagon"]);
            int carriage1 = int.Parse ((string)goObjects ["carriage1"]);

            // Sprites come straight from the stored numbers; engine 2, for example, shows
            // objectTrainSprites[2].
            GridOverlay.objectsLayer.getChildGameObject ("trainObject").GetComponent<Image> ().sprite = objectTrainSprites [train];
            GridOverlay.objectsLayer.getChildGameObject ("wagonObject").GetComponent<Image> ().sprite = objectWagonSprites [wagon];
            GridOverlay.objectsLayer.getChildGameObject ("carriageObject1").GetComponent<Image> ().sprite = objectCarriageSprites [carriage1];

            // Slots 2 to 6 are each shown with their sprite when filled and hidden when empty.
            var carriage2Check = (string)goObjects ["carriage2"];
            if (carriage2Check.Equals (string.Empty)) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").SetActive (false);
            } else {
                int carriage2 = int.Parse ((string)goObjects ["carriage2"]);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").SetActive (true);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").GetComponent<Image> ().sprite = objectCarriageSprites [carriage2];
            }
            var carriage3Check = (string)goObjects ["carriage3"];
            if (carriage3Check.Equals (string.Empty)) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").SetActive (false);
            } else {
                int carriage3 = int.Parse ((string)goObjects ["carriage3"]);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").SetActive (true);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").GetComponent<Image> ().sprite = objectCarriageSprites [carriage3];
            }
            var carriage4Check = (string)goObjects ["carriage4"];
            if (carriage4Check.Equals (string.Empty)) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").SetActive (false);
            } else {
                int carriage4 = int.Parse ((string)goObjects ["carriage4"]);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").SetActive (true);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").GetComponent<Image> ().sprite = objectCarriageSprites [carriage4];
            }
            var carriage5Check = (string)goObjects ["carriage5"];
            if (carriage5Check.Equals (string.Empty)) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").SetActive (false);
            } else {
                int carriage5 = int.Parse ((string)goObjects ["carriage5"]);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").SetActive (true);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").GetComponent<Image> ().sprite = objectCarriageSprites [carriage5];
            }
            var carriage6Check = (string)goObjects ["carriage6"];
            if (carriage6Check.Equals (string.Empty)) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").SetActive (false);
            } else {
                int carriage6 = int.Parse ((string)goObjects ["carriage6"]);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").SetActive (true);
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").GetComponent<Image> ().sprite = objectCarriageSprites [carriage6];
            }


        }

        // Engine 2 gets a three-cell width and the others two; wagon and carriages are always two
        // cells by one.
        if (heavyWeight) {
            GridOverlay.objectsLayer.getChildGameObject ("trainObject").GetComponent<RectTransform> ().sizeDelta = new Vector2 (3 * GridOverlay.gridConst, GridOverlay.gridConst);
        } else {
            GridOverlay.objectsLayer.getChildGameObject ("trainObject").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);
        }


        GridOverlay.objectsLayer.getChildGameObject ("wagonObject").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);

        GridOverlay.objectsLayer.getChildGameObject ("carriageObject1").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);


        // The highest visible carriage slot decides the width, which is 3 + 2 × slot number cells,
        // plus one for engine 2. For example, carriages through slot 3 with engine 2 give 10
        // cells. Every branch replaces the starting value of 6.
        float trainWidth = 6 * GridOverlay.gridConst;
		
        if (GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").activeSelf) {
            if (heavyWeight) {
                trainWidth = 16 * GridOverlay.gridConst;
            } else {
                trainWidth = 15 * GridOverlay.gridConst;
            }
        } else if (GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").activeSelf) {
            if (heavyWeight) {
                trainWidth = 14 * GridOverlay.gridConst;
            } else {
                trainWidth = 13 * GridOverlay.gridConst;
            }
        } else if (GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").activeSelf) {
            if (heavyWeight) {
                trainWidth = 12 * GridOverlay.gridConst;
            } else {
                trainWidth = 11 * GridOverlay.gridConst;
            }
        } else if (GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").activeSelf) {
            if (heavyWeight) {
                trainWidth = 10 * GridOverlay.gridConst;
            } else {
                trainWidth = 9 * GridOverlay.gridConst;
            }
        } else if (GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").activeSelf) {
            if (heavyWeight) {
                trainWidth = 8 * GridOverlay.gridConst;
            } else {
                trainWidth = 7 * GridOverlay.gridConst;
            }
        } else {
            if (heavyWeight) {
                trainWidth = 6 * GridOverlay.gridConst;
            } else {
                trainWidth = 5 * GridOverlay.gridConst;
            }
        }
        
        // First call: the train's centre goes to Screen.width − trainWidth/2 in screen space at
        // 3.8 cells high, so its right edge meets the screen's right edge.
        if (firstTrainStart) {
            firstTrainStart = false;
            GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<LayoutElement> ().preferredWidth = trainWidth;
            GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<LayoutElement> ().preferredHeight = 1 * GridOverlay.gridConst;

            (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).position = new Vector2 (Screen.width - trainWidth / 2, GridOverlay.gridConst * 3.8f);
        } else {
            // railLength is camera Z travel per rail piece, from the camera position stored in
            // lastCamPosition. The current camera Z is turned into pieces travelled, each piece is
            // counted as two cells, and the train width is taken off. For example, if
            // lastCamPosition.z = 2600 with 13 rails, then railLength = 10. A camera Z of 1000 is 5
            // pieces, which gives 5 × 2 × 100 − 1000 = 0 with gridConst 100 and width 1000.
            float railLength = lastCamPosition.z / 20 / onScreenRailway.Count;
            float mainCountTrain = mainCam.transform.position.z / 20 / railLength * GridOverlay.gridConst * 2 - trainWidth;
            // The centre is kept between endStop and startStop with half the width inside each.
            // The lower bound is applied first, so if the stops are closer than the train, maxCamX
            // wins.
            float minCamX = GridOverlay.objectsLayer.getChildGameObject ("endStop").GetComponent<RectTransform> ().localPosition.x + trainWidth / 2;
            float maxCamX = GridOverlay.objectsLayer.getChildGameObject ("startStop").GetComponent<RectTransform> ().localPosition.x - trainWidth / 2;
            GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<LayoutElement> ().preferredWidth = trainWidth;
            GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<LayoutElement> ().preferredHeight = 1 * GridOverlay.gridConst;

            (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition = new Vector2 (trainPosition.x - mainCountTrain, (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition.y);
            if ((GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition.x < minCamX) {
                (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition = new Vector2 (minCamX, (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition.y);
            }
            if ((GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition.x > maxCamX) {
                (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition = new Vector2 (maxCamX, (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition.y);
            }
        }


        // trainPosition is zero only until it is captured, so this runs once: the position is
        // shifted left by half a train width and applied, startStop is placed one cell in from the
        // screen's right edge at 3.5 cells high, and both stops are sized to one cell.
        if (trainPosition == Vector2.zero) {
            trainPosition = (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition;
            trainPosition.x -= trainWidth / 2;

            (GridOverlay.objectsLayer.getChildGameObject ("trainAll").GetComponent<RectTransform> ()).localPosition = trainPosition;


            (GridOverlay.objectsLayer.getChildGameObject ("startStop").GetComponent<RectTransform> ()).position = new Vector2 (Screen.width - GridOverlay.gridConst, GridOverlay.gridConst * 3.5f);
            GridOverlay.objectsLayer.getChildGameObject ("startStop").GetComponent<RectTransform> ().sizeDelta = new Vector2 (GridOverlay.gridConst, GridOverlay.gridConst);
            GridOverlay.objectsLayer.getChildGameObject ("endStop").GetComponent<RectTransform> ().sizeDelta = new Vector2 (GridOverlay.gridConst, GridOverlay.gridConst);
        }

        // With carriage slots 2 to 6 all visible the train is full, so the add-carriage buttons
        // and their prices are hidden; nothing here shows them again.
        if (GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").activeSelf && GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").activeSelf && GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").activeSelf && GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").activeSelf && GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").activeSelf) {
            GridOverlay.addLayout.getChildGameObject ("addCarriage1").SetActive (false);
            GridOverlay.addLayout.getChildGameObject ("addCarriage2").SetActive (false);
            GridOverlay.addLayout.getChildGameObject ("addCarriage3").SetActive (false);
            GridOverlay.addLayout.getChildGameObject ("carriage1Price").SetActive (false);
            GridOverlay.addLayout.getChildGameObject ("carriage2Price").SetActive (false);
            GridOverlay.addLayout.getChildGameObject ("carriage4Price").SetActive (false);
        }
    }

    /// <summary>
    /// Scrolls the map to follow the camera. Camera Z becomes rail pieces of two cells each, then a
    /// fraction of the content width counted from the right end, plus 0.03; values above 1 are
    /// capped. Example: lastCamPosition.z 2000 with 10 rails gives railLength 10, camera z 600 is 3
    /// pieces or 600 px at gridConst 100, and with content width 3000 that is 0.2, so the position
    /// becomes 0.83.
    /// </summary>
    public void checkTrainScroll () {
        float countWidth = railwayScreen.getChildGameObject ("inner").GetComponent<RectTransform> ().sizeDelta.x;
        float railLength = lastCamPosition.z / 20 / onScreenRailway.Count;
        float mainCount = mainCam.transform.position.z / 20 / railLength;
        float xmain = mainCount * 2 * GridOverlay.gridConst / countWidth;
		
        railwayScreen.getChildGameObject ("scrollMap").GetComponent<ScrollRect> ().horizontalNormalizedPosition = 1f - xmain + 0.03f;
        if (railwayScreen.getChildGameObject ("scrollMap").GetComponent<ScrollRect> ().horizontalNormalizedPosition > 1f) {
            railwayScreen.getChildGameObject ("scrollMap").GetComponent<ScrollRect> ().horizontalNormalizedPosition = 1f;
        }

    }
    /// <summary>
    /// Takes cost from the stored balance. A result of zero or more is saved, shown on both
    /// counters and logged with the item name, and the buy sound plays unless it already is; a
    /// negative result leaves the balance unchanged, opens watchAds and returns false. For example
    /// 1800 − 1500 leaves 300, while 1800 − 2000 fails. Outside the first run the old balance is
    /// logged first in both cases.
    /// </summary>
    bool buyObject (string name, int cost) {

        if (!onlyStart) {
            mainCam.GetComponent<MainController> ().googleAnalytics.LogEvent (new EventHitBuilder ().SetEventCategory ("Game event").SetEventAction ("Buy element").SetEventLabel ("All money").SetEventValue (PlayerPrefs.GetInt ("allmoney")));
        }
        int countMoney = PlayerPrefs.GetInt ("allmoney") - cost;
        if (countMoney >= 0) {
            PlayerPrefs.SetInt ("allmoney", countMoney);
            railwayScreen.getChildGameObject ("allmoney").GetComponent<SmoothCounter> ().setTo = countMoney;
            gameMenu.getChildGameObject ("countmoney").GetComponent<SmoothCounter> ().setTo = countMoney;
            if (!onlyStart) {
                mainCam.GetComponent<MainController> ().googleAnalytics.LogEvent (new EventHitBuilder ().SetEventCategory ("Game event").SetEventAction ("Buy element").SetEventLabel (name).SetEventValue (cost));
                if (!mainCam.GetComponent<MainController> ().buyS.isPlaying) {
                    mainCam.GetComponent<MainController> ().buyS.Play ();
                }
            }
            return true;
        } else {
            watchAds.SetActive (true);
        }
        return false;
    }
    /// <summary>
    /// Asks to unlock a locked item by video. In the editor it calls WatchVideo directly; on a
    /// device it only shows a confirmation dialog in Russian or English, chosen by the system
    /// language, and does not start the video itself.
    /// </summary>
    void openObject () {

        if (Application.systemLanguage.ToString ().Equals ("Russian")) {
            if (Application.isEditor) {
                WatchVideo ();
                Debug.Log ("Unity AD Show ad");
            
            } else {
                mainCam.GetComponent<AndroidExtras> ().showAlertDialog ("Чтобы открыть объект необходимо посмотреть видео.", "Посмотреть", "Отмена");
            }
        } else {
            if (Application.isEditor) {
                WatchVideo ();
                Debug.Log ("Unity AD Show ad");
            
            } else {
                mainCam.GetComponent<AndroidExtras> ().showAlertDialog ("To open the object is necessary to watch the video.", "Show", "Cancel");
            }
        }

    }

    /// <summary>
    /// Cancels a pending unlock, so the next completed video pays coins instead.
    /// </summary>
    public void setElementNull () {
        openElement = string.Empty;
    }
    /// <summary>
    /// Needs MainController.isInternetConnected; otherwise a no-connection toast, or a log line in
    /// the editor, is all that happens. Callback result 1 means the video finished: a pending
    /// openElement key is set to 1 and the lock icons refreshed, otherwise 1000 to 1999 coins are
    /// added, since Random.Range with int bounds excludes the top. Result 0 shows a load-failure
    /// message; any other result only refreshes the lock icons.
    /// </summary>
    public void WatchVideo () {
        if (MainController.isInternetConnected) {
            OpenTrain.showAd (delegate(int result) {
                if (result == 1) {
                    if (!openElement.Equals (string.Empty)) {
                        PlayerPrefs.SetInt (openElement, 1);
                        openElement = string.Empty;
                        checkElement ();

                    } else {
                        int reward = UnityEngine.Random.Range (1000, 2000);
                        int allmoney = PlayerPrefs.GetInt ("allmoney") + reward;
                        PlayerPrefs.SetInt ("allmoney", allmoney);
                        railwayScreen.getChildGameObject ("allmoney").GetComponent<SmoothCounter> ().setTo = allmoney;
                        gameMenu.getChildGameObject ("countmoney").GetComponent<SmoothCounter> ().setTo = allmoney;
					
                        // Tutorial step 34 is shown after a coin reward while its flag is still 0.
                        if (PlayerPrefs.GetInt ("tutor34") == 0) {
                            mainCam.GetComponent<TutorialController> ().showTutor (34, mainCam.GetComponent<TutorialController> ().tutorialArray [33], railwayScreen, "root", "togame", (int)(Screen.width * 0.7), new Vector2 ((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3 (0, 0, 0), 40f);
                        }
					
                        countShowAd++;
                    }
                } else if (result == 0) {
				
                    if (Application.systemLanguage.ToString ().Equals ("Russian")) {
                        if (Application.isEditor) {
                            Debug.Log ("Unity AD Load failed");
                        } else {
                            mainCam.GetComponent<AndroidExtras> ().showToast ("Не удалось загрузить видео. Проверьте соединение с интернетом");
                        }
                    } else {
                        if (Application.isEditor) {
                            Debug.Log ("Unity AD Failed");
                        } else {
                            mainCam.GetComponent<AndroidExtras> ().showToast ("Failed to load the video. Check internet connection");
                        }
                    }
				
                } else {
				
                    checkElement ();
                }
			
            });
        } else {
            if (Application.systemLanguage.ToString ().Equals ("Russian")) {
                if (Application.isEditor) {
                    Debug.Log ("Unity AD No internet");
                } else {
                    mainCam.GetComponent<AndroidExtras> ().showToast ("Не удалось загрузить видео. Проверьте соединение с интернетом");
                }
            } else {
                if (Application.isEditor) {
                    Debug.Log ("Unity AD No internet");
                } else {
                    mainCam.GetComponent<AndroidExtras> ().showToast ("Failed to load the video. Check internet connection");
                }
            }
        }

    }

    /// <summary>
    /// Hides the lock icon of each item whose flag is 1; it never shows an icon again, so setting a
    /// flag back to 0 does not bring its lock back here.
    /// </summary>
    void checkElement () {
        if (PlayerPrefs.GetInt ("openbush3") == 1) {
            GridOverlay.addLayout.getChildGameObject ("addObject1Layout").getChildGameObject ("ic_3_lock").SetActive (false);
        }
        if (PlayerPrefs.GetInt ("opentree3") == 1) {
            GridOverlay.addLayout.getChildGameObject ("addObject1Layout").getChildGameObject ("ic_10_lock").SetActive (false);
        }
        if (PlayerPrefs.GetInt ("opencactus2") == 1) {
            GridOverlay.addLayout.getChildGameObject ("addObject1Layout").getChildGameObject ("ic_5_lock").SetActive (false);
        }
        if (PlayerPrefs.GetInt ("opengold3") == 1) {
            GridOverlay.addLayout.getChildGameObject ("addObject2Layout").getChildGameObject ("ic_3_lock").SetActive (false);
        }
        if (PlayerPrefs.GetInt ("opencow2") == 1) {
            GridOverlay.addLayout.getChildGameObject ("addObject1Layout").getChildGameObject ("ic_7_lock").SetActive (false);
        }
        if (PlayerPrefs.GetInt ("opentrain3") == 1) {
            GridOverlay.addLayout.getChildGameObject ("addTrainLayout").getChildGameObject ("addTrain3_lock").SetActive (false);
        }
        if (PlayerPrefs.GetInt ("opencarriage3") == 1) {
            GridOverlay.addLayout.getChildGameObject ("addCarriageLayout").getChildGameObject ("addCarriage3_lock").SetActive (false);
        }
    }
	
    // Update is called once per frame
    void Update () {
		
    }

    /// <summary>
    /// Turns the preview into a saved item unless collisionObject is set. The record is built after
    /// the tag changes, so objectTag is stored as fixedObject, and positions are local to the
    /// objects layer. Rails were already put in onScreenRailway by addObject, so only scenery and
    /// stations are listed here.
    /// </summary>
    public void fixGameObject () {
        if (!collisionObject) {
            editModeActive = false;
            newGridCell.tag = "fixedObject";

            if (activeObjectName.Contains ("objectObj")) {
                onScreenObjects.Add (newGridCell);
            } else if (activeObjectName.Contains ("stationObj")) {
                onScreenStation.Add (newGridCell);
            }

            var goObjects = new Dictionary<string, object> ();
            goObjects.Add ("mainName", newGridCell.name);
            goObjects.Add ("objectTag", newGridCell.tag);
            goObjects.Add ("objectName", saveObjectName);
            // Each number is stored with float.ToString and parsed back by float.Parse in
            // waitGridOverlay.
            goObjects.Add ("posX", newGridCell.GetComponent<RectTransform> ().localPosition.x.ToString ());
            goObjects.Add ("posY", newGridCell.GetComponent<RectTransform> ().localPosition.y.ToString ());
            goObjects.Add ("posZ", newGridCell.GetComponent<RectTransform> ().localPosition.z.ToString ());

            // Only the x, y and z parts of the rotation quaternion are saved. addStartObject sets
            // the same three parts on a new Quaternion and works out w from them.
            goObjects.Add ("rotX", newGridCell.GetComponent<RectTransform> ().localRotation.x.ToString ());
            goObjects.Add ("rotY", newGridCell.GetComponent<RectTransform> ().localRotation.y.ToString ());
            goObjects.Add ("rotZ", newGridCell.GetComponent<RectTransform> ().localRotation.z.ToString ());

            goObjects.Add ("sizeX", newGridCell.GetComponent<RectTransform> ().sizeDelta.x.ToString ());
            goObjects.Add ("sizeY", newGridCell.GetComponent<RectTransform> ().sizeDelta.y.ToString ());

            // For a station, addPosName collects its slots first. Missions 4 and 5 count stations
            // of type 0 and type 1, and mission 21 any station, each only while it is the current
            // mission and its flag is 0.
            if (activeObjectName.Contains ("stationObj")) {
                addPosName ();
                if (MainController.currentMission.Equals ("mission4") && PlayerPrefs.GetInt ("mission4") == 0 && countSprite == 0) {
                    mainCam.GetComponent<MissionController> ().startMission ("mission4", 1);
                }
                if (MainController.currentMission.Equals ("mission5") && PlayerPrefs.GetInt ("mission5") == 0 && countSprite == 1) {
                    mainCam.GetComponent<MissionController> ().startMission ("mission5", 1);
                }

                if (MainController.currentMission.Equals ("mission21") && PlayerPrefs.GetInt ("mission21") == 0) {
                    mainCam.GetComponent<MissionController> ().startMission ("mission21", 1);
                }
            } else if (activeObjectName.Contains ("objectObj")) {
                // For scenery, addPosObjectName collects one or two slots. Mission 6 counts
                // indexes 0 to 2, mission 7 any index below 5, mission 8 indexes 5 and 6, and
                // mission 9 index 0.
                addPosObjectName ();
                if (MainController.currentMission.Equals ("mission6") && PlayerPrefs.GetInt ("mission6") == 0) {
                    if (countSpriteObject == 0 || countSpriteObject == 1 || countSpriteObject == 2) {
                        mainCam.GetComponent<MissionController> ().startMission ("mission6", 1);
                    }
                }

                if (MainController.currentMission.Equals ("mission7") && PlayerPrefs.GetInt ("mission7") == 0 && countSpriteObject < 5) {

                    mainCam.GetComponent<MissionController> ().startMission ("mission7", 1);
                }

                if (MainController.currentMission.Equals ("mission8") && PlayerPrefs.GetInt ("mission8") == 0) {
                    if (countSpriteObject == 5 || countSpriteObject == 6) {
                        mainCam.GetComponent<MissionController> ().startMission ("mission8", 1);
                    }
                }

                if (MainController.currentMission.Equals ("mission9") && PlayerPrefs.GetInt ("mission9") == 0 && countSpriteObject == 0) {
                    mainCam.GetComponent<MissionController> ().startMission ("mission9", 1);
                }

                // Tutorial step 45 follows step 44 once a scenery object is fixed.
                if (PlayerPrefs.GetInt ("tutor44") == 1 && PlayerPrefs.GetInt ("tutor45") == 0) {
                    mainCam.GetComponent<TutorialController> ().showTutor (45, mainCam.GetComponent<TutorialController> ().tutorialArray [44], railwayScreen, "root", "togame", (int)(Screen.width * 0.3), new Vector2 ((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3 (1, -1, 1), 40f);
                }
            }
            // The placement sound plays outside the first run unless it is already playing.
            if (!onlyStart) {
                if (!mainCam.GetComponent<MainController> ().setS.isPlaying) {
                    mainCam.GetComponent<MainController> ().setS.Play ();
                }
            }
            // Rails never claim slots, and posName is empty for them anyway because neither slot
            // method runs for a rail.
            if (!activeObjectName.Contains ("railwayObj")) {
                for (int i = 0; i < posName.Count; i++) {
                    occupedGridList.Add (posName [i]);
                }
            }
            // The whole list is serialised again on every fix, keyed item0 to item(n−1), the form
            // the loader reads.
            var occupedObjects = new Dictionary<string, object> ();
            for (int i = 0; i < occupedGridList.Count; i++) {
                occupedObjects.Add ("item" + i, occupedGridList [i]);
            }

            PlayerPrefs.SetString ("constructorRailwayOccupedGridList", Json.Serialize (occupedObjects));

            // The record goes under the next free index of its kind and that count rises by one,
            // so records stay numbered 0 to count−1 in the order they were fixed.
            if (saveObjectName.Contains ("railwayObj")) {
                int count = PlayerPrefs.GetInt ("constructorRailwayCount");
                PlayerPrefs.SetString ("constructorRailway" + count, Json.Serialize (goObjects));
                PlayerPrefs.SetInt ("constructorRailwayCount", count + 1);
            }
            if (saveObjectName.Contains ("objectObj")) {
                int count = PlayerPrefs.GetInt ("constructorObjectCount");
                PlayerPrefs.SetString ("constructorObject" + count, Json.Serialize (goObjects));
                PlayerPrefs.SetInt ("constructorObjectCount", count + 1);
            }

            if (saveObjectName.Contains ("stationObj")) {
                int count = PlayerPrefs.GetInt ("constructorStationCount");
                PlayerPrefs.SetString ("constructorStation" + count, Json.Serialize (goObjects));
                PlayerPrefs.SetInt ("constructorStationCount", count + 1);
            }

            // Clears every per-placement value, hides the fix button and resets menus and tints,
            // so the preview's green tint turns to full alpha now that it is in a list.
            GridOverlay.lastStationPos = Vector3.zero;
            posName.Clear ();
            newGridCell = null;
            activeObjectName = string.Empty;
            railwayScreen.getChildGameObject ("fixObject").SetActive (false);

            resetButtons ();

        }
    }

    /// <summary>
    /// Hides all menus through resetButtons, then shows the one layout named by categoryName; an
    /// unknown name leaves everything hidden. The carriage list also scrolls back to its left end.
    /// </summary>
    public void addCategory (string categoryName) {

        resetButtons ();
        if (categoryName.Equals ("categoryObjects1")) {
            GridOverlay.addLayout.getChildGameObject ("addObject1Layout").SetActive (true);
        } else if (categoryName.Equals ("categoryObjects2")) {
            GridOverlay.addLayout.getChildGameObject ("addObject2Layout").SetActive (true);
        } else if (categoryName.Equals ("categoryRailway")) {
            GridOverlay.addLayout.getChildGameObject ("addRailwayLayout").SetActive (true);
        } else if (categoryName.Equals ("categoryStation")) {
            GridOverlay.addLayout.getChildGameObject ("addStationLayout").SetActive (true);
        } else if (categoryName.Equals ("categoryTrain")) {
            GridOverlay.addLayout.getChildGameObject ("addTrainLayout").SetActive (true);
        } else if (categoryName.Equals ("categoryWagon")) {
            GridOverlay.addLayout.getChildGameObject ("addWagonLayout").SetActive (true);

        } else if (categoryName.Equals ("categoryCarriage")) {
            GridOverlay.addLayout.getChildGameObject ("addCarriageLayout").SetActive (true);
            GridOverlay.addLayout.getChildGameObject ("scrollCarriage").GetComponent<ScrollRect> ().horizontalNormalizedPosition = 0f;
        }

    }

    /// <summary>
    /// Rebuilds one saved item. Only x, y and z of the rotation are stored, so w is the
    /// non-negative root of 1 − x² − y² − z²; since q and −q give the same rotation, this restores
    /// it. For rotZ 0.7071 with the rest 0, w ≈ 0.7071, a 90° turn about Z.
    /// </summary>
    void addStartObject (string mainName, string objectTag, string objectName, float posX, float posY, float posZ, float rotX, float rotY, float rotZ, float sizeX, float sizeY) {

        Vector3 position = new Vector3 (posX, posY, posZ);
        Quaternion rotation; 
        rotation = new Quaternion (); 
        rotation.x = rotX;  
        rotation.y = rotY;  
        rotation.z = rotZ;  
        rotation.w = Mathf.Sqrt (1 - rotX * rotX - rotY * rotY - rotZ * rotZ);
        // railwaySprite stays as the sprite when no name prefix matches.
        Sprite newItemSprite = railwaySprite;

        Vector2 size = new Vector2 (sizeX, sizeY);

        if (objectName.Contains ("railwayObj")) {
            newItemSprite = railwaySprite;
        } else if (objectName.Contains ("objectObjOne")) {
            // The name's digits select the sprite, so objectObjOne7 uses entry 7; this relies on
            // saveObjectName keeping the digits.
            newItemSprite = objectSpritesCategory1 [int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty))];
        } else if (objectName.Contains ("objectObjTwo")) {	
            newItemSprite = objectSpritesCategory2 [int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty))];
        } else if (objectName.Contains ("stationObj")) {
            newItemSprite = stationSprites [int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty))];
        }


        GameObject newGridCell = Instantiate (objectObject);
        newGridCell.transform.SetParent (GridOverlay.objectsLayer.transform);
        (newGridCell.GetComponent<RectTransform> ()).localPosition = position;
        (newGridCell.GetComponent<RectTransform> ()).localRotation = rotation;
        newGridCell.name = mainName;
        newGridCell.tag = objectTag;
        // Rails go to sibling index 0, below every other item on the layer.
        if (objectName.Contains ("railwayObj")) {
            newGridCell.transform.SetSiblingIndex (0);
        }
        newGridCell.GetComponent<RectTransform> ().sizeDelta = size;
        // The collider is 80% of the visible size, so 300 × 200 becomes 240 × 160.
        newGridCell.GetComponent<BoxCollider2D> ().size = new Vector2 (size.x * 0.8f, size.y * 0.8f);
        newGridCell.GetComponent<Image> ().sprite = newItemSprite;
        // Loaded items go straight into the lists; their slots are not added to occupedGridList
        // here because that list is loaded separately.
        if (objectName.Contains ("railwayObj")) {
            onScreenRailway.Add (newGridCell);
        } else if (objectName.Contains ("objectObj")) {
            onScreenObjects.Add (newGridCell);
        } else if (objectName.Contains ("stationObj")) {
            onScreenStation.Add (newGridCell);
        }

        // endStop follows the last rail in the list after every load, including loads of scenery
        // and stations.
        if (onScreenRailway.Count > 0) {
            Vector2 posStopFirst = (onScreenRailway [onScreenRailway.Count - 1].GetComponent<RectTransform> ()).localPosition;
            (GridOverlay.objectsLayer.getChildGameObject ("endStop").GetComponent<RectTransform> ()).localPosition = posStopFirst;
        }
       
    }

    /// <summary>
    /// Starts placing objectName at the selected slot. Rails are charged, created and fixed at
    /// once. Scenery and stations are charged, sized, offset and shown as a green preview that
    /// waits for fixGameObject. A locked item or a failed purchase returns early with
    /// activeGameObject still set and nothing created.
    /// </summary>
    public void addObject (string objectName) {
        if (activeGameObject != null) {
			
            //add object with name
            saveObjectName = objectName;
            // World position of the slot; the offsets below move it in steps of gridConst.
            Vector3 position = activeGameObject.transform.position;
            Sprite newItemSprite = railwaySprite;
		
            // Rails and category-two objects keep this slot size; pastures and stations replace it
            // below.
            Vector2 size = new Vector2 (activeGameObject.GetComponent<RectTransform> ().sizeDelta.x, activeGameObject.GetComponent<RectTransform> ().sizeDelta.y);
		
            int countForward1 = 0;
            int countForward2 = 0;
            int countForward3 = 0;

            int countBackward1 = 0;
            int countBackward2 = 0;
            int countBackward3 = 0;
		
            // occupedCellList, when not empty, must hold at least six values: the forward counts of
            // slot pairs 3/4, 5/6 and 7/8, then their backward counts. minTopBottomLeft and
            // minTopBottomRight take the smaller forward and backward count of the first two
            // pairs. They are fields, so addPosName later reads the values from this call.
            if (occupedCellList.Count > 0) {
                minTopBottomLeft = Mathf.Min (occupedCellList [0], occupedCellList [1]);
                minTopBottomRight = Mathf.Min (occupedCellList [3], occupedCellList [4]);
                countForward1 = occupedCellList [0];
                countForward2 = occupedCellList [1];
                countForward3 = occupedCellList [2];
                countBackward1 = occupedCellList [3];
                countBackward2 = occupedCellList [4];
                countBackward3 = occupedCellList [5];
			
            }

		
		
            if (objectName.Contains ("railwayObj")) {
                newItemSprite = railwaySprite;
                // A rail costs 100 and is logged under the label Railway.
                if (!buyObject ("Railway", 100)) {
                    return;
                }
            } else if (objectName.Contains ("objectObjOne")) {
                // The digits pick sprite and price; objectObjOne9, for example, gives index 9,
                // Tree3.
                countSpriteObject = int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty));
                newItemSprite = objectSpritesCategory1 [countSpriteObject];
			
                // Indexes 2, 9, 4 and 6 are locked until their flag is 1. The check comes before
                // buyObject, so nothing is charged, and openElement remembers which flag the video
                // should set.
                if (countSpriteObject == 2 && PlayerPrefs.GetInt ("openbush3") == 0) {
                    openElement = "openbush3";
                    openObject ();
                    return;
                }

                if (countSpriteObject == 9 && PlayerPrefs.GetInt ("opentree3") == 0) {
				
                    openElement = "opentree3";
                    openObject ();
                    return;
                }

                if (countSpriteObject == 4 && PlayerPrefs.GetInt ("opencactus2") == 0) {
				
                    openElement = "opencactus2";
                    openObject ();
                    return;
                }

                if (countSpriteObject == 6 && PlayerPrefs.GetInt ("opencow2") == 0) {
				
                    openElement = "opencow2";
                    openObject ();
                    return;
                }


                // Label for analytics only; an index outside 0 to 9 leaves it empty.
                string objName = string.Empty;
                if (countSpriteObject == 0) {
                    objName = "Bush1";
                }
                if (countSpriteObject == 1) {
                    objName = "Bush2";
                }
                if (countSpriteObject == 2) {
                    objName = "Bush3";
                }
                if (countSpriteObject == 3) {
                    objName = "Cactus1";
                }
                if (countSpriteObject == 4) {
                    objName = "Cactus2";
                }
                if (countSpriteObject == 5) {
                    objName = "Pasture1";
                }
                if (countSpriteObject == 6) {
                    objName = "Pasture2";
                }
                if (countSpriteObject == 7) {
                    objName = "Tree1";
                }
                if (countSpriteObject == 8) {
                    objName = "Tree2";
                }
                if (countSpriteObject == 9) {
                    objName = "Tree3";
                }
			
			
                // Charged only after the lock checks have passed.
                if (!buyObject (objName, objectsOneCost [countSpriteObject])) {
                    return;
                }

                // Each slot pair reads its own counts: 3/4 the first, 5/6 the second, 7/8 the
                // third. The object spreads left (0) unless no cell is free forward and some are
                // free backward.
                addHorseState = 0;
                if (activeGameObject.name.Equals ("objectObject3") || activeGameObject.name.Equals ("objectObject4")) {
                    if (countForward1 > 0) {
                        addHorseState = 0;
                    } else if (countBackward1 > 0) {
                        addHorseState = 1;
                    }
                } else if (activeGameObject.name.Equals ("objectObject5") || activeGameObject.name.Equals ("objectObject6")) {
                    if (countForward2 > 0) {
                        addHorseState = 0;
                    } else if (countBackward2 > 0) {
                        addHorseState = 1;
                    }
                } else if (activeGameObject.name.Equals ("objectObject7") || activeGameObject.name.Equals ("objectObject8")) {
                    if (countForward3 > 0) {
                        addHorseState = 0;
                    } else if (countBackward3 > 0) {
                        addHorseState = 1;
                    }
                }

                // Pasture1 and Pasture2 are two cells wide, so their centre moves half a cell
                // toward the side they spread to. With gridConst 100 and slot x 500, state 0 gives
                // 450 and state 1 gives 550.
                if (countSpriteObject == 5) {
                    size = new Vector2 (GridOverlay.gridConst * 2, GridOverlay.gridConst);
				
                    if (addHorseState == 0) {
                        position = new Vector3 (position.x - GridOverlay.gridConst * 0.5f, position.y, position.z);
                    } else {
                        position = new Vector3 (position.x + GridOverlay.gridConst * 0.5f, position.y, position.z);
                    }
                } else if (countSpriteObject == 6) {
				
                    size = new Vector2 (GridOverlay.gridConst * 2, GridOverlay.gridConst);
				
                    if (addHorseState == 0) {
                        position = new Vector3 (position.x - GridOverlay.gridConst * 0.5f, position.y, position.z);
                    } else {
                        position = new Vector3 (position.x + GridOverlay.gridConst * 0.5f, position.y, position.z);
                    }
				
				
                }


            } else if (objectName.Contains ("objectObjTwo")) {
                // In category two only index 2, MineGold, is locked, by opengold3.
                countSpriteObject = int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty));
                newItemSprite = objectSpritesCategory2 [countSpriteObject];
			
                if (countSpriteObject == 2 && PlayerPrefs.GetInt ("opengold3") == 0) {
                    openElement = "opengold3";
                    openObject ();
                    return;
                }
			
			
                string objName = string.Empty;
				
                if (countSpriteObject == 0) {
                    objName = "Mill";
                }
                if (countSpriteObject == 1) {
                    objName = "Mine";
                }
                if (countSpriteObject == 2) {
                    objName = "MineGold";
                }
			
			
                if (!buyObject (objName, objectsTwoCost [countSpriteObject])) {
                    return;
                }
            } else if (objectName.Contains ("stationObj")) {
                // Station type comes from the digits, so stationObj1 is type 1.
                countSprite = int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty));
                newItemSprite = stationSprites [countSprite];

                string objName = string.Empty;
                if (countSprite == 0) {
                    objName = "Station1";
                }
                if (countSprite == 1) {
                    objName = "Station2";
                }
                if (countSprite == 2) {
                    objName = "Station3";
                }


                // Charged by type from stationCost before any sizing or offset is worked out.
                if (!buyObject (objName, stationCost [countSprite])) {
                    return;
                }

			
                // Station sizes in cells: type 0 is 3 × 2, type 1 is 4 × 2 and type 2 is 5 × 3.
                addStationState = 0;
                bool isTop = false;
                // stationReach is compared with the free counts to choose a side. A station needs
                // more free cells than its stationReach on a side to extend that way.
                int stationReach = 1;
                if (countSprite == 0) {
                    stationReach = 1;
                    size = new Vector2 (GridOverlay.gridConst * 3, GridOverlay.gridConst * 2);
                
                } else if (countSprite == 1) {
                    stationReach = 2;
                    size = new Vector2 (GridOverlay.gridConst * 4, GridOverlay.gridConst * 2);
			
                } else if (countSprite == 2) {
                    stationReach = 3;
                    size = new Vector2 (GridOverlay.gridConst * 5, GridOverlay.gridConst * 3);
				
                }
			
                // Only slots 3 to 6 choose a side; on slots 7 and 8 the station keeps state 0. The
                // left side is tried first, and state 1 straddles the slot when neither side has
                // room. For example, type 1 with reach 2, left count 2 and right count 3 gives
                // state 2.
                if (activeGameObject.name.Equals ("objectObject3") || activeGameObject.name.Equals ("objectObject4") || activeGameObject.name.Equals ("objectObject5") || activeGameObject.name.Equals ("objectObject6")) {
                    if (minTopBottomLeft > stationReach) {
                        addStationState = 0;
                    } else if (minTopBottomRight > stationReach) {
                        addStationState = 2;
                    } else {
                        addStationState = 1;
                    }
                }
                // Slots 3 and 4 are the top row and 5 and 6 the row below; on slots 7 and 8 isTop
                // stays false.
                if (activeGameObject.name.Equals ("objectObject3") || activeGameObject.name.Equals ("objectObject4")) {
                    isTop = true;
                } else if (activeGameObject.name.Equals ("objectObject5") || activeGameObject.name.Equals ("objectObject6")) {
                    isTop = false;

                }
                // The horizontal shift is (width − 1) / 2 cells: 1 for type 0, 1.5 for type 1 and
                // 2 for type 2; state 0 shifts left and state 2 right. Two-cell-tall stations move
                // half a cell down from the top row or up from the lower one; type 2 stays put on
                // the top row and otherwise moves up a full cell.
                if (addStationState == 0) {
                
                    if (countSprite == 0) {
                        position = new Vector3 (position.x - GridOverlay.gridConst, position.y, position.z);
                        if (isTop) {
                            position = new Vector3 (position.x, position.y - GridOverlay.gridConst / 2, position.z);
                        } else {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst / 2, position.z);
                        }

                    
                    } else if (countSprite == 1) {
                        position = new Vector3 (position.x - GridOverlay.gridConst * 1.5f, position.y, position.z);
                        if (isTop) {
                            position = new Vector3 (position.x, position.y - GridOverlay.gridConst * 0.5f, position.z);
                        } else {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst * 0.5f, position.z);
                        }
				
                    } else if (countSprite == 2) {
                        position = new Vector3 (position.x - GridOverlay.gridConst * 2f, position.y, position.z);
                        if (!isTop) {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst, position.z);
                        }
                    }
                } else if (addStationState == 1) {
                
                    // Straddling: type 0 stays centred on the slot. Type 1 goes half a cell left
                    // when the backward count is 1 and half a cell right otherwise; type 2 goes a
                    // cell left at 1, a cell right at 3 and stays centred for any other value.
                    if (countSprite == 0) {
				
                        if (isTop) {
                            position = new Vector3 (position.x, position.y - GridOverlay.gridConst / 2, position.z);
                        } else {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst / 2, position.z);
                        }
                    
                    } else if (countSprite == 1) {
                        if (minTopBottomRight == 1) {
                            position = new Vector3 (position.x - GridOverlay.gridConst * 0.5f, position.y, position.z);
                        } else {
                            position = new Vector3 (position.x + GridOverlay.gridConst * 0.5f, position.y, position.z);
                        }
                    
                        if (isTop) {
                            position = new Vector3 (position.x, position.y - GridOverlay.gridConst * 0.5f, position.z);
                        } else {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst * 0.5f, position.z);
                        }
				
                    } else if (countSprite == 2) {
                        if (minTopBottomRight == 1) {
                            position = new Vector3 (position.x - GridOverlay.gridConst, position.y, position.z);
                        } else if (minTopBottomRight == 3) {
                            position = new Vector3 (position.x + GridOverlay.gridConst, position.y, position.z);
                        }
                        
                        if (!isTop) {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst, position.z);
                        }
                    }
                } else if (addStationState == 2) {
				
                    if (countSprite == 0) {
                        position = new Vector3 (position.x + GridOverlay.gridConst, position.y, position.z);
                        if (isTop) {
                            position = new Vector3 (position.x, position.y - GridOverlay.gridConst / 2, position.z);
                        } else {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst / 2, position.z);
                        }

				
                    } else if (countSprite == 1) {
                        position = new Vector3 (position.x + GridOverlay.gridConst * 1.5f, position.y, position.z);
                        if (isTop) {
                            position = new Vector3 (position.x, position.y - GridOverlay.gridConst * 0.5f, position.z);
                        } else {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst * 0.5f, position.z);
                        }
				
                    } else if (countSprite == 2) {
                        position = new Vector3 (position.x + GridOverlay.gridConst * 2f, position.y, position.z);
                        if (!isTop) {
                            position = new Vector3 (position.x, position.y + GridOverlay.gridConst, position.z);
                        }
                    }
                }
            }

            // Odd slots 3, 5 and 7 are the right-hand ones and even slots the left-hand ones; the
            // name records this so the slot methods can recover the slot later.
            string direction = string.Empty;
            if (activeGameObject.name.Equals ("objectObject3") || activeGameObject.name.Equals ("objectObject5") || activeGameObject.name.Equals ("objectObject7")) {
                direction = "right";
            } else if (activeGameObject.name.Equals ("objectObject4") || activeGameObject.name.Equals ("objectObject6") || activeGameObject.name.Equals ("objectObject8")) {
                direction = "left";
            }

            // Row label: slots 3 and 4 are toptop, 5 and 6 topbottom, 7 and 8 bottombottom.
            string placeTB = string.Empty;
            if (activeGameObject.name.Equals ("objectObject3") || activeGameObject.name.Equals ("objectObject4")) {
                placeTB = "toptop";
            } else if (activeGameObject.name.Equals ("objectObject5") || activeGameObject.name.Equals ("objectObject6")) {
                placeTB = "topbottom";
            } else if (activeGameObject.name.Equals ("objectObject7") || activeGameObject.name.Equals ("objectObject8")) {
                placeTB = "bottombottom";
            }
            // Digits are stripped so that the name's only digits are the grid cell number.
            if (!objectName.Contains ("railwayObj")) {
                objectName = Regex.Replace (objectName, "[0-9]", String.Empty);
            }
            // The clone starts at the computed world position with the slot's rotation, and
            // SetParent keeps that world position by default.
            newGridCell = Instantiate (objectObject, position, activeGameObject.transform.rotation);
            newGridCell.transform.SetParent (GridOverlay.objectsLayer.transform);
            if (!objectName.Contains ("railwayObj")) {
                // For example Cactus1 at objectObject6 under gridCell5 becomes
                // topbottom_left_objectObjOne_gridCell5, from which addPosObjectName gets cell 5
                // and slot 6.
                newGridCell.name = placeTB + "_" + direction + "_" + objectName + "_" + (activeGameObject.getParentGameObject (1)).name;
            } else {
                newGridCell.name = objectName + "_" + (activeGameObject.getParentGameObject (1)).name;
            }
            // The slot methods in fixGameObject read this name, so a second addObject before
            // fixing replaces the one they will use.
            currentPositionName = newGridCell.name;
            // Rails sit below other items and are tagged fixed at once; other items keep the
            // prefab's tag until fixGameObject.
            if (objectName.Contains ("railwayObj")) {
                newGridCell.transform.SetSiblingIndex (0);
                newGridCell.tag = "fixedObject";
            }
            newGridCell.GetComponent<RectTransform> ().sizeDelta = size;
            newGridCell.GetComponent<BoxCollider2D> ().size = new Vector2 (size.x * 0.8f, size.y * 0.8f);
            if (!objectName.Contains ("railwayObj")) {
                // Non-rail previews stay green until resetColors restores full alpha.
                newGridCell.GetComponent<Image> ().color = GridOverlay.greenColor.HexToColor ();
            }
            newGridCell.GetComponent<Image> ().sprite = newItemSprite;

            //activate fix button
            railwayScreen.getChildGameObject ("fixObject").SetActive (true);
            editModeActive = true;
            activeObjectName = objectName;
            // Rails are listed here rather than in fixGameObject, endStop moves to the newest
            // rail, and the rail is fixed straight away without the fix button; mission 16 counts
            // rails.
            if (objectName.Contains ("railwayObj")) {
                onScreenRailway.Add (newGridCell);
                Vector2 posStopFirst = (onScreenRailway [onScreenRailway.Count - 1].GetComponent<RectTransform> ()).localPosition;
                (GridOverlay.objectsLayer.getChildGameObject ("endStop").GetComponent<RectTransform> ()).localPosition = posStopFirst;

                fixGameObject ();

                if (MainController.currentMission.Equals ("mission16") && PlayerPrefs.GetInt ("mission16") == 0) {
                    mainCam.GetComponent<MissionController> ().startMission ("mission16", 1);
                }
            }

            // Returns the highlighted grid cell to its inactive sprite and full-alpha colour.
            if (GridOverlay.activeGridCell != null) {
                GridOverlay.activeGridCell.GetComponent<Image> ().sprite = notActiveImage;
                GridOverlay.activeGridCell.GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
            }

            // Clears the selection and closes the add menu, so the next placement needs a new
            // slot.
            activeGameObject = null;
            GridOverlay.addLayout.SetActive (false);
        }
    }

    /// <summary>
    /// Edits the train record. All eight keys are copied from the stored record, so it must hold
    /// every key; a branch that finds its item locked or cannot pay returns before anything is
    /// saved. The name prefix picks the branch: trainObj, carriageAdd, carriageObj or wagonObj.
    /// </summary>
    public void addObjectTrain (string objectName) {

        var goObjects = Json.Deserialize (PlayerPrefs.GetString ("constructorTrain")) as Dictionary<string, object>;
        var trainObjects = new Dictionary<string, object> ();
        trainObjects.Add ("train", (string)goObjects ["train"]);
        trainObjects.Add ("wagon", (string)goObjects ["wagon"]);
        trainObjects.Add ("carriage1", (string)goObjects ["carriage1"]);
        trainObjects.Add ("carriage2", (string)goObjects ["carriage2"]);
        trainObjects.Add ("carriage3", (string)goObjects ["carriage3"]);
        trainObjects.Add ("carriage4", (string)goObjects ["carriage4"]);
        trainObjects.Add ("carriage5", (string)goObjects ["carriage5"]);
        trainObjects.Add ("carriage6", (string)goObjects ["carriage6"]);


        if (objectName.Contains ("trainObj")) {
            int objectNumber = int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty));
            // Engine 2 needs opentrain3; without it a video prompt replaces the purchase.
            if (objectNumber == 2 && PlayerPrefs.GetInt ("opentrain3") == 0) {
                openElement = "opentrain3";
                openObject ();
                return;
            }
            string objName = string.Empty;
            if (objectNumber == 0) {
                objName = "Train1";
            }
            if (objectNumber == 1) {
                objName = "Train2";
            }
            if (objectNumber == 2) {
                objName = "Train3";
            }
            // The price is read one below the engine number, as set out at trainCost.
            if (!buyObject (objName, trainCost [objectNumber - 1])) {
                return;
            }
            // Mission 18 counts a purchase of engine 1 or engine 2.
            if (MainController.currentMission.Equals ("mission18") && PlayerPrefs.GetInt ("mission18") == 0) {
                if (objectNumber == 1 || objectNumber == 2) {
                    mainCam.GetComponent<MissionController> ().startMission ("mission18", 1);
                }
            }
            GridOverlay.objectsLayer.getChildGameObject ("trainObject").GetComponent<Image> ().sprite = objectTrainSprites [objectNumber];
            GridOverlay.objectsLayer.getChildGameObject ("trainObject").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();

            // Engine 2 grows to three cells and its centre moves half a cell right, which keeps
            // its left edge in place. With gridConst 100 and centre x, the edge is x − 100 before
            // and (x + 50) − 150 = x − 100 after.
            if (objectNumber == 2) {
                GridOverlay.objectsLayer.getChildGameObject ("trainObject").GetComponent<RectTransform> ().sizeDelta = new Vector2 (3 * GridOverlay.gridConst, GridOverlay.gridConst);
                GridOverlay.objectsLayer.getChildGameObject ("trainObject").transform.position = new Vector2 (GridOverlay.objectsLayer.getChildGameObject ("trainObject").transform.position.x + GridOverlay.gridConst * 0.5f, GridOverlay.objectsLayer.getChildGameObject ("trainObject").transform.position.y);
            } else {
                GridOverlay.objectsLayer.getChildGameObject ("trainObject").GetComponent<RectTransform> ().sizeDelta = new Vector2 (2 * GridOverlay.gridConst, GridOverlay.gridConst);

            }
            trainObjects ["train"] = objectNumber.ToString ();


        }
        if (objectName.Contains ("carriageAdd")) {
            int objectNumber = int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty));
            // Carriage type 2 needs opencarriage3; without it a video prompt replaces the
            // purchase.
            if (objectNumber == 2 && PlayerPrefs.GetInt ("opencarriage3") == 0) {
                openElement = "opencarriage3";
                openObject ();
                return;
            }
            string objName = string.Empty;
            if (objectNumber == 0) {
                objName = "Carriage1Add";
            }
            if (objectNumber == 1) {
                objName = "Carriage2Add";
            }
            if (objectNumber == 2) {
                objName = "Carriage3Add";
            }
		
            if (!buyObject (objName, wagonCost [objectNumber])) {
                return;
            }
            Debug.Log ("missionNum: " + MainController.currentMission);

            // Mission 11 counts the first added carriage and mission 12 the six carriages once the
            // one that fills slot 6 is added, because countCarriage is read before checkTrain
            // recounts it.
            if (MainController.currentMission.Equals ("mission11") && PlayerPrefs.GetInt ("mission11") == 0 && countCarriage == 1) {
                mainCam.GetComponent<MissionController> ().startMission ("mission11", 1);
            }
            if (MainController.currentMission.Equals ("mission12") && PlayerPrefs.GetInt ("mission12") == 0 && countCarriage == 5) {
                mainCam.GetComponent<MissionController> ().startMission ("mission12", countCarriage + 1);
            }
		
            // The new carriage goes into slot countCarriage + 1, so with three slots filled it
            // becomes carriage4; with six filled, none of these tests match.
            if (countCarriage == 1) {
                trainObjects ["carriage2"] = objectNumber.ToString ();
            }
            if (countCarriage == 2) {
                trainObjects ["carriage3"] = objectNumber.ToString ();
            }
            if (countCarriage == 3) {
                trainObjects ["carriage4"] = objectNumber.ToString ();
            }
            if (countCarriage == 4) {
                trainObjects ["carriage5"] = objectNumber.ToString ();
            }
            if (countCarriage == 5) {
                trainObjects ["carriage6"] = objectNumber.ToString ();
            }
		
        }
        // Upgrades the slot in currentCarriage at the same price as adding that carriage type;
        // with currentCarriage 0 the record is left unchanged.
        if (objectName.Contains ("carriageObj")) {
            Debug.Log ("carriageObj");
            int objectNumber = int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty));
            string objName = string.Empty;
            if (objectNumber == 0) {
                objName = "Carriage1Update";
            }
            if (objectNumber == 1) {
                objName = "Carriage2Update";
            }
            if (objectNumber == 2) {
                objName = "Carriage3Update";
            }
		
            if (!buyObject (objName, wagonCost [objectNumber])) {
                return;
            }
		
            if (currentCarriage == 1) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject1").GetComponent<Image> ().sprite = objectCarriageSprites [objectNumber];
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject1").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
                trainObjects ["carriage1"] = objectNumber.ToString ();
            } else if (currentCarriage == 2) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").GetComponent<Image> ().sprite = objectCarriageSprites [objectNumber];
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
                trainObjects ["carriage2"] = objectNumber.ToString ();
            } else if (currentCarriage == 3) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").GetComponent<Image> ().sprite = objectCarriageSprites [objectNumber];
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
                trainObjects ["carriage3"] = objectNumber.ToString ();
            } else if (currentCarriage == 4) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").GetComponent<Image> ().sprite = objectCarriageSprites [objectNumber];
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
                trainObjects ["carriage4"] = objectNumber.ToString ();
            } else if (currentCarriage == 5) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").GetComponent<Image> ().sprite = objectCarriageSprites [objectNumber];
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
                trainObjects ["carriage5"] = objectNumber.ToString ();
            } else if (currentCarriage == 6) {
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").GetComponent<Image> ().sprite = objectCarriageSprites [objectNumber];
                GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
                trainObjects ["carriage6"] = objectNumber.ToString ();
            }
		
		
        }
        if (objectName.Contains ("wagonObj")) {
            int objectNumber = int.Parse (Regex.Replace (objectName, "[^0-9]", String.Empty));
            string objName = string.Empty;
            if (objectNumber == 0) {
                objName = "Wagon1";
            }
            if (objectNumber == 1) {
                objName = "Wagon2";
            }
            if (objectNumber == 2) {
                objName = "Wagon3";
            }
            if (!buyObject (objName, coalCost [objectNumber - 1])) {
                return;
            }
		
            if (MainController.currentMission.Equals ("mission19") && PlayerPrefs.GetInt ("mission19") == 0) {
                mainCam.GetComponent<MissionController> ().startMission ("mission19", 1);
            }
		
            GridOverlay.objectsLayer.getChildGameObject ("wagonObject").GetComponent<Image> ().sprite = objectWagonSprites [objectNumber];
            GridOverlay.objectsLayer.getChildGameObject ("wagonObject").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
            trainObjects ["wagon"] = objectNumber.ToString ();
            // Wagons 1 and 2 set fuelCount to 12 and 48; wagon 0 leaves it as it was.
            if (objectNumber == 1) {
                PlayerPrefs.SetInt ("fuelCount", 12);
            }
            if (objectNumber == 2) {
                PlayerPrefs.SetInt ("fuelCount", 48);
            }

            // When step 41 is done and 42 is not, the map scrolls to its right end before step 42
            // is shown on gridCell4, objectObject3.
            if (PlayerPrefs.GetInt ("tutor41") == 1 && PlayerPrefs.GetInt ("tutor42") == 0) {
                railwayScreen.getChildGameObject ("scrollMap").GetComponent<ScrollRect> ().horizontalNormalizedPosition = 1f;
                mainCam.GetComponent<TutorialController> ().showTutor (42, mainCam.GetComponent<TutorialController> ().tutorialArray [41], railwayScreen, "gridCell4", "objectObject3", (int)(Screen.width * 0.5), new Vector2 ((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3 (1, -1, 1), 40f);
            }
        }
	

        // Saves the edited record; checkTrain then redraws the train and recounts countCarriage
        // from it.
        PlayerPrefs.SetString ("constructorTrain", Json.Serialize (trainObjects));
        checkTrain ();
        GridOverlay.addLayout.SetActive (false);

    }

    /// <summary>
    /// Undoes preview tints by giving every listed item and every train part the full-alpha colour.
    /// </summary>
    public static void resetColors () {
        foreach (GameObject go in onScreenRailway) {
            go.GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        }

        foreach (GameObject go in onScreenObjects) {
            go.GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        }

        foreach (GameObject go in onScreenStation) {
            go.GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        }

        GridOverlay.objectsLayer.getChildGameObject ("trainObject").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        GridOverlay.objectsLayer.getChildGameObject ("wagonObject").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject1").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject2").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject3").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject4").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject5").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
        GridOverlay.objectsLayer.getChildGameObject ("carriageObject6").GetComponent<Image> ().color = GridOverlay.fullAlphaColor.HexToColor ();
    }

    /// <summary>
    /// Also resets colours, then hides the category bar, its seven category buttons and all seven
    /// item layouts.
    /// </summary>
    public static void resetButtons () {
        resetColors ();
        GridOverlay.addLayout.getChildGameObject ("addCategory").SetActive (false);
        for (int i = 1; i <= 7; i++) {
            GridOverlay.addLayout.getChildGameObject ("addCategory" + i).SetActive (false);
        }
        GridOverlay.addLayout.getChildGameObject ("addStationLayout").SetActive (false);
        GridOverlay.addLayout.getChildGameObject ("addRailwayLayout").SetActive (false);
        GridOverlay.addLayout.getChildGameObject ("addObject1Layout").SetActive (false);
        GridOverlay.addLayout.getChildGameObject ("addObject2Layout").SetActive (false);
        GridOverlay.addLayout.getChildGameObject ("addTrainLayout").SetActive (false);
        GridOverlay.addLayout.getChildGameObject ("addWagonLayout").SetActive (false);
        GridOverlay.addLayout.getChildGameObject ("addCarriageLayout").SetActive (false);
    }

    /// <summary>
    /// Works out the slots a scenery object covers from currentPositionName: the prefix gives the
    /// slot number and the digits give the grid cell. Names that match no prefix fall back to slot
    /// 3.
    /// </summary>
    void addPosObjectName () {
        int intPos = int.Parse (Regex.Replace (currentPositionName, "[^0-9]", String.Empty));
        int pos = 3;
		
        if (currentPositionName.Contains ("toptop_left_")) { 
            pos = 4;
        } else if (currentPositionName.Contains ("toptop_right_")) {
            pos = 3;
        } else if (currentPositionName.Contains ("topbottom_left_")) {
            pos = 6;
        } else if (currentPositionName.Contains ("topbottom_right_")) {
            pos = 5;
        } else if (currentPositionName.Contains ("bottombottom_left_")) {
            pos = 8;
        } else if (currentPositionName.Contains ("bottombottom_right_")) {
            pos = 7;
        }

        // Pastures also claim a neighbour. In state 0 an odd slot adds the even slot of its own
        // cell and an even slot adds the odd slot of the next cell; state 1 mirrors this toward
        // the previous cell. Example: state 0 at topbottom_left in gridCell4 gives
        // gridCell4_objectObject6 and gridCell5_objectObject5.
        if (countSpriteObject == 5 || countSpriteObject == 6) {
            if (addHorseState == 0) {
                if (pos == 3 || pos == 5 || pos == 7) {
                    posName.Add ("gridCell" + intPos + "_objectObject" + pos);
                    pos++;
                    posName.Add ("gridCell" + intPos + "_objectObject" + pos);
                } else if (pos == 4 || pos == 6 || pos == 8) {
                    posName.Add ("gridCell" + intPos + "_objectObject" + pos);
                    pos--;
                    intPos = intPos + 1;
                    posName.Add ("gridCell" + intPos + "_objectObject" + pos);
                }
            
            } else {
                if (pos == 3 || pos == 5 || pos == 7) {
                    posName.Add ("gridCell" + intPos + "_objectObject" + pos);
                    pos++;
                    intPos = intPos - 1;
                    posName.Add ("gridCell" + intPos + "_objectObject" + pos);
                } else if (pos == 4 || pos == 6 || pos == 8) {
                    posName.Add ("gridCell" + intPos + "_objectObject" + pos);
                    pos--;
                    posName.Add ("gridCell" + intPos + "_objectObject" + pos);
                }
            }
        }else{
            posName.Add ("gridCell" + intPos + "_objectObject" + pos);
        }

    }

    /// <summary>
    /// Lists the slots a station covers, always in slot rows 3 to 6. Each grid cell has an odd
    /// right column and an even left column, and higher cell numbers lie further left. Type 0
    /// covers three columns, type 1 four and type 2 five, giving 6, 8 or 10 names.
    /// </summary>
    void addPosName () {
        int intPos = int.Parse (Regex.Replace (currentPositionName, "[^0-9]", String.Empty));
        bool isLeft = false;
		
        // isLeft comes from the direction part of the name; right_ is tested first.
        if (currentPositionName.Contains ("right_")) {
            isLeft = false;
        } else if (currentPositionName.Contains ("left_")) {
            isLeft = true;
        }
		
        // State 0 spreads toward higher cell numbers. Example: type 0 at topbottom_left in
        // gridCell2 gives slots 4 and 6 of gridCell2, then slots 3 to 6 of gridCell3.
        if (addStationState == 0) {
            if (countSprite == 0) {
                if (isLeft) {
                    posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                    intPos++;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                } else {
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos++;
                    posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                }		
            } else if (countSprite == 1) {
                if (isLeft) {
                    posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                    intPos++;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos++;
                    posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                } else {
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos++;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                }
			
            } else {
                if (isLeft) {
                    posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                    intPos++;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos++;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                } else {
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos++;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos++;
                    posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                }
			
			
            }
        }
		


        // State 1 straddles the slot. For type 0, a left slot takes its own cell and the right
        // column of the next cell, and a right slot its own cell and the left column of the
        // previous one. Types 1 and 2 test minTopBottomRight as addObject did, so the listed cells
        // match the offset applied there.
        if (addStationState == 1) {
            if (countSprite == 0) {
                if (isLeft) {
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos++;
                    posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                } else {
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos--;
                    posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                }		
            } else if (countSprite == 1) {
                if (minTopBottomRight == 1) {
                    if (isLeft) {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos++;
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                    } else {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                        intPos = intPos + 2;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                    }
                } else {
                    if (isLeft) {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                        intPos = intPos + 2;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                    } else {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                    }
                }
			
            } else {
                if (minTopBottomRight == 1) {
                    if (isLeft) {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos++;
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos++;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                    } else {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                        intPos = intPos + 2;
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                    }
                } else if (minTopBottomRight == 3) {
                    if (isLeft) {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                        intPos = intPos + 2;
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                    } else {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos = intPos + 2;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                    }
                } else {
                    if (isLeft) {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos = intPos + 2;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                    } else {
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        for (int j = 3; j <= 6; j++) {
                            posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                        }
                        intPos--;
                        posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                        posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                    }
                }
			
			
			
            }
        }
		
		
        // State 2 spreads toward lower cell numbers. For type 1 from a right slot, for example, it
        // takes the right column of the slot's cell, both columns of the next lower cell and the
        // left column of the one below that.
        if (addStationState == 2) {
            if (countSprite == 0) {
                if (isLeft) {
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos--;
                    posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                } else {
                    posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                    intPos--;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                }		
            } else if (countSprite == 1) {
                if (isLeft) {
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos--;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                } else {
                    posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                    intPos--;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos--;
                    posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                }
			
            } else {
                if (isLeft) {
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos--;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos--;
                    posName.Add ("gridCell" + intPos + "_" + "objectObject4");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject6");
                } else {
                    posName.Add ("gridCell" + intPos + "_" + "objectObject3");
                    posName.Add ("gridCell" + intPos + "_" + "objectObject5");
                    intPos--;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                    intPos--;
                    for (int j = 3; j <= 6; j++) {
                        posName.Add ("gridCell" + intPos + "_" + "objectObject" + j);
                    }
                }
			
            }
        }

    }
}
