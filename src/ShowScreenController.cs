/*
 * Switches the visible screens and panels between the main menu, the game view and the train
 * constructor. It pauses train motion through MainController while the sound, mission and basket
 * panels are open, and resumes it when they close. Entering the game refreshes mission state
 * through MissionController, and ApplyMission passes the popup choice on to
 * MissionController.applyMission. Tutorial steps come from pairs of PlayerPrefs flags: step N
 * appears when an earlier step's flag is 1 and N's own flag is still 0. showAd rotates between two
 * ad providers by a call counter, and toConstr and toGam only log analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dordevel;
using GoogleMobileAds.Api;
using Stores;
using UnityEngine.Purchasing;
using DG.Tweening;

public class ShowScreenController : MonoBehaviour {

    public GameObject railwayCam;
    public GameObject railwayScreen;
    public GameObject soundMenu;
    public GameObject mainMenu;
    public GameObject gameScreen;
    public GameObject gameMenu;
    public GameObject missionMenu;
    public GameObject missionComplete;
    public GameObject watchAds;
    public GameObject goldMenu;
    public GameObject basketMenu;
    public GameObject noWatchAds;
    /// <summary>
    /// The number of showAd calls so far. It is held only in memory, so it starts at 0 for each new
    /// instance.
    /// </summary>
    private int countGames;

    void Start ()
    {       

    }
	
	void Update ()
    {

    }

    public void ShowStartScreen()
    {
        mainMenu.SetActive(true);
    }

    public void ShowSoundMenu()
    {
        soundMenu.SetActive(true);
        GetComponent<MainController>().stopTrainMotion();
    }

    public void CloseSoundMenu()
    {
        soundMenu.SetActive(false);
        GetComponent<MainController>().startTrainMotion();
    }

    /// <summary>
    /// Hides the constructor and mission panels, shows the game view with its fire and smoke
    /// children, and redraws the mission grid and counter via checkMission("allmission").
    /// GridOverlay.addLayout is static and may be null, hence the check. The connectivity probe
    /// runs only while the cached flag is false, and its callback writes the result back to the
    /// static MainController.isInternetConnected.
    /// </summary>
    public void ToGame() 
    {
        railwayCam.SetActive(false);
        railwayScreen.SetActive(false);
        missionMenu.SetActive(false);
        missionComplete.SetActive(false);
        gameMenu.SetActive(true);
        gameScreen.SetActive(true);
        soundMenu.SetActive(false);

        SFun.getChildGameObject(gameObject, "fire").SetActive(true);
        SFun.getChildGameObject(gameObject, "smoke").SetActive(true);
        GetComponent<MissionController>().checkMission("allmission");

        if (GridOverlay.addLayout != null) {
            GridOverlay.addLayout.SetActive(false);
        }

        if (!MainController.isInternetConnected) {
            StartCoroutine(SFun.checkInternetConnection((isConnected) => {
                MainController.isInternetConnected = isConnected;
            }));
        }
    }

    /// <summary>
    /// Does the reverse of ToGame: it turns on the constructor camera and screen and hides the game
    /// view, the ad prompt and the fire and smoke. Tutorial 33 is shown once tutorial 32 or 27 has
    /// been flagged and 33 has not. tutorialArray is indexed by step number minus one, so step 33
    /// reads element 32.
    /// </summary>
    public void ToConstructor() 
    {
        railwayCam.SetActive(true);
        railwayScreen.SetActive(true);
        gameMenu.SetActive(false);
        gameScreen.SetActive(false);
        watchAds.SetActive(false);
        missionMenu.SetActive(false);
        SFun.getChildGameObject(gameObject, "fire").SetActive(false);
        SFun.getChildGameObject(gameObject, "smoke").SetActive(false);
        //Вывод обучения при входе в конструктор, если открыта миссия 10
        if (PlayerPrefs.GetInt("tutor32") == 1 && PlayerPrefs.GetInt("tutor33") == 0)
        {
            GetComponent<TutorialController>().showTutor(33, GetComponent<TutorialController>().tutorialArray[32], railwayScreen, "root", "togame", (int)(Screen.width * 0.3), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(1, -1, 1), 40);
        }

        //Вывод обучения при входе в конструктор, если открыта миссия 2
        if (PlayerPrefs.GetInt("tutor27") == 1 && PlayerPrefs.GetInt("tutor33") == 0)
        {
            GetComponent<TutorialController>().showTutor(33, GetComponent<TutorialController>().tutorialArray[32], railwayScreen, "root", "togame", (int)(Screen.width * 0.3), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(1, -1, 1), 40);
        }

        if (!MainController.isInternetConnected) {
            StartCoroutine(SFun.checkInternetConnection((isConnected) => {
                MainController.isInternetConnected = isConnected;
            }));
        }
    }

    /// <summary>
    /// countGames starts at 0. Multiples of 4 from 4 upward use DordevelAds, gated by
    /// AdmobController.isEnabled; odd counts use AdmobController. So calls 0, 2, 6, 10 show
    /// nothing, and 1, 3, 5 show AdMob.
    /// </summary>
    public void showAd() 
    {
        if (countGames % 4 == 0 && countGames > 1)
        {
            // At counts 4, 8 and 12, nothing is shown while isEnabled is false, and the counter
            // still advances.
            if (GetComponent<AdmobController>().isEnabled)
            {
                GetComponent<DordevelAds>().ShowAd();
            }
        } else
            if (countGames % 2 != 0)
            {
                GetComponent<AdmobController>().Show(0);
            }
        countGames++;
    }

    /// <summary>
    /// Logs the constructor screen view and the click event. Switching screens is done by
    /// ToConstructor.
    /// </summary>
    public void toConstr() 
    {
        GetComponent<MainController>().googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Contructor screen"));
        GetComponent<MainController>().googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("To Constructor"));
    }

    /// <summary>
    /// Logs the game screen view and the click event. Switching screens is done by ToGame.
    /// </summary>
    public void toGam() 
    {
        GetComponent<MainController>().googleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("Game screen"));
        GetComponent<MainController>().googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game click").SetEventAction("To Game"));
    }

    //Показать миссии
    public void ShowMissionMenu()
    {
        missionMenu.SetActive(true);
        // Scrolls the list back to the top on every open.
        SFun.getChildGameObject(missionMenu, "scroll").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        GetComponent<MainController>().stopTrainMotion();
    }

    /// <summary>
    /// Closes the completion and mission panels, then checks each tutorial flag pair in turn, so
    /// more than one tutorial can be requested in the same call. Train motion resumes last.
    /// </summary>
    public void CloseMissionMenu()
    {
        missionComplete.SetActive(false);
        missionMenu.SetActive(false);
        // Вывод обучения в игре при открытии миссии 
        if (PlayerPrefs.GetInt("tutor18") == 1 && PlayerPrefs.GetInt("tutor19") == 0)
        {
            GetComponent<TutorialController>().showTutor(19, GetComponent<TutorialController>().tutorialArray[18], gameMenu, "info", "missionname", (int)(Screen.width * 0.7), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(-1, -1, 1), 150);
        }

        // Вывод обучения в игре при нажатии проката 0
        if (PlayerPrefs.GetInt("tutor20") == 1 && PlayerPrefs.GetInt("tutor21") == 0)
        {
            GetComponent<TutorialController>().showTutor(21, GetComponent<TutorialController>().tutorialArray[20], gameMenu, "info", "info_map", (int)(Screen.width * 0.7), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(-1, -1, 1), 136);
        }

        //Вывод обучения при выходе из миссий, после открытой миссии 1
        if (PlayerPrefs.GetInt("tutor27") == 1 && PlayerPrefs.GetInt("tutor28") == 0)
        {
            GetComponent<TutorialController>().showTutor(28, GetComponent<TutorialController>().tutorialArray[27], railwayScreen, "root", "missionlist", (int)(Screen.width * 0.3), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(-1, 1, 1), 40);
        }

        //Вывод обучения при выходе из миссий, после открытой миссии 11
        if (PlayerPrefs.GetInt("tutor29") == 1 && PlayerPrefs.GetInt("tutor30") == 0)
        {
            // Refreshes the constructor's train and its scroll view before tutorial 30 is pointed
            // at carriageObject1.
            railwayCam.GetComponent<ConstructorController>().checkTrain();
            railwayCam.GetComponent<ConstructorController>().checkTrainScroll();
            GetComponent<TutorialController>().showTutor(30, GetComponent<TutorialController>().tutorialArray[29], railwayScreen, "trainAll", "carriageObject1", (int)(Screen.width * 0.7), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(00, 0, 0), 40);
        }

        //Вывод обучения при выходе из миссий, после открытой миссии 10
        if (PlayerPrefs.GetInt("tutor32") == 1 && PlayerPrefs.GetInt("tutor36") == 0)
        {
            GetComponent<TutorialController>().showTutor(36, GetComponent<TutorialController>().tutorialArray[35], railwayScreen, "trainAll", "carriageObject1", (int)(Screen.width * 0.7), new Vector2((int)(Screen.width * 0.02), (int)(Screen.height * 0.02)), new Vector3(00, 0, 0), 40);
        }

        GetComponent<MainController>().startTrainMotion();
    }

    public void ClosePopupMission()
    {
        SFun.getChildGameObject(missionMenu, "missionpopup").SetActive(false);
        SFun.getChildGameObject(missionMenu, "missionpopup2").SetActive(false);
    }

    /// <summary>
    /// If another mission is active, shows the second popup instead of switching. If "mission0" is
    /// active, switches straight away through MissionController.applyMission.
    /// </summary>
    public void ApplyMission()
    {
        SFun.getChildGameObject(missionMenu, "missionpopup").SetActive(false);
        if (!MainController.currentMission.Equals("mission0")) {
            SFun.getChildGameObject(missionMenu, "missionpopup2").SetActive(true);
        } else {
            MainController.currentMission = "mission" + GetComponent<MissionController>().clickedMission;
            GetComponent<MissionController>().applyMission();
        }
    }

    public void ShowGoldMenu() 
    {
        goldMenu.SetActive(true);
    }

    public void CloseGoldMenu() 
    {
        goldMenu.SetActive(false);
    }

    public void ShowBasketMenu()
    {
        basketMenu.SetActive(true);
        GetComponent<MainController>().stopTrainMotion();
    }

    public void CloseBasketMenu()
    {
        basketMenu.SetActive(false);
        GetComponent<MainController>().startTrainMotion();
    }

    public void CloseNoWatchAds(){
        noWatchAds.SetActive(false);
    }
}
