// The start: does the engine's part. It creates the objects the game's scripts look up (blank
// placeholders with the names, sizes and parent order the scripts use), attaches the game's real
// components with their inspector fields, runs frames and turns typed commands into taps and drags.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Dordevel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// FrameTime is the fixed step for every frame Host runs, a thirtieth of a second, so that runs are
/// repeatable whatever the real clock does.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 30;
    /// <summary>
    /// These objects are kept after construction because Execute and Show look them up again: the
    /// active cabin under gameMenu, the map under railwayScreen, the add menu and the tutorial
    /// hint.
    /// </summary>
    public readonly GameObject mainCam, railwayCam, railwayScreen, gameScreen, gameMenu, mainMenu, missionMenu, addLayout, tutorial;
    /// <summary>
    /// Set by the quit command or by Application.quitting; Program's read loop checks it before
    /// each line and then saves PlayerPrefs.
    /// </summary>
    public bool quit;
    /// <summary>
    /// Every object made through Panel, in creation order; Show prints the names of those active in
    /// the hierarchy as the current screens.
    /// </summary>
    readonly List<GameObject> panels = new List<GameObject>();

    /// <summary>
    /// Looked up on each use rather than cached, so it always reads the component on the camera
    /// object.
    /// </summary>
    public MainController main { get { return mainCam.GetComponent<MainController>(); } }

    public Host(string prefsFile)
    {
        // The engine's object list is cleared and the prefs are loaded before any object or
        // component exists, so nothing from an earlier Host remains and every component is
        // attached after the saved values are in place.
        EngineLoop.Clear();
        PlayerPrefs.Load(prefsFile);
        Application.quitting += () => quit = true;
        // The screen height split into seven rows is the size unit for the map. At a height of
        // 700, for example, cell is 100, and one grid cell is then 200 wide and 400 high.
        float cell = Screen.height / 7;

        // Templates are kept under this root and switched off through it, so they stay out of the
        // running scene until the scripts copy them.
        GameObject prefabs = Make("prefabs", null);
        prefabs.SetActive(false);

        GameObject canvas = Make("Canvas", null);
        mainMenu = Panel("mainMenu", canvas, true);
        Make("freegold", mainMenu, typeof(Image), typeof(Animator), typeof(CanvasGroup));
        Make("freegold_time", mainMenu, typeof(Text)).SetActive(false);

        gameMenu = Panel("gameMenu", canvas, false);
        // All three cabins start hidden; Cabin() later picks whichever one is active, so brake and
        // swipe act on the locomotive that is in use.
        GameObject[] cabins = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            cabins[i] = Make("cabin" + (i + 1), gameMenu);
            cabins[i].SetActive(false);
            foreach (string part in new[] { "speed_arrow", "press_arrow", "furnace_press_arrow", "brake_lever", "furnace_lever" })
            {
                Make(part, cabins[i]);
            }
            // The furnace level arrow is nested one level down, under furnace_level, unlike the
            // other cabin parts.
            Make("furnace_level_arrow", Make("furnace_level", cabins[i]));
            foreach (string part in new[] { "cabin_furnace", "cabin_doors", "cabin_beep" })
            {
                Make(part, cabins[i], typeof(Image));
            }
        }
        Counter("countmoney", gameMenu);
        Counter("countpasstravel", gameMenu);
        Make("textmission", gameMenu, typeof(Text));
        GameObject info = Make("info", gameMenu);
        Make("missionname", info, typeof(Text));
        Make("info_map", info);
        // Both rotate-train controls sit inside their own hidden panels and are switched off
        // themselves as well, so each has to be turned on at both levels to show.
        Make("rotatetrainButton", Panel("rotatetrain", gameMenu, false), typeof(CanvasGroup)).SetActive(false);
        Make("rotatetrainText", Panel("rotatetrain2", gameMenu, false, typeof(Animator), typeof(CanvasGroup))).SetActive(false);

        missionMenu = Panel("missionMenu", canvas, false);
        // There are 24 mission icons, numbered from 1, each with a "done" child; this matches the
        // 24 names and descriptions in LanguageController.
        GameObject missions = Make("missions", Make("scroll", missionMenu, typeof(ScrollRect)), typeof(GridLayoutGroup));
        for (int i = 1; i <= 24; i++)
        {
            Make("mission" + i + "_done", Make("mission" + i + "_icon", missions, typeof(Image)));
        }
        GameObject popup = Panel("missionpopup", missionMenu, false);
        Make("mission_text", popup, typeof(Text));
        Make("applymission", popup);
        Panel("missionpopup2", missionMenu, false);
        GameObject missionComplete = Panel("missionComplete", canvas, false);
        Make("missionnum", missionComplete, typeof(Text));
        GameObject soundMenu = Panel("soundMenu", canvas, false);
        Make("enableMusic", soundMenu, typeof(Text));
        Make("enableSound", soundMenu, typeof(Text));
        GameObject goldMenu = Panel("goldMenu", canvas, false);
        Make("freegold", goldMenu, typeof(Text));
        GameObject basketMenu = Panel("basketMenu", canvas, false);
        Make("buy_ads", basketMenu);
        GameObject noWatchAds = Panel("noWatchAds", canvas, false);
        GameObject tutorialMenu = Panel("tutorialMenu", canvas, false);
        GameObject advMenu = Panel("advMenu", canvas, false);
        tutorial = Panel("tutorial", canvas, false);
        GameObject tutorialText = Make("tutorial_text", tutorial, typeof(Text));
        GameObject tutorialArrow = Make("tutorial_arrow", tutorial);

        // The constructor: a scrolling map whose inner row holds the 100 grid cells, laid out from
        // the right edge of the screen, with the placed objects and the train on a layer above.
        railwayScreen = Panel("railwayScreen", null, true);
        GameObject root = Make("root", railwayScreen);
        Make("togame", root);
        Make("missionlist", root);
        Counter("allmoney", railwayScreen);
        Panel("fixObject", railwayScreen, false);
        GameObject watchAds = Panel("watchAds", railwayScreen, false);
        GameObject scrollMap = Make("scrollMap", railwayScreen, typeof(ScrollRect));
        GameObject inner = Make("inner", scrollMap, typeof(GridLayoutGroup));
        // The row is countGrid cells of 2*cell each. Its x is Screen.width minus countGrid*cell,
        // which is half the row's width. With cell 100 and countGrid 100, the row is 20000 wide
        // and 400 high, and x is Screen.width minus 10000.
        Size(inner, GridOverlay.countGrid * 2 * cell, 4 * cell);
        inner.transform.position = new Vector3(Screen.width - GridOverlay.countGrid * cell, 4 * cell, 0);
        // This cell size matches gridSimple's size, so each cell the overlay adds takes exactly
        // one grid slot.
        inner.GetComponent<GridLayoutGroup>().cellSize = new Vector2(2 * cell, 4 * cell);
        GameObject objectsLayer = Make("objectsLayer", inner, typeof(LayoutElement));
        // ignoreLayout keeps this layer out of the grid's arrangement, so the grid places only the
        // cells. The layer is sized to the whole row, and placed objects and the train lie over
        // it.
        objectsLayer.GetComponent<LayoutElement>().ignoreLayout = true;
        Size(objectsLayer, GridOverlay.countGrid * 2 * cell, 4 * cell);
        GameObject trainAll = Make("trainAll", objectsLayer, typeof(LayoutElement));
        // The locomotive, the tender and six carriage slots are GridItems tagged like map slots.
        // Each carriage slot carries the same tag.
        Slot("trainObject", trainAll, "trainObj");
        Slot("wagonObject", trainAll, "wagonObj");
        for (int i = 1; i <= 6; i++)
        {
            Slot("carriageObject" + i, trainAll, "carriageObj");
        }
        Make("startStop", objectsLayer);
        Make("endStop", objectsLayer);

        addLayout = Panel("addLayout", railwayScreen, false);
        GameObject categories = Make("addCategory", addLayout);
        for (int i = 1; i <= 7; i++)
        {
            Make("addCategory" + i, categories);
        }
        GameObject objects1 = Make("addObject1Layout", Make("scrollObjects", addLayout, typeof(ScrollRect)));
        GameObject prices1 = Make("addObject1Price", objects1);
        for (int i = 1; i <= 10; i++)
        {
            // Icons 6 and 7 have animal suffixes and the rest are plain: for i = 6 the name is
            // ic_6_cow, and for i = 4 it is ic_4.
            GameObject icon = Make(i == 6 ? "ic_6_cow" : i == 7 ? "ic_7_horse" : "ic_" + i, objects1);
            // Only icons 3, 5, 7 and 10 get a lock child.
            if (i == 3 || i == 5 || i == 7 || i == 10)
            {
                Make("ic_" + i + "_lock", icon);
            }
            Make("object" + i + "Price", prices1);
        }
        // This second object list is not in a scroll view, and each price sits beside its icon
        // instead of in a separate price row.
        GameObject objects2 = Make("addObject2Layout", addLayout);
        for (int i = 1; i <= 3; i++)
        {
            GameObject icon = Make("ic_" + i, objects2);
            Make("object" + i + "Price", objects2);
            if (i == 3)
            {
                Make("ic_3_lock", icon);
            }
        }
        Make("addRailwayLayout", addLayout);
        GameObject stations = Make("addStationLayout", addLayout);
        for (int i = 1; i <= 3; i++)
        {
            Make("addStation" + i, stations);
            Make("station" + i + "Price", stations);
        }
        GameObject trains = Make("addTrainLayout", addLayout);
        Make("addTrain2", trains);
        Make("addTrain3_lock", Make("addTrain3", trains));
        Make("train1Price", trains);
        Make("train2Price", trains);
        GameObject wagons = Make("addWagonLayout", addLayout);
        foreach (string part in new[] { "addWagon2", "addWagon3", "wagon1Price", "wagon2Price" })
        {
            Make(part, wagons);
        }
        GameObject carriages = Make("addCarriageLayout", Make("scrollCarriage", addLayout, typeof(ScrollRect)));
        foreach (string part in new[] { "addCarriage1", "addCarriage2", "addCarriage2_up", "addCarriage3", "addCarriage3_up" })
        {
            Make(part, carriages);
        }
        // addCarriage3 is looked up by name after the loop because the loop does not keep
        // references to the objects it makes.
        Make("addCarriage3_lock", carriages.getChildGameObject("addCarriage3"));
        for (int i = 1; i <= 5; i++)
        {
            Make("carriage" + i + "Price", carriages);
        }
        // Tree yields addLayout itself first, so every object in the add menu, the root included,
        // gets a LayoutElement before the sub-layouts are hidden.
        foreach (GameObject part in Tree(addLayout))
        {
            part.AddComponent<LayoutElement>();
        }
        // addLayout itself also matches "add...Layout", but it is already inactive. Each sub-menu
        // (objects, railway, station, train, wagon and carriage) starts hidden, while the
        // addCategory buttons stay active.
        foreach (GameObject part in Tree(addLayout).Where(p => p.name.StartsWith("add") && p.name.EndsWith("Layout")))
        {
            part.SetActive(false);
        }

        // A grid cell: four station or scenery slots on top, the rail slot, two scenery slots below.
        GameObject gridSimple = Make("gridSimple", prefabs);
        // The cell is sized before the rows are made, because Row reads this width. Made in the
        // other order, each row would take the default width instead of 2*cell.
        Size(gridSimple, 2 * cell, 4 * cell);
        // Three rows stack to the cell's 4*cell height if positions are row centres. The top row
        // is 2*cell high at y = cell, so it spans 0 to 2*cell. The rail row spans -cell to 0, and
        // the bottom row spans -2*cell to -cell. Each row's tag goes to all of its slots.
        GameObject top = Row("grid_obj_top", gridSimple, cell, 2 * cell, "objectStationObj", "objectObject4", "objectObject3", "objectObject6", "objectObject5");
        GameObject rail = Row("grid_rail", gridSimple, -0.5f * cell, cell, "railwayObj", "railwayObject");
        GameObject bottom = Row("grid_obj_bottom", gridSimple, -1.5f * cell, cell, "objectObj", "objectObject8", "objectObject7");
        // This is the template for objects placed on the map. The constructor receives it as
        // objectObject, and drag and tap call the GridObject handlers on placed objects.
        GameObject objectObject = Make("objectObject", prefabs, typeof(Image), typeof(BoxCollider2D), typeof(GridObject));

        // The road: barriers, the start of the rails and grass, and the objects copied along it.
        gameScreen = Panel("gameScreen", null, false);
        GameObject startBarrier = Make("startBarrier", gameScreen);
        GameObject endBarrier = Make("endBarrier", gameScreen);
        GameObject grassTerrainStart = Make("grassTerrainStart", gameScreen);
        grassTerrainStart.transform.position = new Vector3(0, -10, 0);
        GameObject railsStart = Make("railsStart", gameScreen);
        railsStart.transform.position = new Vector3(0, -5, 0);
        // Both tumble objects start hidden.
        GameObject tumble = Make("tumble", gameScreen);
        GameObject tumble2 = Make("tumble2", gameScreen);
        tumble.SetActive(false);
        tumble2.SetActive(false);
        GameObject rails = Make("rails", prefabs, typeof(SpriteRenderer));
        // The rails sprite's bounds are 4 wide and 20 deep along z, and the grass terrain is 400
        // by 800. These extents are what the road objects are copied along.
        rails.GetComponent<SpriteRenderer>().sprite = new Sprite("rails", new Bounds(Vector3.zero, new Vector3(4, 0, 20)));
        GameObject grassTerrain = Make("grassTerrain", prefabs, typeof(Terrain));
        grassTerrain.GetComponent<Terrain>().terrainData.size = new Vector3(400, 0, 800);

        // MissionController starts first, so its texts are there when MainController draws the caption.
        mainCam = Make("Main Camera", null, typeof(Camera), typeof(MissionController), typeof(MainController), typeof(ShowScreenController),
            typeof(LanguageController), typeof(TutorialController), typeof(AdmobController), typeof(Purchaser), typeof(AndroidExtras),
            typeof(DordevelAds), typeof(SwipeManager), typeof(GoogleAnalyticsV3), typeof(SimulateTouch));
        // The tag is what lets Camera.main find this camera.
        mainCam.tag = "MainCamera";
        mainCam.transform.position = new Vector3(8, 10, 0);
        // The order MainController.Start reads: music, horn x3, doors closing x3, furnace closing,
        // mission done, fire, doors opening x3, furnace opening, running x3, braking x3, placing,
        // buying, cheering.
        string[] sounds = { "music", "beep1", "beep2", "beep3", "close1", "close2", "close3", "furnaceClose", "endMission", "fire",
            "open1", "open2", "open3", "furnaceOpen", "run1", "run2", "run3", "stop1", "stop2", "stop3", "set", "buy", "cheer" };
        // Each AddComponent appends one more AudioSource, so the sources end up in the same order
        // as the names above.
        foreach (string sound in sounds)
        {
            mainCam.AddComponent<AudioSource>().clip = new AudioClip(sound, 1.5f);
        }
        // In the scene the music plays on awake and loops.
        AudioSource music = mainCam.GetComponent<AudioSource>();
        music.loop = true;
        music.Play();
        Make("fire", mainCam);
        Make("smoke", mainCam);
        // The railway camera is registered as a panel too, so Show lists it among the screens
        // while it is active.
        railwayCam = Panel("Railway Camera", null, true, typeof(Camera), typeof(ConstructorController));

        MainController mc = main;
        mc.googleAnalytics = mainCam.GetComponent<GoogleAnalyticsV3>();
        mc.mainMenu = mainMenu;
        mc.gameScreen = gameScreen;
        mc.gameMenu = gameMenu;
        mc.tutorialMenu = tutorialMenu;
        mc.advMenu = advMenu;
        mc.missionMenu = missionMenu;
        mc.missionComplete = missionComplete;
        mc.railwayScreen = railwayScreen;
        mc.goldMenu = goldMenu;
        mc.soundMenu = soundMenu;
        mc.railwayCam = railwayCam;
        mc.basketMenu = basketMenu;
        mc.noWatchAds = noWatchAds;
        mc.cabin1 = cabins[0];
        mc.cabin2 = cabins[1];
        mc.cabin3 = cabins[2];
        // The signals, the stop line and newObject go under the inactive prefabs root as
        // templates, while barrier and the grass objects go live under gameScreen.
        mc.signal1 = Make("signal1", prefabs);
        mc.signal2 = Make("signal2", prefabs);
        mc.signal3 = Make("signal3", prefabs);
        mc.barrier = Make("barrier", gameScreen);
        mc.endBarrier = endBarrier;
        mc.startBarrier = startBarrier;
        mc.stopLine = Make("stopLine", prefabs);
        mc.grassTerrain = grassTerrain;
        mc.grassTerrainStart = grassTerrainStart;
        mc.grassStart = Make("grassStart", gameScreen);
        mc.grass = Make("grass", gameScreen);
        mc.newObject = Make("newObject", prefabs, typeof(SpriteRenderer));
        mc.rails = rails;
        mc.railsStart = railsStart;
        mc.tumble = tumble;
        mc.tumble2 = tumble2;
        // GetFields() without flags returns only public fields. Each public Sprite field of
        // MainController gets its own blank sprite named after the field, so no sprite the script
        // reads is left null.
        foreach (FieldInfo field in typeof(MainController).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            field.SetValue(mc, Blank(field.Name));
        }

        ShowScreenController screens = mainCam.GetComponent<ShowScreenController>();
        screens.railwayCam = railwayCam;
        screens.railwayScreen = railwayScreen;
        screens.soundMenu = soundMenu;
        screens.mainMenu = mainMenu;
        screens.gameScreen = gameScreen;
        screens.gameMenu = gameMenu;
        screens.missionMenu = missionMenu;
        screens.missionComplete = missionComplete;
        screens.watchAds = watchAds;
        screens.goldMenu = goldMenu;
        screens.basketMenu = basketMenu;
        screens.noWatchAds = noWatchAds;

        MissionController missionController = mainCam.GetComponent<MissionController>();
        missionController.gameMenu = gameMenu;
        missionController.missionComplete = missionComplete;
        missionController.missionMenu = missionMenu;

        TutorialController tutor = mainCam.GetComponent<TutorialController>();
        tutor.tutorialPanel = tutorial;
        tutor.tutorialText = tutorialText.GetComponent<Text>();
        tutor.tutorialArrow = tutorialArrow;

        ConstructorController constructor = railwayCam.GetComponent<ConstructorController>();
        // Blanks numbers from 0: ten object1_ sprites match the ten icons in addObject1Layout, and
        // three object2_ sprites match the three in addObject2Layout.
        constructor.objectSpritesCategory1 = Blanks("object1_", 10);
        constructor.objectSpritesCategory2 = Blanks("object2_", 3);
        constructor.stationSprites = new List<Sprite> { Blank("station_3x2"), Blank("station_2x4"), Blank("station_3x4") };
        constructor.objectTrainSprites = Blanks("train", 3);
        constructor.objectCarriageSprites = Blanks("carriage", 3);
        constructor.objectWagonSprites = Blanks("wagon", 3);
        constructor.objectObject = objectObject;
        constructor.railwayScreen = railwayScreen;
        constructor.gameScreen = gameScreen;
        constructor.watchAds = watchAds;
        constructor.gameMenu = gameMenu;
        constructor.mainCam = mainCam;
        constructor.railwaySprite = Blank("rail");
        constructor.mainRailSprite = Blank("mainRail");
        constructor.notActiveImage = Blank("cell");

        // GridOverlay is added last, when gridSimple and the whole map already exist.
        scrollMap.AddComponent<GridOverlay>().gridSimple = gridSimple;
    }

    /// <summary>The first second of frames: the scripts start and the constructor loads its layout.</summary>
    public void Start()
    {
        EngineLoop.Run(1, FrameTime);
    }

    public void Frame()
    {
        EngineLoop.Step(FrameTime);
    }

    /// <summary>
    /// The line is split on spaces with empty entries dropped. The first word picks the command and
    /// the second, if present, is the argument. Commands that act on the game fall through to one
    /// extra Frame so their effect is processed. wait, show, prefs, quit and unknown commands
    /// return without it. Exceptions reach Program, which prints the inner exception's message.
    /// </summary>
    public void Execute(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string argument = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "press":
                Press(words.Skip(1).ToArray());
                break;
            case "play":
                // play calls the same steps in order: the game is set up and the road is laid
                // before the screens switch to the game.
                main.StartGame();
                main.SetRoad();
                mainCam.GetComponent<ShowScreenController>().ToGame();
                mainCam.GetComponent<ShowScreenController>().toGam();
                break;
            case "constructor":
                mainCam.GetComponent<ShowScreenController>().ToConstructor();
                mainCam.GetComponent<ShowScreenController>().toConstr();
                break;
            case "tap":
                // A placed map object gets a pointer down and up at its own position. Any other
                // object is treated as a grid slot and clicked through GridItem.OnClick.
                GameObject tapped = Find(argument);
                GridObject placed = tapped.GetComponent<GridObject>();
                if (placed == null)
                {
                    tapped.GetComponent<GridItem>().OnClick();
                    break;
                }
                placed.OnPointerDown(new PointerEventData { position = placed.transform.position });
                placed.OnPointerUp(new PointerEventData { position = placed.transform.position });
                break;
            case "drag":
                // Only direct children looked up under objectsLayer can be dragged. The third and
                // fourth words are the x and y offsets.
                Drag(railwayScreen.getChildGameObject("objectsLayer").getChildGameObject(argument) ?? throw new ArgumentException("no object named " + argument), Number(words[2]), Number(words[3]));
                break;
            case "brake":
                // The lever's z angle is set directly in degrees on whichever cabin is active.
                Cabin().getChildGameObject("brake_lever").transform.rotation = Quaternion.Euler(0, 0, Number(argument));
                break;
            case "swipe":
                // Only "up" swipes upward; any other argument, including none, swipes down by 150.
                Swipe(argument == "up" ? 150 : -150);
                break;
            case "escape":
                Input.ReleaseKey(KeyCode.Escape);
                break;
            case "alert":
                // Only "yes" presses the positive alert button; anything else presses the other
                // one.
                UnityAndroidExtras.instance.pressAlertButton(argument == "yes");
                break;
            case "network":
                // "off" makes the network unreachable, and any other argument makes it reachable
                // over the local network.
                Application.internetReachability = argument == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "wait":
                // The argument is the same first value Start passes 1 for, so "wait 2" runs
                // EngineLoop.Run(2, FrameTime).
                EngineLoop.Run(Number(argument), FrameTime);
                return;
            case "show":
                Show();
                return;
            case "prefs":
                foreach (var pref in PlayerPrefs.All)
                {
                    Console.WriteLine(pref.Key + " = " + pref.Value);
                }
                return;
            case "quit":
                quit = true;
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        Frame();
    }

    /// <summary>What a button wired to Type.method does: the component on the object at path, or the first one in the scene.</summary>
    void Press(string[] words)
    {
        // If the first word has a dot, it is the Type.method and the search covers every object in
        // the scene (at = 0). Otherwise the first word is an object path and the Type.method
        // follows it (at = 1).
        int at = words[0].Contains('.') ? 0 : 1;
        string[] target = words[at].Split('.');
        // The type is looked up in MainController's assembly, first without a namespace and then
        // in Dordevel.
        Type type = typeof(MainController).Assembly.GetType(target[0]) ?? typeof(MainController).Assembly.GetType("Dordevel." + target[0]);
        IEnumerable<GameObject> scope = at == 1 ? new[] { Find(words[0]) } : EngineLoop.roots.SelectMany(Tree);
        // IsInstanceOfType also matches subclasses. The first match in tree order wins, so with
        // several instances the one nearest the roots is used.
        Component component = scope.SelectMany(o => o.GetComponents<Component>()).First(c => type.IsInstanceOfType(c));
        // All remaining words are joined back into one argument. For example, "press
        // ShowScreenController.ToConstructor" leaves it empty, so the zero-parameter overload is
        // chosen and Invoke gets null.
        string argument = string.Join(" ", words.Skip(at + 1));
        MethodInfo method = type.GetMethods().First(m => m.Name == target[1] && m.GetParameters().Length == (argument.Length > 0 ? 1 : 0));
        // A non-empty argument is converted to the method's single parameter type with the
        // invariant culture, so "3" becomes an int and "1.5" a float regardless of locale.
        object[] arguments = argument.Length > 0 ? new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) } : null;
        method.Invoke(component, arguments);
    }

    /// <summary>Pointer down, begin drag, the move over a few frames, end drag and pointer up.</summary>
    void Drag(GameObject placed, float dx, float dy)
    {
        GridObject handler = placed.GetComponent<GridObject>();
        Vector2 start = placed.transform.position;
        handler.OnPointerDown(new PointerEventData { position = start });
        handler.OnBeginDrag(new PointerEventData { position = start });
        // The move is spread over five frames at fifths of the offset. A dx of 100 gives x offsets
        // of 20, 40, 60, 80 and 100, and the end events then use the full offset.
        for (int step = 1; step <= 5; step++)
        {
            handler.OnDrag(new PointerEventData { position = start + new Vector2(dx, dy) * (step / 5f) });
            Frame();
        }
        Vector2 end = start + new Vector2(dx, dy);
        handler.OnEndDrag(new PointerEventData { position = end });
        handler.OnPointerUp(new PointerEventData { position = end });
    }

    /// <summary>A press on the horn moved up or down through Input, then the horn's handler.</summary>
    void Swipe(float dy)
    {
        Vector3 horn = Cabin().getChildGameObject("cabin_beep").transform.position;
        // The mouse is held for four frames at 0, a third, two thirds and all of dy. With dy = 150
        // that is 0, 50, 100 and 150, and then the mouse is released at 150 on one more frame.
        for (int step = 0; step <= 3; step++)
        {
            Input.SetMouse(true, horn + new Vector3(0, dy * step / 3, 0));
            Frame();
        }
        Input.SetMouse(false, horn + new Vector3(0, dy, 0));
        Frame();
        // The horn handler is called directly after the release.
        main.BeepButton();
    }

    void Show()
    {
        Console.WriteLine("screens: " + string.Join(" ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        if (addLayout.activeInHierarchy)
        {
            // Skip(1) leaves addLayout itself out of the listing; only active add... and ic_...
            // entries under it are printed.
            Console.WriteLine("add menu: " + string.Join(" ", Tree(addLayout).Skip(1).Where(p => p.activeInHierarchy && (p.name.StartsWith("add") || p.name.StartsWith("ic_"))).Select(p => p.name)));
        }
        if (tutorial.activeSelf)
        {
            Console.WriteLine("hint: " + tutorial.getChildGameObject("tutorial_text").GetComponent<Text>().text);
        }
        if (railwayScreen.getChildGameObject("fixObject").activeSelf)
        {
            Console.WriteLine("placing: " + ConstructorController.currentPositionName);
        }
        if (railwayScreen.activeSelf)
        {
            Console.WriteLine("map: " + railwayScreen.getChildGameObject("scrollMap").GetComponent<ScrollRect>().horizontalNormalizedPosition.ToString("F2", CultureInfo.InvariantCulture));
        }
        // These texts are printed on their own lines below, so the general listing skips them.
        string[] shown = { "tutorial_text", "countmoney", "allmoney", "textmission", "missionname" };
        foreach (Text text in EngineLoop.roots.SelectMany(Tree).Where(o => o.activeInHierarchy && !shown.Contains(o.name)).Select(o => o.GetComponent<Text>()).Where(t => t != null && !string.IsNullOrEmpty(t.text)))
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        // The saved total is printed next to the game's and the constructor's counter labels, so a
        // mismatch between the stored and displayed money can be seen.
        Console.WriteLine("money: " + PlayerPrefs.GetInt("allmoney") + " (game " + Label(gameMenu, "countmoney") + ", constructor " + Label(railwayScreen, "allmoney") + ")");
        Console.WriteLine("speed: " + main.speedCamera.ToString("F1", CultureInfo.InvariantCulture) + ", position: " + mainCam.transform.position.z.ToString("F0", CultureInfo.InvariantCulture) + ", fuel: " + PlayerPrefs.GetInt("fuelCount"));
        Console.WriteLine("sounds: " + string.Join(" ", mainCam.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name + (a.mute ? " (muted)" : ""))));
        Console.WriteLine("mission: " + MainController.currentMission + " " + Label(gameMenu, "textmission") + " (" + Label(gameMenu, "missionname") + ")");
        Console.WriteLine("constructor: rail " + ConstructorController.onScreenRailway.Count + ", scenery " + ConstructorController.onScreenObjects.Count + ", stations " + ConstructorController.onScreenStation.Count);
        Console.WriteLine("train: " + PlayerPrefs.GetString("constructorTrain"));
    }

    static string Label(GameObject parent, string name)
    {
        return parent.getChildGameObject(name).GetComponent<Text>().text;
    }

    GameObject Cabin()
    {
        // The first active of the three cabins wins. If none is active, First throws, and Program
        // prints that as an error.
        return new[] { "cabin1", "cabin2", "cabin3" }.Select(n => gameMenu.getChildGameObject(n)).First(c => c.activeSelf);
    }

    static GameObject Find(string path)
    {
        // Throws ArgumentException naming the path when EngineLoop.Find returns null, so a bad
        // name in a command shows up as an error line.
        return EngineLoop.Find(path) ?? throw new ArgumentException("no object at " + path);
    }

    static float Number(string text)
    {
        // The invariant culture means a decimal point always parses, for example "0.5", whatever
        // the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Walks depth-first with each parent before its children, recursing through the transforms.
    /// Inactive objects are included, which is why callers filter on activeInHierarchy themselves.
    /// </summary>
    public static IEnumerable<GameObject> Tree(GameObject top)
    {
        yield return top;
        foreach (Transform child in top.transform)
        {
            foreach (GameObject part in Tree(child.gameObject))
            {
                yield return part;
            }
        }
    }

    /// <summary>
    /// Components are added before the object is parented, and a null parent leaves it at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject made = new GameObject(name);
        foreach (Type type in components)
        {
            made.AddComponent(type);
        }
        if (parent != null)
        {
            made.transform.SetParent(parent.transform);
        }
        return made;
    }

    GameObject Panel(string name, GameObject parent, bool active, params Type[] components)
    {
        GameObject panel = Make(name, parent, components);
        panel.SetActive(active);
        panels.Add(panel);
        return panel;
    }

    static void Counter(string name, GameObject parent)
    {
        GameObject label = Make(name, parent, typeof(Text), typeof(SmoothCounter));
        // The counter is pointed at its own object, which carries the Text it updates.
        label.GetComponent<SmoothCounter>().UIText = label;
    }

    static void Size(GameObject rect, float width, float height)
    {
        rect.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }

    /// <summary>
    /// The row takes the full width of its cell, read from the cell's current sizeDelta, and the
    /// given height. Every slot in it gets the same tag.
    /// </summary>
    static GameObject Row(string name, GameObject cell, float y, float height, string tag, params string[] slots)
    {
        GameObject row = Make(name, cell, typeof(GridLayoutGroup));
        Size(row, cell.GetComponent<RectTransform>().sizeDelta.x, height);
        row.transform.localPosition = new Vector3(0, y, 0);
        foreach (string slot in slots)
        {
            Slot(slot, row, tag);
        }
        return row;
    }

    static void Slot(string name, GameObject parent, string tag)
    {
        // Each slot gets its own three blank sprites for its active, inactive and active-rail
        // looks.
        GameObject slot = Make(name, parent, typeof(Image), typeof(GridItem));
        slot.tag = tag;
        GridItem item = slot.GetComponent<GridItem>();
        item.activeImage = Blank("active");
        item.notActiveImage = Blank("notActive");
        item.activeRailImage = Blank("activeRail");
    }

    static Sprite Blank(string name)
    {
        // A blank sprite has only a name and empty bounds, which is enough for scripts that assign
        // or compare sprites.
        return new Sprite(name, new Bounds());
    }

    static List<Sprite> Blanks(string prefix, int count)
    {
        // Names run from prefix0 to prefix(count-1). For example, Blanks("train", 3) gives train0,
        // train1 and train2.
        return Enumerable.Range(0, count).Select(i => Blank(prefix + i)).ToList();
    }
}
