/*
 * Runs a train-driving scene from one Unity component on the camera object. The camera's z
 * position stands for the train: it builds a track from the constructor's layout, simulates speed,
 * furnace pressure and fuel, handles station stops, doors and fares, and turns the train around at
 * each end. Update runs every frame in a fixed order: it ticks the free-gold countdown, spends
 * furnace pressure by distance, chooses to accelerate or brake from the brake lever and pressure,
 * moves the camera, checks stations and the track end, and animates a tumbleweed. SetRoad calls
 * Reset before placing anything, so objects from an earlier run are destroyed first. Money, fuel,
 * mission and tutorial progress and sound settings are kept in PlayerPrefs, which
 * MissionController, TutorialController and the constructor also read and write. The flags
 * stationStop, openDoors, runTrain, startMotion and stopMotion gate each other: the train moves
 * only while the doors are shut and it is not held at a station.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using MiniJSON;
using System.Text.RegularExpressions;

/// <summary>
/// Must sit on the camera object. Its transform is moved as the train, and the AudioSource
/// components on the same object are picked by index in Start.
/// </summary>
public class MainController : MonoBehaviour
{

    /// <summary>
    /// Filled in later by the connectivity coroutine started in Start, and false until that result
    /// arrives. WatchVideoMoney reads it before asking for a rewarded video.
    /// </summary>
    public static bool isInternetConnected = false;

    public GoogleAnalyticsV3 googleAnalytics;

    public GameObject mainMenu, gameScreen, gameMenu, tutorialMenu, advMenu, missionMenu, missionComplete,
    railwayScreen, goldMenu, soundMenu, railwayCam, basketMenu, noWatchAds;

    public GameObject cabin1, cabin2, cabin3;
    /// <summary>
    /// Instrument and control objects of the active cabin. They are bound in SetCabin and stay null
    /// until it runs, which is why rotateArrows and Reset check for null.
    /// </summary>
    private GameObject speedArrow, pressArrow, furnacePressArrow, furnaceLevelArrow, 
    brakeLever, cabinFurnace, furnaceLever, cabinDoors;

    public GameObject signal1, signal2, signal3, barrier, endBarrier, startBarrier, 
    stopLine, grassTerrain, grassTerrainStart, grassStart, grass, newObject, rails, railsStart;

    /// <summary>
    /// Current speed in units per second. Update moves the camera by it, the speed gauge turns by
    /// it in degrees, and it is held between 0 and speedLevel.
    /// </summary>
    public float speedCamera;
    /// <summary>
    /// Distance behind the camera past which destroyObjects removes track pieces.
    /// </summary>
    private float destroyConst;
    /// <summary>
    /// camStartPosition is the camera position at Start, restored by StartGame. targetCam is the
    /// point the camera moves toward in the current frame.
    /// </summary>
    private Vector3 camStartPosition, targetCam;

    /// <summary>
    /// startMotion means accelerating and stopMotion means braking; only one is set at a time.
    /// curStationStop stays true from entering a station zone until the camera leaves it on the far
    /// side.
    /// </summary>
    private bool startMotion, stopMotion, openDoors, curStationStop;

    /// <summary>
    /// Shared with other controllers. It decides which mission receives progress reports from the
    /// events in this class.
    /// </summary>
    public static string currentMission;
    /// <summary>
    /// currentTrain is a 0-based train index from the saved train (0 to 2 pick the acceleration
    /// tables). currentStation indexes stationArray and is the station whose zone was entered last.
    /// </summary>
    private int currentTrain, currentStation;
    /// <summary>
    /// Armed once the camera is outside the current station's zone, and cleared by
    /// stopTrainStation. A train already stopped at a station therefore cannot trigger another stop
    /// there until it leaves the ±100 zone.
    /// </summary>
    private bool checkStation;

    public static int currentTutor;
    /// <summary>
    /// Set by startTrainMotion and waitPassIn, cleared by stopTrainMotion and Reset. Update only
    /// picks accelerate or brake from the controls while it is true.
    /// </summary>
    private bool runTrain;

    /// <summary>
    /// Handles to the door coroutines. Reset uses waitPassCorOut to stop a pending fare payout.
    /// </summary>
    private IEnumerator waitPassCorOut, waitPassCorIn;

    /// <summary>
    /// Three sprite sets, one per cabin. SetCabin copies one set into the private fields below so
    /// the rest of the class needs no cabin checks.
    /// </summary>
    public Sprite closeDoorCabin1, openDoorCabin1, closeDoorCabin2, openDoorCabin2,
    closeDoorCabin3, openDoorCabin3;
    private Sprite closeDoorSprite, openDoorSprite;

    public Sprite furnaceCloseCabin1, furnaceOpenCabin1, furnaceCloseCabin2, furnaceOpenCabin2,
    furnaceCloseCabin3, furnaceOpenCabin3;
    private Sprite furnaceSpriteClosed, furnaceSpriteOpen;

    public Sprite beepUpCabin1, beepDownCabin1, beepUpCabin2, beepDownCabin2, beepUpCabin3, beepDownCabin3;
    private Sprite beepUp, beepDown;

    public Sprite stone1, stone2, stone3;

    public GameObject tumble, tumble2;
    private Vector3 targetTumble;

    private GameObject cabinBeep;

    /// <summary>
    /// furnaceCountClick is the furnace pressure (0, 50, 100 or 150 when set by shovelling) and is
    /// spent one unit per distance tick. fuelCount is the stored fuel, saved to PlayerPrefs each
    /// time it drops.
    /// </summary>
    private bool furnaceOpen;
    private int furnaceCountClick, fuelCount;

    private AudioSource furnaceFireS, furnaceCloseS, furnaceOpenS, runS, stopS, closeS, openS, cheerS, backS;
    public AudioSource endmissionS, beepS, buyS, setS;

    public AudioSource[] allMyAudioSources;

    /// <summary>
    /// Rewarded videos watched this session. alertButtonYes shows noWatchAds instead of another
    /// video once it reaches 3.
    /// </summary>
    private int countShowAd = 0;
    /// <summary>
    /// The z position at which the next furnace tick happens. 0 means no tick has been placed yet,
    /// and Update places the first one from camStartPosition.
    /// </summary>
    private float curFurnaceLevel = 0;

    /// <summary>
    /// Seconds left before free gold can be claimed again. 0 means it is available now.
    /// </summary>
    private float timer;

    /// <summary>
    /// endAnim is set once the train comes within 50 units of the barrier ahead, so the turn-around
    /// prompt starts only once per end. RotateEndWait and Reset clear it.
    /// </summary>
    bool endAnim;
    IEnumerator RotateWaitCor, RotateTextWaitCor, RotateEndWaitCor;

    /// <summary>
    /// countGold is the number of free-gold rewards so far and picks the next cooldown.
    /// currentFClick is the number of shovels since the furnace was last closed, at most 3.
    /// </summary>
    int countGold = 0, currentFClick;

    public List<GameObject> objectsListCat1 = new List<GameObject>();
    public List<GameObject> objectsListCat2 = new List<GameObject>();
    public List<GameObject> objectsListStations = new List<GameObject>();

    /// <summary>
    /// True while travelling toward +z and endBarrier, false while travelling back toward
    /// startBarrier. RotateTrain flips it and Reset sets it to true.
    /// </summary>
    public static bool normalDirection = true;

    /// <summary>
    /// Top speed for the current frame. Update resets it to 150 every frame and lowers it to 30
    /// close to the end of the track.
    /// </summary>
    private int speedLevel = 150;
    /// <summary>
    /// Speed change per frame. Update chooses it from the train index and the current speed band,
    /// and it is restored to 0.9 when braking reaches zero and in Reset.
    /// </summary>
    public float speedConst = 0.9f;
    /// <summary>
    /// Cleared by the first Update, which seeds targetCam from the camera position.
    /// </summary>
    private bool startGame = true;

    public int choose = 1;

    /// <summary>
    /// Every object spawned for the track is kept in one of these lists. Reset destroys each of
    /// them and clears the lists.
    /// </summary>
    private List<GameObject> allBlocks = new List<GameObject>();
    /// <summary>
    /// allSignalBefore holds the signals placed before each station, for +z travel. allSignalAfter
    /// holds the mirrored signals, for -z travel. Only the set that matches normalDirection is
    /// active.
    /// </summary>
    private List<GameObject> allSignalBefore = new List<GameObject>();
    private List<GameObject> allSignalAfter = new List<GameObject>();
    private List<GameObject> allRails = new List<GameObject>();
    private List<GameObject> allGrass = new List<GameObject>();
    /// <summary>
    /// Stations in the order addObject created them. Index 0 is the first station, placed at a
    /// fixed z, and Update derives the furnace tick length from index 1.
    /// </summary>
    private List<GameObject> stationArray = new List<GameObject>();

    /// <summary>
    /// startDoors blocks door toggles while a door coroutine is pending. stationStop holds the
    /// train still until the doors close again. startBeep blocks the horn for 2 seconds after each
    /// use.
    /// </summary>
    private bool startDoors = true, stationStop = true, startBeep = true;

    /// <summary>
    /// currentWagon comes from the saved train; 1 selects the 20° per fuel scale of the level gauge
    /// and any other value selects 5°. countCarriage (1 to 6) multiplies each fare.
    /// </summary>
    private int currentWagon = 1, countCarriage = 1;

    /// <summary>
    /// Half the sideways distance a tumbleweed crosses. Each crossing covers 300 units.
    /// </summary>
    private float tumbleOffset = 150;
    /// <summary>
    /// True right after a start or Reset, so the first door opening pays no fare and only clears
    /// the flag.
    /// </summary>
    private bool startPass = true;

    void Awake()
    {
    }

    void Start()
    {

        // Saved once, so every later StartGame puts the camera back at this exact point.
        camStartPosition = gameObject.transform.position;

        // Sources are taken by index, so the AudioSource components on this object must keep this
        // order and number at least 23. Per-cabin variants sit in runs of three: beep 1–3, close
        // 4–6, open 10–12, run 14–16, stop 17–19.
        allMyAudioSources = gameObject.GetComponents<AudioSource>();
        backS = allMyAudioSources[0];
        beepS = allMyAudioSources[1];
        closeS = allMyAudioSources[4];
        furnaceCloseS = allMyAudioSources[7];
        endmissionS = allMyAudioSources[8];
        furnaceFireS = allMyAudioSources[9];
        openS = allMyAudioSources[10];
        furnaceOpenS = allMyAudioSources[13];
        runS = allMyAudioSources[14];
        stopS = allMyAudioSources[17];
        setS = allMyAudioSources[20];
        buyS = allMyAudioSources[21];
        cheerS = allMyAudioSources[22];


        googleAnalytics.StartSession();

        // The callback runs when the check finishes. Until then the flag keeps its previous value,
        // false on first load.
        StartCoroutine(SFun.checkInternetConnection((isConnected) =>
        {
            isInternetConnected = isConnected;
        }));

        // An empty key means first launch. This session then runs as mission0 while mission1 is
        // stored for later loads.
        if (PlayerPrefs.GetString("currentmission").Equals(""))
        {

            currentMission = "mission0";
            PlayerPrefs.SetString("currentmission", "mission1");

        }
        else
        {
            currentMission = PlayerPrefs.GetString("currentmission");
        }

        GetComponent<MissionController>().checkMission("allmission", 0);

        // Must follow the audio assignments above, because checkSound sets mute on each of those
        // sources.
        checkSound();
             
    }

    /// <summary>
    /// Builds the whole track from the constructor's static lists: lane objects, stations with
    /// their signals, then rails with grass, stones and one tumbleweed. It resets everything first,
    /// and it needs at least one railway entry, because endBarrier is placed on the last rail.
    /// </summary>
    public void SetRoad()
    {

        // Destroys objects from a previous run before new ones are added, so the lists hold only
        // this track.
        Reset();

        // The saved train is JSON whose values are all strings. train and wagon must parse as
        // integers. With no saved train, currentTrain and currentWagon keep their previous values.
        if (!PlayerPrefs.GetString("constructorTrain").Equals(""))
        {
            var savedTrain = Json.Deserialize(PlayerPrefs.GetString("constructorTrain")) as Dictionary<string, object>;
            currentTrain = int.Parse((string)savedTrain["train"]);
            currentWagon = int.Parse((string)savedTrain["wagon"]);

            // One carriage is always counted, and each non-empty carriage2–carriage6 adds one. For
            // example, carriage2 and carriage3 set with the rest empty gives 3, which triples each
            // fare.
            countCarriage = 1;

            if (!((string)savedTrain["carriage2"]).Equals(""))
            {
                countCarriage++;
            }
            if (!((string)savedTrain["carriage3"]).Equals(""))
            {
                countCarriage++;
            }
            if (!((string)savedTrain["carriage4"]).Equals(""))
            {
                countCarriage++;
            }
            if (!((string)savedTrain["carriage5"]).Equals(""))
            {
                countCarriage++;
            }
            if (!((string)savedTrain["carriage6"]).Equals(""))
            {
                countCarriage++;
            }
                
        }

        // currentTrain is 0-based while SetCabin takes 1 to 3, so train 0 uses cabin1.
        SetCabin(currentTrain + 1);

        // A name's prefix picks the lane (toptop_, topbottom_ or bottombottom_), and all its
        // digits joined form the grid index: "topbottom_12" gives lane right and far 12. Any other
        // prefix leaves goPos empty, so addObject keeps the barrier's x. A name with no digits
        // makes int.Parse throw.
        foreach (GameObject go in ConstructorController.onScreenObjects)
        {
            string goPos = string.Empty;
            if (go.name.Contains("toptop_"))
            {
                goPos = "rightright";
            }
            else if (go.name.Contains("topbottom_"))
            {
                goPos = "right";
            }
            else if (go.name.Contains("bottombottom_"))
            {
                goPos = "left";
            }
            // Strips every non-digit, so digits anywhere in the name join into one number.
            int far = int.Parse(Regex.Replace(go.name, "[^0-9]", ""));
            Sprite sprite = go.GetComponent<Image>().sprite;

            addObject(goPos, sprite, far,"objects");

        }

        // Stations carry only a grid index in their names. The sprite name decides their sideways
        // offset inside addObject.
        foreach (GameObject go in ConstructorController.onScreenStation)
        {
            int far = int.Parse(Regex.Replace(go.name, "[^0-9]", ""));
            Sprite sprite = go.GetComponent<Image>().sprite;
            addObject(string.Empty, sprite, far, "station");

        }

        // Each railway entry appends 20 rails. Because i restarts at 0 for every entry,
        // repeatRails also adds one grass terrain per entry.
        foreach (GameObject go in ConstructorController.onScreenRailway)
        {
            for (int i = 0;i<20 ;i++)
            {
                repeatRails(i);
            }
            
        }


        // The end barrier sits 5 units above the last rail placed. With no railway entries
        // allRails is empty, and this index fails.
        endBarrier.transform.position = new Vector3(allRails[allRails.Count - 1].transform.position.x, allRails[allRails.Count - 1].transform.position.y + 5, allRails[allRails.Count - 1].transform.position.z);
        // Shared through the constructor's static field, which stores where the track ends.
        ConstructorController.lastCamPosition = endBarrier.transform.position;


        // One stone for every fourth rail: indexes 0, 4, 8, 12 and 16 of each 20-rail entry give 5
        // stones. The rail's z is passed as an offset that addStone adds to startBarrier's z.
        for (int i = 0; i < allRails.Count; i++)
        {
            if (i % 4 == 0)
            {
                addStone(allRails[i].transform.position.z);
            }
        }

        addTumble();

    }

    /// <summary>
    /// Shows one of three cabin panels and rebinds the gauges, controls, sprites and the cabin's
    /// own sound variants to it. Any value other than 1 to 3 hides all cabins and keeps the earlier
    /// bindings, so the cabinDoors lines below then use whatever was bound before.
    /// </summary>
    public void SetCabin(int cabin)
    {

        cabin1.SetActive(false);
        cabin2.SetActive(false);
        cabin3.SetActive(false);

        if (cabin == 1)
        {

            cabin1.SetActive(true);
            speedArrow = SFun.getChildGameObject(cabin1, "speed_arrow");
            pressArrow = SFun.getChildGameObject(cabin1, "press_arrow");
            furnaceLevelArrow = SFun.getChildGameObject(cabin1, "furnace_level_arrow");
            furnacePressArrow = SFun.getChildGameObject(cabin1, "furnace_press_arrow");

            brakeLever = SFun.getChildGameObject(cabin1, "brake_lever");
            cabinFurnace = SFun.getChildGameObject(cabin1, "cabin_furnace");
            furnaceLever = SFun.getChildGameObject(cabin1, "furnace_lever");
            cabinDoors = SFun.getChildGameObject(cabin1, "cabin_doors");
            cabinBeep = SFun.getChildGameObject(cabin1, "cabin_beep");

            closeDoorSprite = closeDoorCabin1;
            openDoorSprite = openDoorCabin1;
            furnaceSpriteClosed = furnaceCloseCabin1;
            furnaceSpriteOpen = furnaceOpenCabin1;
            beepUp = beepUpCabin1;
            beepDown = beepDownCabin1;

            beepS = allMyAudioSources[1];
            closeS = allMyAudioSources[4];
            openS = allMyAudioSources[10];
            runS = allMyAudioSources[14];
            stopS = allMyAudioSources[17];


        }
        else if (cabin == 2)
        {

            cabin2.SetActive(true);
            speedArrow = SFun.getChildGameObject(cabin2, "speed_arrow");
            pressArrow = SFun.getChildGameObject(cabin2, "press_arrow");
            furnaceLevelArrow = SFun.getChildGameObject(cabin2, "furnace_level_arrow");
            furnacePressArrow = SFun.getChildGameObject(cabin2, "furnace_press_arrow");

            brakeLever = SFun.getChildGameObject(cabin2, "brake_lever");
            cabinFurnace = SFun.getChildGameObject(cabin2, "cabin_furnace");
            furnaceLever = SFun.getChildGameObject(cabin2, "furnace_lever");
            cabinDoors = SFun.getChildGameObject(cabin2, "cabin_doors");
            cabinBeep = SFun.getChildGameObject(cabin2, "cabin_beep");

            closeDoorSprite = closeDoorCabin2;
            openDoorSprite = openDoorCabin2;
            furnaceSpriteClosed = furnaceCloseCabin2;
            furnaceSpriteOpen = furnaceOpenCabin2;
            beepUp = beepUpCabin2;
            beepDown = beepDownCabin2;

            beepS = allMyAudioSources[2];
            closeS = allMyAudioSources[5];
            openS = allMyAudioSources[11];
            runS = allMyAudioSources[15];
            stopS = allMyAudioSources[18];

        }
        else if (cabin == 3)
        {

            cabin3.SetActive(true);
            speedArrow = SFun.getChildGameObject(cabin3, "speed_arrow");
            pressArrow = SFun.getChildGameObject(cabin3, "press_arrow");
            furnaceLevelArrow = SFun.getChildGameObject(cabin3, "furnace_level_arrow");
            furnacePressArrow = SFun.getChildGameObject(cabin3, "furnace_press_arrow");

            brakeLever = SFun.getChildGameObject(cabin3, "brake_lever");
            cabinFurnace = SFun.getChildGameObject(cabin3, "cabin_furnace");
            furnaceLever = SFun.getChildGameObject(cabin3, "furnace_lever");
            cabinDoors = SFun.getChildGameObject(cabin3, "cabin_doors");
            cabinBeep = SFun.getChildGameObject(cabin3, "cabin_beep");

            closeDoorSprite = closeDoorCabin3;
            openDoorSprite = openDoorCabin3;
            furnaceSpriteClosed = furnaceCloseCabin3;
            furnaceSpriteOpen = furnaceOpenCabin3;
            beepUp = beepUpCabin3;
            beepDown = beepDownCabin3;

            beepS = allMyAudioSources[3];
            closeS = allMyAudioSources[6];
            openS = allMyAudioSources[12];
            runS = allMyAudioSources[16];
            stopS = allMyAudioSources[19];

        }

        // Resets the visuals to doors closed and furnace closed, with the brake lever at 60°.
        // Update treats 60° as braking (not ≤30 and not ≥300), so a fresh cabin starts with the
        // brake on.
        cabinDoors.GetComponent<Image>().sprite = closeDoorSprite;
        cabinFurnace.GetComponent<Image>().sprite = furnaceSpriteClosed;
        brakeLever.transform.rotation = Quaternion.Euler(0, 0, 60);

        // The startFuel flag is 0 only on the first SetCabin ever, which grants 12 fuel once.
        if (PlayerPrefs.GetInt("startFuel")==0) {

            PlayerPrefs.SetInt("startFuel", 1);
            PlayerPrefs.SetInt("fuelCount", 12);

        }
   
        // Reloaded on every SetCabin, so the gauge shows the stored fuel even after it was spent
        // in an earlier run.
        fuelCount = PlayerPrefs.GetInt("fuelCount");

    }
    
    /// <summary>
    /// Freezes the train: Update no longer moves the camera because neither motion flag is set.
    /// speedCamera is left as it is, so motion resumes from the old speed once runTrain is set
    /// again.
    /// </summary>
    public void stopTrainMotion(){

        runTrain = false;

        startMotion = false;
        stopMotion = false;

        if (runS.isPlaying)
        {
            runS.Stop();
        }
        if (stopS.isPlaying)
        {
            stopS.Stop();
        }
     

    }

    /// <summary>
    /// Only sets runTrain. Update then chooses accelerate or brake from the lever and the pressure,
    /// as long as the doors are shut and no station hold is on.
    /// </summary>
    public void startTrainMotion()
    {

        runTrain = true;

    }

    /// <summary>
    /// Per-frame driver. The order matters: furnace ticks use last frame's position, motion flags
    /// are chosen before the camera moves, and station checks then use the new position.
    /// </summary>
    void Update()
    {

        // Counts the free-gold cooldown down and clamps it at 0. For example, a timer of 125.4
        // shows as 2 minutes and 5 seconds, "02:05".
        if (timer > 0)
        {

            timer -= Time.deltaTime;

            if (timer < 0)
            {
                timer = 0;
            }

            int minutes = Mathf.FloorToInt(timer / 60);
            int seconds = Mathf.FloorToInt(timer - minutes * 60);

            string textTime = string.Format("{0:00}:{1:00}", minutes, seconds);
            SFun.getChildGameObject(mainMenu, "freegold_time").GetComponent<Text>().text = textTime;

        }
        else
        {
            // Once the cooldown ends, CheckGold turns the free-gold button back on. Its color
            // check keeps that from repeating every frame.
            CheckGold();
        }

        // Escape outside the main menu goes back to it through Back. From the main menu it quits.
        if (Input.GetKeyUp(KeyCode.Escape) == true)
        {

            if (mainMenu.activeSelf == false)
            {
                Back();
            }
            else
            {
                Application.Quit();
            }

        }

      

        // Runs only in the first frame, so targetCam never starts at the zero vector.
        if (startGame == true)
        {
            startGame = false;
            targetCam = gameObject.transform.position;
        }

        // The furnace only burns with at least two stations, because the tick length is taken from
        // stationArray[1].
        if (stationArray.Count > 1)
        {

            // furnaceTick is the travel distance per furnace tick: the second station's z divided by
            // 50 with integer truncation. A station at z 5000 gives one tick every 100 units.
            int furnaceTick = (int)(stationArray[1].transform.position.z) / 50;   

            if (normalDirection)
            {

                if (curFurnaceLevel == 0)
                {

                    curFurnaceLevel = camStartPosition.z + furnaceTick;

                }

                // Each time the camera passes the tick position, one unit of furnace pressure is
                // spent and the next tick is placed furnaceTick further along. Reverse travel mirrors
                // this with ≤ and subtraction.
                if (transform.position.z >= curFurnaceLevel)
                {
                    if (furnaceCountClick > 0)
                    {
                        furnaceCountClick--;
                    }

                    curFurnaceLevel = transform.position.z + furnaceTick;

                    
                }

            }
            else
            {

                if (transform.position.z <= curFurnaceLevel)
                {
                    if (furnaceCountClick > 0)
                    {
                        furnaceCountClick--;
                    }

                    curFurnaceLevel = transform.position.z - furnaceTick;

                }

            }

            // Tutorial 14 is shown once, when pressure is low, tutorial 13 is done and 14 is not.
            if (furnaceCountClick <= 10)
            {

                if (PlayerPrefs.GetInt("tutor13") == 1 && PlayerPrefs.GetInt("tutor14") == 0)
                {
                    stopTrainMotion();
                    GetComponent<TutorialController>().showTutor(14, GetComponent<TutorialController>().tutorialArray[13], gameMenu, "cabin1", "cabin_furnace", (int)(Screen.width * 0.9), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(1, -1, 1),180);
                   
                } 

            }

        }

        // Becomes true within 300 units of the barrier ahead. The speed code then caps speed at 30
        // and changes it in larger steps.
        bool lastRoad = false;

        // Nothing below moves the train while the doors are open or the train is held at a
        // station, so stationStop and openDoors must both be cleared before the train can run.
        if (!openDoors && !stationStop)
        {

            // Mission 10 is reported with 70% of the current speed, truncated. For example, speed
            // 100 reports 70.
            int missionSpeed = (int)(speedCamera * 0.7f);

            if (currentMission.Equals("mission10"))
            {

                if (PlayerPrefs.GetInt("mission10") == 0)
                {
                    GetComponent<MissionController>().startMission("mission10", missionSpeed);
                }
            }

            if (runTrain)
            {

                // eulerAngles.z lies in 0–360, so the test accepts angles from -60° to 30°. That
                // counts as brake released: with pressure the train accelerates, and with no
                // pressure it brakes and the pressure needle is snapped to 0. Any other angle,
                // such as the starting 60°, brakes.
                if (brakeLever.transform.rotation.eulerAngles.z <= 30 || brakeLever.transform.rotation.eulerAngles.z >= 300)
                {
                    if (furnaceCountClick <= 0)
                    {

                        furnacePressArrow.transform.rotation = Quaternion.Euler(0, 0, 0);

                        startMotion = false;
                        stopMotion = true;

                    }
                    else {
                        startMotion = true;
                        stopMotion = false;
                    }

                }
                else
                {

                    startMotion = false;
                    stopMotion = true;

                }

                if (normalDirection)
                {
                    if (transform.position.z >= endBarrier.transform.position.z - 300)
                    {
                        lastRoad = true;
                    }
                }
                else
                {
                    if (startBarrier.transform.position.z + 300 >= transform.position.z)
                    {
                        lastRoad = true;
                    }
                }
            }

            // targetCam is put a full speedCamera ahead while the step is only speedCamera ×
            // deltaTime, so MoveTowards always advances exactly one step. At speed 100 and 0.02 s
            // per frame the camera moves 2 units. The camera keeps moving while braking until
            // speed reaches 0.
            if (startMotion || stopMotion)
            {

                targetCam = gameObject.transform.position;
                if (normalDirection)
                {
                    targetCam.z = targetCam.z + (speedCamera);
                }
                else
                {
                    targetCam.z = targetCam.z - (speedCamera);
                }
                float step = speedCamera * Time.deltaTime;

                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, targetCam, step);

            }

            // Resets the cap every frame, so leaving lastRoad restores the top speed of 150.
            speedLevel = 150;

            // Acceleration per frame depends on the train and the speed band: below 20, 20 to 100,
            // and above 100. For example, train 1 at speed 50 gains 1.5 per frame. currentTrain
            // values outside 0–2 keep the previous speedConst.
            if (startMotion)
            {

                if (currentTrain == 0)
                {
                    if (speedCamera < 20)
                    {
                        speedConst = 0.3f;
                    }
                    else if (speedCamera < 100)
                    {
                        speedConst = 0.7f;
                    }
                    else
                    {
                        speedConst = 0.1f;
                    }
                }
                else if (currentTrain == 1)
                {
                    if (speedCamera < 20)
                    {
                        speedConst = 0.9f;
                    }
                    else if (speedCamera < 100)
                    {
                        speedConst = 1.5f;
                    }
                    else
                    {
                        speedConst = 0.7f;
                    }
                }
                else if (currentTrain == 2)
                {
                    if (speedCamera < 20)
                    {
                        speedConst = 1.2f;
                    }
                    else if (speedCamera < 100)
                    {
                        speedConst = 1.7f;
                    }
                    else
                    {
                        speedConst = 0.9f;
                    }
                }

                // Near the end, a train at 150 is over the cap of 30 and loses 4 per frame. Once
                // at or below 30 it gains 4 and is clamped back to 30, so it holds at 30.
                if (lastRoad)
                {
                    speedConst = 4.0f;
                    speedLevel = 30;
                }


                // The clamp stops speed exactly at the cap. For example, train 0 above 100 goes
                // 149.9 → 150.0.
                if (speedCamera <= speedLevel)
                {
                    speedCamera = speedCamera + speedConst;
                    if (speedCamera >= speedLevel)
                    {
                        speedCamera = speedLevel;
                    }
                    if (!runS.isPlaying)
                    {
                        runS.Play();
                    }
                    if (stopS.isPlaying)
                    {
                        stopS.Stop();
                    }
                }
                else
                {
                    // Speed above the cap, which happens when lastRoad lowers it, falls by
                    // speedConst each frame and never goes below 0. The stop sound replaces the
                    // run sound while this happens.
                    if (speedCamera > 0)
                    {
                        speedCamera = speedCamera - speedConst;

                        if (speedCamera < 0)
                        {
                            speedCamera = 0;
                        }
                        if (runS.isPlaying)
                        {
                            runS.Stop();
                        }
                        if (!stopS.isPlaying)
                        {
                            stopS.Play();
                        }

                    }
                }
            }

            // Braking uses its own per-train table, usually stronger than acceleration, and 3 per
            // frame near the end. For example, train 0 braking from 10 loses 1 per frame and stops
            // after 10 frames.
            if (stopMotion)
            {

                if (currentTrain == 0)
                {
                    if (speedCamera < 20)
                    {
                        speedConst = 1;
                    }
                    else if (speedCamera < 100)
                    {
                        speedConst = 1.5f;
                    }
                    else
                    {
                        speedConst = 0.5f;
                    }
                }
                else if (currentTrain == 1)
                {
                    if (speedCamera < 20)
                    {
                        speedConst = 1.2f;
                    }
                    else if (speedCamera < 100)
                    {
                        speedConst = 1.7f;
                    }
                    else
                    {
                        speedConst = 0.7f;
                    }
                }
                else if (currentTrain == 2)
                {
                    if (speedCamera < 20)
                    {
                        speedConst = 1.5f;
                    }
                    else if (speedCamera < 100)
                    {
                        speedConst = 2f;
                    }
                    else
                    {
                        speedConst = 1;
                    }
                }

                if (lastRoad)
                {
                    speedConst = 3.0f;
                }

                // At 0, braking ends: stopMotion is cleared, both motion sounds stop and
                // speedConst goes back to its default, so only the lever and runTrain can start
                // motion again.
                if (speedCamera > 0)
                {
                    speedCamera = speedCamera - speedConst;

                    if (speedCamera < 0)
                    {
                        speedCamera = 0;
                    }

                    if (runS.isPlaying)
                    {
                        runS.Stop();
                    }
                    if (!stopS.isPlaying)
                    {
                        stopS.Play();
                    }

                }
                else
                {
                    stopMotion = false;

                    if (stopS.isPlaying)
                    {
                        stopS.Stop();
                    }
                    if (runS.isPlaying)
                    {
                        runS.Stop();
                    }

                    speedConst = 0.9f;
                }

            }

            rotateArrows();

            // Mission 4 gets the current speed every frame, but only after mission 3 is complete
            // and while mission 4 is not yet done.
            if (PlayerPrefs.GetInt("mission4").Equals(0))
            {
                if (!PlayerPrefs.GetInt("mission3").Equals(0))
                {
                    GetComponent<MissionController>().startMission("mission4", (int)speedCamera);
                }
            }

            if (stationArray.Count > 1)
            {

                for (int i = 0; i < stationArray.Count; i++)
                {

                    // Each station covers z ± 100. For example, a station at z 4000 spans 3900 to
                    // 4100.
                    float zone = 100;

                    // Entering any station's zone other than the current one makes it current and
                    // marks it as not yet passed.
                    if (currentStation != i)
                    {
                        if (stationArray[i].transform.position.z - zone <= gameObject.transform.position.z)
                        {
                            if (stationArray[i].transform.position.z + zone >= gameObject.transform.position.z)
                            {
                                currentStation = i;
                                curStationStop = true;
                            }
                        }
                    }

                    // This test uses currentStation, not i, so it gives the same answer for every
                    // station in the loop. It re-arms stopping once the camera is outside the
                    // current station's zone.
                    if (stationArray[currentStation].transform.position.z - zone >= gameObject.transform.position.z
                        || stationArray[currentStation].transform.position.z + zone <= gameObject.transform.position.z)
                    {
                        checkStation = true;
                    }


                    // A train that enters an armed zone at speed 20 or less stops there. For
                    // example, a station at 4000 with the camera at 3920 at speed 15 calls
                    // stopTrainStation.
                    if (speedCamera <= 20)
                    {
                        if (checkStation)
                        {
                            if (stationArray[i].transform.position.z - zone <= gameObject.transform.position.z)
                            {
                                if (stationArray[i].transform.position.z + zone >= gameObject.transform.position.z)
                                {
                                    stopTrainStation();
                                }
                            }
                        }

                    }
                    else
                    {

                        // Above speed 20 the train passes the station instead. Once the camera
                        // leaves the far side of the zone (far for the travel direction), mission
                        // 23 is reported once for that station.
                        if (curStationStop && normalDirection)
                        {
                            if (gameObject.transform.position.z > stationArray[currentStation].transform.position.z + zone)
                            {
                                curStationStop = false;
                                Debug.Log("pass station 0");

                                if (currentMission.Equals("mission23"))
                                {

                                    if (PlayerPrefs.GetInt("mission23") == 0)
                                    {
                                        GetComponent<MissionController>().startMission("mission23", 1);
                                    }
                                }
                            }
                        }
                        else if (curStationStop && !normalDirection)
                        {
                            if (gameObject.transform.position.z < stationArray[currentStation].transform.position.z - zone)
                            {
                                curStationStop = false;
                                Debug.Log("pass station 1");

                                if (currentMission.Equals("mission23"))
                                {

                                    if (PlayerPrefs.GetInt("mission23") == 0)
                                    {
                                        GetComponent<MissionController>().startMission("mission23", 1);
                                    }
                                }
                            }
                        }
                    }

                    // Tutorials 15 and 17 are triggered by distance to any station after the
                    // first: 1200 and 300 units before it. Each halts the train while its tutorial
                    // shows, and is skipped once its PlayerPrefs key is set.
                    if (i > 0)
                    {
                        if (stationArray[i].transform.position.z - 1200 <= gameObject.transform.position.z)
                        {
                            if (PlayerPrefs.GetInt("tutor15") == 0)
                            {
                                stopTrainMotion();
                                GetComponent<TutorialController>().showTutor(15, GetComponent<TutorialController>().tutorialArray[14], gameMenu, "cabin1", "brake_lever", (int)(Screen.width * 0.1), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(0, 0, 0),180);
                            }


                        }
                    }
                    if (i > 0)
                    {
                        if (stationArray[i].transform.position.z - 300 <= gameObject.transform.position.z)
                        {
                            if (PlayerPrefs.GetInt("tutor17") == 0)
                            {
                                stopTrainMotion();
                                GetComponent<TutorialController>().showTutor(17, GetComponent<TutorialController>().tutorialArray[16], gameMenu, "cabin1", "brake_lever", (int)(Screen.width * 0.5), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(0, 0, 0),180);
                            }

                        }
                    }
                }
            }


        }

        // Runs every frame, even when stopped or at a station, so the eased furnace needles keep
        // settling.
        rotateArrows();

        // The end of the track is only checked while a motion flag is set, which includes braking
        // to a stop.
        if (startMotion || stopMotion)
        {
            checkEndRoad();
        }

        // Only one tumbleweed moves at a time, at 50 units per second. The exact float comparison
        // works because MoveTowards returns the target itself on the final step. The object is
        // then hidden and addTumble spawns the next one 500 units ahead of the camera.
        if (tumble.activeSelf)
        {
            tumble.transform.position = Vector3.MoveTowards(tumble.transform.position, targetTumble, 50 * Time.deltaTime);
            if (tumble.transform.position.x == targetTumble.x)
            {
                // Puts the spent tumbleweed back at its starting x before hiding it.
                targetTumble.x = targetTumble.x - (tumbleOffset * 2);
                tumble.transform.position = targetTumble;
                tumble.SetActive(false);
                addTumble();
            }

        }
        else if (tumble2.activeSelf)
        {
            tumble2.transform.position = Vector3.MoveTowards(tumble2.transform.position, targetTumble, 50 * Time.deltaTime);
            if (tumble2.transform.position.x == targetTumble.x)
            {
                targetTumble.x = targetTumble.x + (tumbleOffset * 2);
                tumble2.transform.position = targetTumble;
                tumble2.SetActive(false);
                addTumble();
            }
        }
    }

    /// <summary>
    /// Stops the train once it reaches or passes the barrier ahead. Within 50 units of that barrier
    /// it shows the turn-around prompt once (guarded by endAnim), and its button appears 2 seconds
    /// later through RotateWait.
    /// </summary>
    void checkEndRoad()
    {

        if (transform.position.z >= endBarrier.transform.position.z && normalDirection)
        {
            stopTrainMotion();
        }
        else if (startBarrier.transform.position.z >= transform.position.z && normalDirection == false)
        {
            stopTrainMotion();
        }

        if (!endAnim)
        {

            if (normalDirection)
            {

                if (transform.position.z >= endBarrier.transform.position.z - 50)
                {
                    endAnim = true;
                }

            }
            else
            {

                if (startBarrier.transform.position.z + 50 >= transform.position.z)
                {
                    endAnim = true;
                }
            }

            if (endAnim)
            {

                SFun.getChildGameObject(gameMenu, "rotatetrain").SetActive(true);

                RotateWaitCor = RotateWait(2);
                StartCoroutine(RotateWaitCor);

            }

        }

    }

    /// <summary>
    /// Acts only when the turn-around button is fully faded in (alpha 1). It turns the camera round
    /// at the current end, halts the train, flips the direction and swaps the signal sets. It then
    /// chains RotateTextWait (3 s) and RotateEndWait (2 s), which start the train again.
    /// </summary>
    public void RotateTrain()
    {

        if (SFun.getChildGameObject(gameMenu, "rotatetrainButton").GetComponent<CanvasGroup>().alpha >= 1)
        {

            if (currentMission.Equals("mission22"))
            {

                if (PlayerPrefs.GetInt("mission22") == 0)
                {
                    GetComponent<MissionController>().startMission("mission22", 1);
                }

            }

            SFun.getChildGameObject(gameMenu, "rotatetrainButton").SetActive(false);
            SFun.getChildGameObject(gameMenu, "rotatetrainText").SetActive(true);
            SFun.getChildGameObject(gameMenu, "rotatetrain").SetActive(false);
            SFun.getChildGameObject(gameMenu, "rotatetrain2").SetActive(true);
            SFun.getChildGameObject(gameMenu, "rotatetrain2").GetComponent<Animator>().enabled = false;

            // Stops the pending button reveal, so it cannot appear again after the turn has
            // started.
            if (RotateWaitCor != null)
            {
                StopCoroutine(RotateWaitCor);
            }

            RotateTextWaitCor = RotateTextWait(3);
            StartCoroutine(RotateTextWaitCor);

            if (normalDirection)
            {

                // Snaps z to the barrier first, then sets the fixed x and rotation used for the
                // return trip. The two assignments must keep this order because each one copies
                // the other fields from the current position.
                transform.position = new Vector3(transform.position.x, transform.position.y, endBarrier.transform.position.z);
                transform.position = new Vector3(-14, transform.position.y, transform.position.z);
                transform.rotation = Quaternion.Euler(5, 140, 0);
                stopTrainMotion();
                normalDirection = false;

                // Signals placed before stations face +z travel. Only the after set stays visible
                // for the trip toward startBarrier.
                for (int i = 0; i < allSignalBefore.Count; i++)
                {
                    allSignalBefore[i].SetActive(false);
                }

                for (int i = 0; i < allSignalAfter.Count; i++)
                {
                    allSignalAfter[i].SetActive(true);
                }

            }
            else
            {

                transform.position = new Vector3(transform.position.x, transform.position.y, startBarrier.transform.position.z);
                transform.position = new Vector3(8, transform.position.y, transform.position.z);
                transform.rotation = Quaternion.Euler(5, 330, 0);
                stopTrainMotion();
                normalDirection = true;

                for (int i = 0; i < allSignalBefore.Count; i++)
                {
                    allSignalBefore[i].SetActive(true);
                }

                for (int i = 0; i < allSignalAfter.Count; i++)
                {
                    allSignalAfter[i].SetActive(false);
                }
            }

        }

    }

    /// <summary>
    /// Reveals the turn-around button after the delay. RotateTrain ignores clicks until the
    /// button's alpha reaches 1.
    /// </summary>
    IEnumerator RotateWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SFun.getChildGameObject(gameMenu, "rotatetrainButton").SetActive(true);
    }

    /// <summary>
    /// Second stage of the turn: hides the text, restarts the animator, then queues the final
    /// stage. It keeps the handle so Reset can stop it.
    /// </summary>
    IEnumerator RotateTextWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        SFun.getChildGameObject(gameMenu, "rotatetrainText").SetActive(false);
        SFun.getChildGameObject(gameMenu, "rotatetrain2").GetComponent<Animator>().enabled = true;

        RotateEndWaitCor = RotateEndWait(2);
        StartCoroutine(RotateEndWaitCor);
    }

    /// <summary>
    /// Last stage: hides the overlay and restores its alpha, clears endAnim so the next end can
    /// prompt again, and sets runTrain so Update resumes motion based on the lever.
    /// </summary>
    IEnumerator RotateEndWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        SFun.getChildGameObject(gameMenu, "rotatetrain2").GetComponent<CanvasGroup>().alpha = 1;
        SFun.getChildGameObject(gameMenu, "rotatetrain2").SetActive(false);

        endAnim = false;

        startMotion = true;
        startTrainMotion();

    }

    /// <summary>
    /// Sets the gauges from the current state. Pressure turns its needle by -1° per unit, so 150
    /// gives -150°. Fuel turns its needle by -20° per unit for wagon 1 and -5° otherwise, so 12
    /// fuel gives -240° or -60°. The speed needle is -speed° and the press needle -0.8 × speed°
    /// (150 gives -120°). The two furnace needles ease with Slerp at 5 × deltaTime; the others
    /// snap.
    /// </summary>
    void rotateArrows()
    {

        if (furnacePressArrow != null)
        {
            furnacePressArrow.transform.rotation = Quaternion.Slerp(furnacePressArrow.transform.rotation,
            Quaternion.Euler(0, 0, -furnaceCountClick), 5 * Time.deltaTime);
        }

        if (furnaceLevelArrow != null)
        {
            if (currentWagon == 1)
            {
                furnaceLevelArrow.transform.rotation = Quaternion.Slerp(furnaceLevelArrow.transform.rotation,
                Quaternion.Euler(0, 0, -(fuelCount * 20)), 5 * Time.deltaTime);
            }
            else {
                furnaceLevelArrow.transform.rotation = Quaternion.Slerp(furnaceLevelArrow.transform.rotation,
                Quaternion.Euler(0, 0, -(fuelCount * 5)), 5 * Time.deltaTime);
            }

        }


        if (speedArrow != null)
        {

            speedArrow.transform.rotation = Quaternion.Euler(0, 0, -speedCamera);

        }

        if (pressArrow != null)
        {

            pressArrow.transform.rotation = Quaternion.Euler(0, 0, -speedCamera * 0.8f);

        }

    }

    /// <summary>
    /// Halts the train at once with speed 0, no easing. stationStop then blocks Update's motion
    /// code until the doors have been opened and closed, when waitPassIn clears it. checkStation is
    /// cleared so the same zone cannot stop the train again.
    /// </summary>
    void stopTrainStation()
    {
        Debug.Log("stop station");

        if (currentMission.Equals("mission20"))
        {

            if (PlayerPrefs.GetInt("mission20") == 0)
            {
                GetComponent<MissionController>().startMission("mission20", 1);
            }
        }

        if (PlayerPrefs.GetInt("tutor18") == 0)
        {
            GetComponent<TutorialController>().showTutor(18, GetComponent<TutorialController>().tutorialArray[17], gameMenu, "cabin1", "cabin_doors", (int)(Screen.width * 0.7), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(1, -1, 1),220);
        }

        curStationStop = false;
        checkStation = false;
        stationStop = true;

        speedCamera = 0;
        startMotion = false;
        stopMotion = false;
        rotateArrows();

        // Sets targetCam to the current position, so nothing still aims at a point ahead.
        targetCam = gameObject.transform.position;

        if (runS.isPlaying)
        {
            runS.Stop();
        }
        if (stopS.isPlaying)
        {
            stopS.Stop();
        }

    }

    /// <summary>
    /// Places one stone at startBarrier plus far along z, 10 units lower, on a random side.
    /// Random.Range on ints excludes its maximum, so x gets +20 to +109 or -120 to -31. Sprites
    /// split 30% / 30% / 40%.
    /// </summary>
    void addStone(float far)
    {

        Vector3 newPos = startBarrier.transform.position;

        int side = UnityEngine.Random.Range(0, 100);
        int randomX;

        if (side < 50)
        {
            randomX = UnityEngine.Random.Range(20, 110);
        }
        else
        {
            randomX = UnityEngine.Random.Range(-120, -30);
        }

        Sprite sprite;

        int rand = UnityEngine.Random.Range(0, 100);

        if (rand < 30)
        {
            sprite = stone1;

        }
        else if (rand < 60)
        {
            sprite = stone2;
        }
        else {
            sprite = stone3;
        }

        newPos.x = newPos.x + randomX;
        newPos.y = newPos.y - 10;
        newPos.z = newPos.z + far;

        GameObject obj = Instantiate(newObject, newPos, Quaternion.identity);
        obj.transform.parent = gameScreen.transform;
        obj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        obj.GetComponent<SpriteRenderer>().sprite = sprite;
        allBlocks.Add(obj);

    }

    /// <summary>
    /// Picks one of two tumbleweed objects with equal chance. The first enters from -x and the
    /// second from +x, each heading to the mirrored point. Update moves whichever one is active and
    /// calls this method again when it arrives.
    /// </summary>
    void addTumble()
    {

        // The tumble spawns 500 units ahead in the travel direction and crosses 2 × tumbleOffset
        // (300) units sideways, from whichever side was picked.
        Vector3 newPos = transform.position;

        if (normalDirection)
        {
            newPos.z = newPos.z + 500;
        }
        else
        {
            newPos.z = newPos.z - 500;
        }

        int side = UnityEngine.Random.Range(0, 100);

        newPos.y = newPos.y - 10;

        if (side < 50)
        {
            tumble.SetActive(true);
            newPos.x = newPos.x - tumbleOffset;
            targetTumble = newPos;
            targetTumble.x = targetTumble.x + (tumbleOffset * 2);
            tumble.transform.position = newPos;
           
        }
        else
        {
            tumble2.SetActive(true);
            newPos.x = newPos.x + tumbleOffset;
            targetTumble = newPos;
            targetTumble.x = targetTumble.x - (tumbleOffset * 2);
            tumble2.transform.position = newPos;
        }


    }

    /// <summary>
    /// Spawns one constructor item. Lane objects are scaled by 5 and placed along z at far × 400
    /// from startBarrier. A station gets a stop line and six signals, three before and three after
    /// it, and the new signals follow the current direction.
    /// </summary>
    void addObject(string pos,Sprite sprite, int far, string name)
    {

        float gridStep = 400;

        if (name.Equals("objects"))
        {

            Vector3 newPos = startBarrier.transform.position;
            newPos.y = newPos.y - 5;

            // Lane offsets from the barrier's x: rightright +65, right +30, left -40. An empty or
            // unknown pos keeps the barrier's x. For example, far 3 puts the object 1200 past the
            // barrier.
            if (pos.Equals("rightright"))
            {
                newPos.x = newPos.x + 65;
            }
            else if (pos.Equals("right"))
            {
                newPos.x = newPos.x + 30;
            }
            else if (pos.Equals("left"))
            {
                newPos.x = newPos.x - 40;
            }
            newPos.z = newPos.z + far * gridStep;

            GameObject obj = Instantiate(newObject, newPos, Quaternion.identity);
            obj.transform.parent = gameScreen.transform;
            obj.transform.localScale = new Vector3(5, 5, 5);
            obj.GetComponent<SpriteRenderer>().sprite = sprite;
            allBlocks.Add(obj);

        }
        else
        {

            Vector3 newPos = startBarrier.transform.position;

            Vector3 stopLinePos = startBarrier.transform.position;
            stopLinePos.y = stopLinePos.y - 4;

            Vector3 signalLeftBefore = startBarrier.transform.position;
            signalLeftBefore.x = signalLeftBefore.x + 20;

            Vector3 signalLeft = startBarrier.transform.position;
            signalLeft.x = signalLeft.x + 20;

            Vector3 signalMiddleBefore = startBarrier.transform.position;
            signalMiddleBefore.x = signalMiddleBefore.x + 20;

            Vector3 signalRightAfter = startBarrier.transform.position;
            signalRightAfter.x = signalRightAfter.x + 20;

            Vector3 signalMiddleAfter = startBarrier.transform.position;
            signalMiddleAfter.x = signalMiddleAfter.x + 20;

            Vector3 signalLeftAfter = startBarrier.transform.position;
            signalLeftAfter.x = signalLeftAfter.x + 20;

            newPos.y = newPos.y + 10;

            // The first station is placed at absolute z 90 whatever its far value. Its
            // before-signals go to z -1000, and its after-signals to 390, 690 and 1090.
            if (stationArray.Count == 0)
            {
                newPos.x = newPos.x + 35;
                newPos.z = 90;
                stopLinePos.z = 90;

                signalLeftBefore.z = -1000;
                signalLeft.z = -1000;
                signalMiddleBefore.z = -1000;

                signalRightAfter.z = 390;
                signalMiddleAfter.z = 690;
                signalLeftAfter.z = 1090;

            }
            else
            {

                // Sideways offset by station sprite name: 3x2 is +35, 3x4 is +75, 2x4 is +55. Any
                // other name keeps the barrier's x.
                if (sprite.name.Equals("station_3x2"))
                {
                    newPos.x = newPos.x + 35;
                }
                else if (sprite.name.Equals("station_3x4"))
                {
                    newPos.x = newPos.x + 75;
                }
                else if (sprite.name.Equals("station_2x4"))
                {
                    newPos.x = newPos.x + 55;
                }


                // For example, with far 10 and the barrier at z 0, the station and stop line sit
                // at 4000. Before-signals are at 3000, 3400 and 3700, and after-signals at 5000,
                // 4600 and 4300.
                newPos.z = newPos.z + far * gridStep;
                stopLinePos.z = stopLinePos.z + far * gridStep;

                signalLeftBefore.z = signalLeftBefore.z + far * gridStep - 1000;
                signalLeft.z = signalLeft.z + far * gridStep - 600;
                signalMiddleBefore.z = signalMiddleBefore.z + far * gridStep - 300;

                signalRightAfter.z = signalRightAfter.z + far * gridStep + 1000;
                signalMiddleAfter.z = signalMiddleAfter.z + far * gridStep + 600;
                signalLeftAfter.z = signalLeftAfter.z + far * gridStep + 300;
                
            }

            GameObject obj = Instantiate(newObject, newPos, Quaternion.identity);
            obj.transform.parent = gameScreen.transform;
            obj.transform.localScale = new Vector3(8, 8, 8);
            obj.GetComponent<SpriteRenderer>().sprite = sprite;
            // Stations go to stationArray and not allBlocks, so the list order matches the
            // constructor's station order that Update relies on.
            stationArray.Add(obj);

            GameObject stopLineObject = Instantiate(stopLine, stopLinePos, stopLine.transform.rotation);
            stopLineObject.transform.parent = gameScreen.transform;
            stopLineObject.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            allBlocks.Add(stopLineObject);

            GameObject signalLBefore = Instantiate(signal3, signalLeftBefore, signal3.transform.rotation);
            signalLBefore.transform.parent = gameScreen.transform;
            signalLBefore.transform.localScale = new Vector3(2, 2, 2);
            allSignalBefore.Add(signalLBefore);

            GameObject signalL = Instantiate(signal2, signalLeft, signal2.transform.rotation);
            signalL.transform.parent = gameScreen.transform;
            signalL.transform.localScale = new Vector3(2, 2, 2);
            allSignalBefore.Add(signalL);

            GameObject signalMBefore = Instantiate(signal1, signalMiddleBefore, signal1.transform.rotation);
            signalMBefore.transform.parent = gameScreen.transform;
            signalMBefore.transform.localScale = new Vector3(2, 2, 2);
            allSignalBefore.Add(signalMBefore);

            GameObject signalRAfter = Instantiate(signal3, signalRightAfter, signal3.transform.rotation);
            signalRAfter.transform.parent = gameScreen.transform;
            signalRAfter.transform.localScale = new Vector3(2, 2, 2);
            allSignalAfter.Add(signalRAfter);

            GameObject signalMAfter = Instantiate(signal2, signalMiddleAfter, signal2.transform.rotation);
            signalMAfter.transform.parent = gameScreen.transform;
            signalMAfter.transform.localScale = new Vector3(2, 2, 2);
            allSignalAfter.Add(signalMAfter);

            GameObject signalLAfter = Instantiate(signal1, signalLeftAfter, signal1.transform.rotation);
            signalLAfter.transform.parent = gameScreen.transform;
            signalLAfter.transform.localScale = new Vector3(2, 2, 2);
            allSignalAfter.Add(signalLAfter);

            // Sets the visibility of every signal, old and new, so all of them match the current
            // travel direction.
            if (normalDirection)
            {
                for (int i = 0; i < allSignalBefore.Count; i++)
                {
                    allSignalBefore[i].SetActive(true);
                }

                for (int i = 0; i < allSignalAfter.Count; i++)
                {
                    allSignalAfter[i].SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < allSignalBefore.Count; i++)
                {
                    allSignalBefore[i].SetActive(false);
                }

                for (int i = 0; i < allSignalAfter.Count; i++)
                {
                    allSignalAfter[i].SetActive(true);
                }
            }


        }


    }

    /// <summary>
    /// Removes track objects whose z lies more than destroyConst behind the camera, measured in +z.
    /// </summary>
    void destroyObjects()
    {

        if (allBlocks.Count > 0)
        {
            for (int i = 0; i < allBlocks.Count; i++)
            {
                if (allBlocks[i].transform.position.z + destroyConst < gameObject.transform.position.z)
                {
                    Destroy(allBlocks[i]);
                    allBlocks.Remove(allBlocks[i]);
                }
            }
        }

        if (allRails.Count > 0)
        {
            for (int i = 0; i < allRails.Count; i++)
            {
                if (allRails[i].transform.position.z + destroyConst < gameObject.transform.position.z)
                {
                    Destroy(allRails[i]);
                    allRails.Remove(allRails[i]);
                }
            }
        }

        if (allGrass.Count > 0)
        {
            for (int i = 0; i < allGrass.Count; i++)
            {
                if (allGrass[i].transform.position.z + destroyConst < gameObject.transform.position.z)
                {
                    Destroy(allGrass[i]);
                    allGrass.Remove(allGrass[i]);
                }
            }
        }

    }

    /// <summary>
    /// Appends one rail directly after the last one, spaced by the rail sprite's z size. When i is
    /// a multiple of 20 it first adds a grass terrain half a terrain length past the previous
    /// terrain.
    /// </summary>
    void repeatRails(int i)
    {

        SpriteRenderer railSprite = rails.GetComponent<SpriteRenderer>();
        float railsWidth = railSprite.bounds.size.z;

        if (i % 20 == 0)
        {

            float grassWidth = grassTerrain.GetComponent<Terrain>().terrainData.size.z;
            Debug.Log(grassWidth);
            Vector3 position = new Vector3();
            Quaternion rotation = new Quaternion();

            if (allGrass.Count == 0)
            {

                position = grassTerrainStart.transform.position;
                rotation = grassTerrainStart.transform.rotation;


            }
            else
            {
                position = allGrass[allGrass.Count - 1].transform.position;
                rotation = allGrass[allGrass.Count - 1].transform.rotation;
            }

            // Adds width minus half width, which is half a terrain length. For example, a terrain
            // 1000 long puts each new one 500 further along.
            position.z = position.z + grassWidth - (grassWidth / 2);

            GameObject obj = Instantiate(grassTerrain, position, rotation);
            obj.transform.parent = gameScreen.transform;
            allGrass.Add(obj);
        }

        Vector3 position2 = new Vector3();
        Quaternion rotation2 = new Quaternion();

        // The first rail starts one rail length past railsStart, and every later rail follows the
        // last one in allRails.
        if (allRails.Count == 0)
        {

            position2 = railsStart.transform.position;
            rotation2 = railsStart.transform.rotation;

        }
        else
        {
            position2 = allRails[allRails.Count - 1].transform.position;
            rotation2 = allRails[allRails.Count - 1].transform.rotation;
        }

        position2.z = position2.z + railsWidth;

        GameObject obj2 = Instantiate(rails, position2, rotation2);
        obj2.transform.parent = gameScreen.transform;
        allRails.Add(obj2);


    }

    /// <summary>
    /// Plays a rewarded video when online. Result 1 pays 1000–1999 gold and starts a cooldown, 0
    /// shows a failure message and -1 does nothing. Offline it shows the same failure message
    /// without asking for a video.
    /// </summary>
    public void WatchVideoMoney()
    {

        if (isInternetConnected)
        {

                OpenTrain.showAd((result) =>
            {
                switch (result)
                {
                    case 1:
                        
                            int reward = UnityEngine.Random.Range(1000, 2000);
                            int allmoney = PlayerPrefs.GetInt("allmoney") + reward;
                            PlayerPrefs.SetInt("allmoney", allmoney);

                            // The analytics value is the reward actually paid.
                            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Get Free Gold").SetEventLabel("Free gold").SetEventValue(reward));

                            // Both money counters are updated, so the menu and the in-game display
                            // show the same total.
                            SFun.getChildGameObject(railwayScreen, "allmoney").GetComponent<SmoothCounter>().setTo = allmoney;
                            SFun.getChildGameObject(gameMenu, "countmoney").GetComponent<SmoothCounter>().setTo = allmoney;

                            goldMenu.SetActive(true);
                            SFun.getChildGameObject(mainMenu, "freegold").GetComponent<Animator>().enabled = false;
                            SFun.getChildGameObject(mainMenu, "freegold").GetComponent<CanvasGroup>().alpha = 1;
                            SFun.getChildGameObject(mainMenu, "freegold").GetComponent<Image>().color = SFun.HexToColor("888888FF");
                            SFun.getChildGameObject(mainMenu, "freegold_time").SetActive(true);

                            if (Application.systemLanguage.ToString().Equals("Russian"))
                            {
                                SFun.getChildGameObject(goldMenu, "freegold").GetComponent<Text>().text = "Ты получил\n" + reward + "$!";
                            }
                            else
                            {
                                SFun.getChildGameObject(goldMenu, "freegold").GetComponent<Text>().text = "You got\n" + reward + "$!";
                            }

                            // The cooldown grows with each claim: 60, 300, 900 and 1800 seconds
                            // for claims 1 to 4. Later claims leave the timer at 0.
                            if (countGold == 0)
                            {

                                timer = 60;

                            }
                            else if (countGold == 1)
                            {

                                timer = 300;
                            }
                            else if (countGold == 2)
                            {

                                timer = 900;

                            }
                            else if (countGold == 3)
                            {

                                timer = 1800;

                            }

                            countGold++;
                            // countShowAd is counted only on a successful reward, and
                            // alertButtonYes checks it against 3.
                            countShowAd++;


                        break;

                    case 0:

                            // The message is chosen by system language. In the editor it is
                            // logged, and on device it is shown as a toast.
                            if (Application.systemLanguage.ToString().Equals("Russian"))
                            {
                                if (Application.isEditor)
                                {
                                    Debug.Log("Unity AD Load failed");
                                }
                                else
                                {
                                    GetComponent<AndroidExtras>().showToast("Не удалось загрузить видео. Проверьте соединение с интернетом");
                                }
                            }
                            else
                            {
                                if (Application.isEditor)
                                {
                                    Debug.Log("Unity AD Failed");
                                }
                                else
                                {
                                    GetComponent<AndroidExtras>().showToast("Failed to load the video. Check internet connection");
                                }
                            }

                            break;
                        case -1:

                            break;
                    }
            });

        }
        else
        {

            if (Application.systemLanguage.ToString().Equals("Russian"))
            {
                if (Application.isEditor)
                {
                    Debug.Log("Unity AD No internet");
                }
                else
                {
                    GetComponent<AndroidExtras>().showToast("Не удалось загрузить видео. Проверьте соединение с интернетом");
                }
            }
            else
            {
                if (Application.isEditor)
                {
                    Debug.Log("Unity AD No internet");
                }
                else
                {
                    GetComponent<AndroidExtras>().showToast("Failed to load the video. Check internet connection");
                }
            }

        }

    }

    /// <summary>
    /// Handles the yes button of the video dialog. From the main menu it plays a free-gold video;
    /// otherwise it starts the constructor's video. Either way the limit of 3 videos per session
    /// applies.
    /// </summary>
    public void alertButtonYes()
    {

        if (mainMenu.activeSelf)
        {
            if (countShowAd < 3)
            {
                WatchVideoMoney();
            }
            else
            {
                noWatchAds.SetActive(true);
            }
        }
        else
        {

            if (railwayCam.GetComponent<ConstructorController>().countShowAd < 3)
            {
                railwayCam.GetComponent<ConstructorController>().WatchVideo();
            }
            else
            {
                noWatchAds.SetActive(true);
            }

        }
       

    }

    public void alertButtonNo()
    {

    }

    /// <summary>
    /// Opens the store search page and logs the click.
    /// </summary>
    public void More()
    {
        Application.OpenURL("market://search?q=pub:SampleStudio");
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("More"));
    }

    /// <summary>
    /// On device this opens the market: address; in the editor it opens the web store page instead.
    /// </summary>
    public void Ads()
    {

        if (Application.isEditor)
        {
            Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.tankcabin2");
        }
        else
        {
            Application.OpenURL("market://details?id=com.example.tankcabin2");
        }

    }

    public void MissionMenu()
    {

        GetComponent<MissionController>().checkMission("allmission", 0);
        mainMenu.SetActive(false);
        missionMenu.SetActive(true);
        googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Missions"));
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Missions"));
    }

    /// <summary>
    /// Applies the saved music and sound flags to the audio sources and the menu labels. Only 0 and
    /// 1 are handled, so any other stored value leaves mute and labels unchanged. Background music
    /// is controlled only by the music flag.
    /// </summary>
    void checkSound()
    {

        if (PlayerPrefs.GetInt("disablemusic") == 0)
        {
            backS.mute = false;

            if (Application.systemLanguage.ToString().Equals("Russian"))
            {
                SFun.getChildGameObject(soundMenu, "enableMusic").GetComponent<Text>().text = "Музыка: вкл";
            }
            else
            {
                SFun.getChildGameObject(soundMenu, "enableMusic").GetComponent<Text>().text = "Music: on";
            }

        }
        else if (PlayerPrefs.GetInt("disablemusic") == 1)
        {
            backS.mute = true;

            if (Application.systemLanguage.ToString().Equals("Russian"))
            {
                SFun.getChildGameObject(soundMenu, "enableMusic").GetComponent<Text>().text = "Музыка: выкл";
            }
            else
            {
                SFun.getChildGameObject(soundMenu, "enableMusic").GetComponent<Text>().text = "Music: off";
            }
        }

        // The sound flag sets mute on each effect source. Per-cabin sources that SetCabin has not
        // bound keep their own mute state.
        if (PlayerPrefs.GetInt("disablesound") == 0)
        {
            beepS.mute = false;
            closeS.mute = false;
            furnaceCloseS.mute = false;
            endmissionS.mute = false;
            furnaceFireS.mute = false;
            openS.mute = false;
            furnaceOpenS.mute = false;
            runS.mute = false;
            stopS.mute = false;
            setS.mute = false;
            buyS.mute = false;
            cheerS.mute = false;

            if (Application.systemLanguage.ToString().Equals("Russian"))
            {
                SFun.getChildGameObject(soundMenu, "enableSound").GetComponent<Text>().text = "Звуки: вкл";
            }
            else
            {
                SFun.getChildGameObject(soundMenu, "enableSound").GetComponent<Text>().text = "Sound: on";
            }
        }
        else if (PlayerPrefs.GetInt("disablesound") == 1)
        {
            beepS.mute = true;
            closeS.mute = true;
            furnaceCloseS.mute = true;
            endmissionS.mute = true;
            furnaceFireS.mute = true;
            openS.mute = true;
            furnaceOpenS.mute = true;
            runS.mute = true;
            stopS.mute = true;
            setS.mute = true;
            buyS.mute = true;
            cheerS.mute = true;
	

            if (Application.systemLanguage.ToString().Equals("Russian"))
            {
                SFun.getChildGameObject(soundMenu, "enableSound").GetComponent<Text>().text = "Звуки: выкл";
            }
            else
            {
                SFun.getChildGameObject(soundMenu, "enableSound").GetComponent<Text>().text = "Sound: off";
            }
        }
    }

    /// <summary>
    /// Toggles between 0 and 1, so any other stored value becomes 0. It then reapplies the settings
    /// right away.
    /// </summary>
    public void EnableMusic()
    {

        if (PlayerPrefs.GetInt("disablemusic") == 0)
        {
            PlayerPrefs.SetInt("disablemusic", 1);
        }
        else
        {
            PlayerPrefs.SetInt("disablemusic", 0);
        }

        checkSound();

    }

    /// <summary>
    /// Toggles the sound flag the same way as EnableMusic, then reapplies it.
    /// </summary>
    public void EnableSound()
    {

        if (PlayerPrefs.GetInt("disablesound") == 0)
        {
            PlayerPrefs.SetInt("disablesound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("disablesound", 0);
        }

        checkSound();

    }

    /// <summary>
    /// Called when the horn is released. It shows the up sprite and allows the next beep.
    /// </summary>
    public void BeepButtonUp()
    {
        startBeep = true;
        cabinBeep.GetComponent<Image>().sprite = beepUp;

    }

    /// <summary>
    /// Reads the last swipe. Up resets the horn. Down plays it once, reports mission 17 and locks
    /// the horn for 2 seconds through BeepWait or until the next up swipe.
    /// </summary>
    public void BeepButton()
    {

        if (SwipeManager.swipeDirection == Swipe.Up)
        {
            cabinBeep.GetComponent<Image>().sprite = beepUp;
            startBeep = true;
        }
        else if (SwipeManager.swipeDirection == Swipe.Down)
        {
            if (startBeep && !beepS.isPlaying)
            {
                startBeep = false;
                cabinBeep.GetComponent<Image>().sprite = beepDown;
                
                if (!beepS.isPlaying)
                {
                    beepS.Play();
                }

                if (currentMission.Equals("mission17"))
                {

                    if (PlayerPrefs.GetInt("mission17") == 0)
                    {
                        GetComponent<MissionController>().startMission("mission17", 1);
                    }

                }

                StartCoroutine(BeepWait(2));

                googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Beep"));
            }

        }

    }

    IEnumerator BeepWait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        startBeep = true;
    }

    /// <summary>
    /// Works only while the train is held at a station and no door coroutine is pending. Opening
    /// pays a fare 2 seconds later through waitPassOut. Closing releases the train 2 seconds later
    /// through waitPassIn. startDoors blocks a second toggle during those 2 seconds.
    /// </summary>
    public void CloseDoors()
    {

        if (stationStop && startDoors)
        {

            startDoors = false;

            if (!openDoors)
            {

                openDoors = true;

                if (!openS.isPlaying)
                {
                    openS.Play();
                }

                cabinDoors.GetComponent<Image>().sprite = openDoorSprite;

                googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Open doors"));

                waitPassCorOut = waitPassOut(2);
                StartCoroutine(waitPassCorOut);

            }
            else
            {

                openDoors = false;

                if (!closeS.isPlaying)
                {
                    closeS.Play();
                }

                waitPassCorIn = waitPassIn(2);
                StartCoroutine(waitPassCorIn);

                cabinDoors.GetComponent<Image>().sprite = closeDoorSprite;

                googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Close doors"));

            }

        }

    }

    /// <summary>
    /// After the delay, the fare is a random 200–499 times the carriage count. For example, 300 × 3
    /// carriages gives 900. The first opening after a start pays nothing but still shows the fare,
    /// and door toggles are allowed again at the end.
    /// </summary>
    IEnumerator waitPassOut(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        if (!cheerS.isPlaying)
        {
            cheerS.Play();
        }

        int fare = UnityEngine.Random.Range(200, 500) * countCarriage;

        if (startPass)
        {

            startPass = false;

        }
        else
        {

            int allmoney = PlayerPrefs.GetInt("allmoney") + fare;
            PlayerPrefs.SetInt("allmoney", allmoney);

            SFun.getChildGameObject(gameMenu, "countmoney").GetComponent<SmoothCounter>().setTo = allmoney;
            SFun.getChildGameObject(railwayScreen, "allmoney").GetComponent<SmoothCounter>().setTo = allmoney;

            if (countCarriage == 1)
            {

                // Tutorial 35 is shown once for single-carriage trains, after tutorial 32, when
                // total money reaches 3000.
                if (PlayerPrefs.GetInt("tutor32") == 1 && PlayerPrefs.GetInt("tutor35") == 0
                && allmoney >= 3000)
                {
                    GetComponent<TutorialController>().showTutor(35, GetComponent<TutorialController>().tutorialArray[34], gameMenu, "cabin1", "cabin_furnace", (int)(Screen.width * 0.9), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(1, -1, 1),180);
                }

            }

            // The fare counts toward whichever of missions 1, 2, 3, 13, 14 and 15 is current and
            // not yet done.
            if (currentMission.Equals("mission1"))
            {

                if (PlayerPrefs.GetInt("mission1") == 0)
                {
                    GetComponent<MissionController>().startMission("mission1", fare);
                }

            }
            if (currentMission.Equals("mission2"))
            {

                if (PlayerPrefs.GetInt("mission2") == 0)
                {
                    GetComponent<MissionController>().startMission("mission2", fare);
                }

            }
            if (currentMission.Equals("mission3"))
            {

                if (PlayerPrefs.GetInt("mission3") == 0)
                {
                    GetComponent<MissionController>().startMission("mission3", fare);
                }

            }
            if (currentMission.Equals("mission13"))
            {

                if (PlayerPrefs.GetInt("mission13") == 0)
                {
                    GetComponent<MissionController>().startMission("mission13", fare);
                }

            }
            if (currentMission.Equals("mission14"))
            {

                if (PlayerPrefs.GetInt("mission14") == 0)
                {
                    GetComponent<MissionController>().startMission("mission14", fare);
                }

            }
            if (currentMission.Equals("mission15"))
            {

                if (PlayerPrefs.GetInt("mission15") == 0)
                {
                    GetComponent<MissionController>().startMission("mission15", fare);
                }

            }
        }

        SFun.getChildGameObject(gameMenu, "countpasstravel").GetComponent<SmoothCounter>().setTo = fare;

        startDoors = true;

    }

    /// <summary>
    /// After the doors close, it clears the station hold and sets runTrain. The next Update then
    /// chooses motion from the lever.
    /// </summary>
    IEnumerator waitPassIn(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        startDoors = true;
        stationStop = false;
        runTrain = true;
    }

    /// <summary>
    /// Starts a run held as if at a station. The player must open and close the doors before the
    /// train can move, and that first opening pays nothing.
    /// </summary>
    public void StartGame()
    {
        stationStop = true;
        Reset();
        mainMenu.SetActive(false);
        backS.volume = 0.3f;
        startPass = true;

        // Moves the camera back to where it was at Start, after Reset has cleared the track state.
        gameObject.transform.position = camStartPosition;

        GetComponent<ShowScreenController>().showAd(); 

        googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Game screen"));
        tutorialMenu.SetActive(false);
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Start"));

        if (PlayerPrefs.GetInt("tutor1") == 0)
        {

            GetComponent<TutorialController>().showTutor(1, GetComponent<TutorialController>().tutorialArray[0],
            gameMenu, "cabin1", "cabin_doors", (int)(Screen.width * 0.7), new Vector2((int)(Screen.width * 0.02),
            (int)(Screen.height * 0.02)), new Vector3(1, 1, 1),130);

        }
    }

    /// <summary>
    /// Active only when the cooldown is 0. In the editor it plays the video at once; on device it
    /// shows a confirmation dialog first.
    /// </summary>
    public void FreeGold()
    {

        if (timer <= 0)
        {

            if (Application.systemLanguage.ToString().Equals("Russian"))
            {

                if (Application.isEditor)
                {
                    WatchVideoMoney();
                    Debug.Log("Unity AD Show ad");
                }
                else
                {
                    GetComponent<AndroidExtras>().showAlertDialog("Чтобы получить золото необходимо посмотреть видео.", "Посмотреть", "Отмена");
                }
                
            }
            else
            {
                if (Application.isEditor)
                {
                    WatchVideoMoney();
                    Debug.Log("Unity AD Show ad");
                }
                else
                {
                    GetComponent<AndroidExtras>().showAlertDialog("To get the gold you need to watch the video.", "Show", "Cancel");
                }

            }

        }

    }

    /// <summary>
    /// Restores the free-gold button when the cooldown ends. It runs once, because the color is set
    /// to the color it compares against.
    /// </summary>
    public void CheckGold()
    {

        if (timer <= 0)
        {

            if (SFun.getChildGameObject(mainMenu, "freegold").GetComponent<Image>().color != SFun.HexToColor(GridOverlay.fullAlphaColor))
            {

                SFun.getChildGameObject(mainMenu, "freegold").GetComponent<Image>().color = SFun.HexToColor(GridOverlay.fullAlphaColor);
                SFun.getChildGameObject(mainMenu, "freegold").GetComponent<Animator>().enabled = true;
                SFun.getChildGameObject(mainMenu, "freegold_time").SetActive(false);

            }

        }

    }

    /// <summary>
    /// Returns to the main menu: shows an interstitial, hides the overlay, clears the track and
    /// state, and sets the mission to mission0 so no mission progress is reported from the menu.
    /// </summary>
    public void Back()
    {

        GetComponent<ShowScreenController>().showAd();

        GridOverlay.addLayout.SetActive(false);

        Reset();

        currentMission = "mission0";

        backS.volume = 1f;
        // Reset does not clear currentStation, so this line does.
        currentStation = 0;
        tumble.SetActive(false);
        tumble2.SetActive(false);
        mainMenu.SetActive(true);
        missionMenu.SetActive(false);
        SFun.getChildGameObject(gameMenu, "cabin1").SetActive(false);
        SFun.getChildGameObject(gameMenu, "cabin2").SetActive(false);
        googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Main Menu"));
        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Back"));
    }

    /// <summary>
    /// Opens or closes the furnace. Closing resets the shovel count, so the next opening allows 3
    /// more shovels.
    /// </summary>
    public void FurnaceLeverClick()
    {

        if (!furnaceOpen)
        {
            cabinFurnace.GetComponent<Image>().sprite = furnaceSpriteOpen;
            furnaceLever.transform.rotation= Quaternion.Euler(0, 0, -40);
            furnaceOpen = true;

            if (!furnaceOpenS.isPlaying)
            {
                furnaceOpenS.Play();
            }

            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Open furnace"));

            if(!furnaceFireS.isPlaying){
                furnaceFireS.Play();
            }

        }
        else
        {

            cabinFurnace.GetComponent<Image>().sprite = furnaceSpriteClosed;
            furnaceLever.transform.rotation = Quaternion.Euler(0, 0, 0);
            furnaceOpen = false;
            currentFClick = 0;

            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Close furnace"));

            if (!furnaceCloseS.isPlaying)
            {
                furnaceCloseS.Play();
            }

            if (furnaceFireS.isPlaying)
            {
                furnaceFireS.Stop();
            }
        }
    }

    /// <summary>
    /// Opens the furnace if it is closed; otherwise each click shovels fuel. Pressure is set, not
    /// added, to 50 × shovels, so clicks give 50, 100 and 150. Each shovel costs 1 fuel, saved at
    /// once. After the third, clicks do nothing until the furnace is closed. With no fuel, tutorial
    /// 37 shows and the saved train's wagon becomes "0".
    /// </summary>
    public void FurnaceDoorClick()
    {

        if (!furnaceOpen)
        {
            cabinFurnace.GetComponent<Image>().sprite = furnaceSpriteOpen;
            furnaceLever.transform.rotation = Quaternion.Euler(0, 0, -40);
            furnaceOpen = true;

            if (!furnaceOpenS.isPlaying)
            {
                furnaceOpenS.Play();
            }
            if (!furnaceFireS.isPlaying)
            {
                furnaceFireS.Play();
            }

            googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Open furnace"));

        }
        else
        {



            if (fuelCount > 0)
            {

                if (currentFClick < 3)
                {

                    currentFClick++;
                    furnaceCountClick = currentFClick * 50;
                    fuelCount--;
                    PlayerPrefs.SetInt("fuelCount", fuelCount);

                    if (currentMission.Equals("mission24"))
                    {

                        if (PlayerPrefs.GetInt("mission24") == 0)
                        {
                            GetComponent<MissionController>().startMission("mission24", 1);
                        }
                    }
                }

            }
            else
            {
                fuelCount = 0;

                if (PlayerPrefs.GetInt("tutor37") == 0)
                {
                    GetComponent<TutorialController>().showTutor(37, GetComponent<TutorialController>().tutorialArray[36], gameMenu, "cabin1", "furnace_level", (int)(Screen.width * 0.5), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(0, 0, 0),180);
                }

                // With no fuel, a saved train is rewritten with wagon "0" and every other field
                // copied. It needs all eight keys.
                if (!PlayerPrefs.GetString("constructorTrain").Equals(""))
                {
                    var savedTrain = Json.Deserialize(PlayerPrefs.GetString("constructorTrain")) as Dictionary<string, object>;

                    var newTrain = new Dictionary<string, object>();

                    newTrain.Add("train", (string)savedTrain["train"]);
                    newTrain.Add("wagon", "0");
                    newTrain.Add("carriage1", (string)savedTrain["carriage1"]);
                    newTrain.Add("carriage2", (string)savedTrain["carriage2"]);
                    newTrain.Add("carriage3", (string)savedTrain["carriage3"]);
                    newTrain.Add("carriage4", (string)savedTrain["carriage4"]);
                    newTrain.Add("carriage5", (string)savedTrain["carriage5"]);
                    newTrain.Add("carriage6", (string)savedTrain["carriage6"]);

                    PlayerPrefs.SetString("constructorTrain", Json.Serialize(newTrain));
                }
                
            }

        }
    }

    /// <summary>
    /// Destroys every spawned object and empties the lists, stops the pending coroutines and all
    /// sounds, hides the turn-around UI and sets the motion, door and direction flags back to the
    /// start of a run. The camera position, fuel, money and currentStation are left unchanged.
    /// </summary>
    public void Reset()
    {

        if (allBlocks.Count > 0)
        {
            for (int i = 0; i < allBlocks.Count; i++)
            {
                Destroy(allBlocks[i]);
            }

        }

        if (allRails.Count > 0)
        {
            for (int i = 0; i < allRails.Count; i++)
            {
                Destroy(allRails[i]);
            }

        }

        if (allGrass.Count > 0)
        {
            for (int i = 0; i < allGrass.Count; i++)
            {
                Destroy(allGrass[i]);
            }

        }

        if (stationArray.Count > 0)
        {
            for (int i = 0; i < stationArray.Count; i++)
            {
                Destroy(stationArray[i]);
            }

        }

        if (allSignalBefore.Count > 0)
        {
            for (int i = 0; i < allSignalBefore.Count; i++)
            {
                Destroy(allSignalBefore[i]);
            }

        }

        if (allSignalAfter.Count > 0)
        {
            for (int i = 0; i < allSignalAfter.Count; i++)
            {
                Destroy(allSignalAfter[i]);
            }

        }

        if (waitPassCorOut != null)
        {

            StopCoroutine(waitPassCorOut);

        }

        // Runs before speedCamera is set to 0 below, so the speed needles keep their old angle
        // until the next Update.
        rotateArrows();

        allRails.Clear();
        allBlocks.Clear();
        allGrass.Clear();
        stationArray.Clear();
        allSignalBefore.Clear();
        allSignalAfter.Clear();

        if (stopS.isPlaying)
        {
            stopS.Stop();
        }
        if (runS.isPlaying)
        {
            runS.Stop();
        }
        if (beepS.isPlaying)
        {
            beepS.Stop();
        }
        if (closeS.isPlaying)
        {
            closeS.Stop();
        }
        if (openS.isPlaying)
        {
            openS.Stop();
        }
        if (cheerS.isPlaying)
        {
            cheerS.Stop();
        }
        if (endmissionS.isPlaying)
        {
            endmissionS.Stop();
        }
        if (setS.isPlaying)
        {
            setS.Stop();
        }
        if (buyS.isPlaying)
        {
            buyS.Stop();
        }
        if (furnaceCloseS.isPlaying)
        {
            furnaceCloseS.Stop();
        }
        if (furnaceOpenS.isPlaying)
        {
            furnaceOpenS.Stop();
        }
        if (furnaceFireS.isPlaying)
        {
            furnaceFireS.Stop();
        }

        if (RotateWaitCor != null)
        {
            StopCoroutine(RotateWaitCor);
        }

        if (RotateTextWaitCor != null)
        {
            StopCoroutine(RotateTextWaitCor);
        }

        if (RotateEndWaitCor != null)
        {
            StopCoroutine(RotateEndWaitCor);
        }

        
        if(furnaceLever!=null){
            furnaceLever.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
     

        SFun.getChildGameObject(gameMenu, "rotatetrainButton").SetActive(false);
        SFun.getChildGameObject(gameMenu, "rotatetrainText").SetActive(false);
        SFun.getChildGameObject(gameMenu, "rotatetrain").SetActive(false);
        SFun.getChildGameObject(gameMenu, "rotatetrain2").SetActive(false);

        // The direction goes back to +z, and the signal visibility set by later addObject calls
        // follows it.
        normalDirection = true;
        endAnim = false;
        curStationStop = false;
        startPass = true;

        runTrain = false;
        startBeep = true;

        openDoors = false;
        startDoors = true;
        startMotion = false;
        stopMotion = false;
        checkStation = false;
        speedCamera = 0;
        curFurnaceLevel = 0;

        speedConst = 0.9f;

    }

    /// <summary>
    /// Purchase calls go to the Purchaser component. BuyAd and BuyGold also log the click.
    /// </summary>
    public void RestoreTransactions()
    {

        GetComponent<Purchaser>().RestorePurchases();

    }

    public void BuyAd()
    {

        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("BuyAd"));

        GetComponent<Purchaser>().BuyNoAds();

    }

    public void BuyGold(int count)
    {

        googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("Buy Gold").SetEventLabel("Gold").SetEventValue(count));

        GetComponent<Purchaser>().BuyGold(count);
    }

    /// <summary>
    /// Starts true and is updated by InitAd.
    /// </summary>
    public bool AD_REMOVED = true;
    public void InitAd(bool removed)
    {
        InitAd(removed, false);
    }
    /// <summary>
    /// Stores whether ads are removed. If removed, the buy button is hidden; if not, it is shown
    /// unless loading the store failed. AdmobController is told to show ads only when they are not
    /// removed.
    /// </summary>
    public void InitAd(bool removed, bool fail)
    {
        AD_REMOVED = removed;
        if (AD_REMOVED)
        {
            SFun.getChildGameObject(basketMenu, "buy_ads").SetActive(false);
            Debug.Log("! Set AD removed");
        }
        else {

          
            SFun.getChildGameObject(basketMenu, "buy_ads").SetActive(!fail); // hide if fail

            Debug.Log("! Set AD exists");
        }

        GetComponent<AdmobController>().Init(!AD_REMOVED);
    }

    /* BUY FINISHED */
    public void BuyGoldPurchase(int count)
    {

        // Adds the purchased amount to the stored money and updates both money counters.
        int allmoney = PlayerPrefs.GetInt("allmoney") + count;
        PlayerPrefs.SetInt("allmoney", allmoney);

        SFun.getChildGameObject(railwayScreen, "allmoney").GetComponent<SmoothCounter>().setTo = allmoney;
        SFun.getChildGameObject(gameMenu, "countmoney").GetComponent<SmoothCounter>().setTo = allmoney;

    }

}
