/*
 * Gives each xUnit test a newly started game. The constructor sends console output into log, sets
 * the system language to English and calls Start. Start resets the controllers' static state and
 * builds a Host over a temporary PlayerPrefs file that belongs to this test instance. Run feeds
 * text commands to that host in order, and the helpers wrap common command sequences, camera
 * placement and lookups. Dispose puts the console back, deletes the prefs file and resets the
 * static engine and SDK flags that tests change.
 */
using System;
using System.IO;
using Dordevel;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start command does, from cleared PlayerPrefs and emptied
/// static lists, with what the game prints collected in log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    /// <summary>
    /// The Guid name gives each test instance empty prefs. Calling Start again reopens the same
    /// file, which acts as a relaunch.
    /// </summary>
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    protected Host host;

    protected GameTest()
    {
        // Output is captured before Start, so messages printed during startup also land in log.
        Console.SetOut(log);
        Application.systemLanguage = SystemLanguage.English;
        Start();
    }

    /// <summary>A start of the program on the same PlayerPrefs file.</summary>
    protected void Start()
    {
        // These lists are static and outlive a Host. Without clearing them, a second Start would
        // add a second set of 13 rails to the first.
        ConstructorController.onScreenRailway.Clear();
        ConstructorController.onScreenStation.Clear();
        ConstructorController.onScreenObjects.Clear();
        ConstructorController.occupedGridList.Clear();
        ConstructorController.occupedCellList.Clear();
        ConstructorController.activeGameObject = null;
        ConstructorController.collisionObject = false;
        ConstructorController.editModeActive = false;
        ConstructorController.currentCarriage = 0;
        GridOverlay.addLayout = null;
        GridOverlay.objectsLayer = null;
        GridOverlay.activeGridCell = null;
        GridOverlay.lastStationPos = Vector3.zero;
        MainController.isInternetConnected = false;
        // RotateTrain sets this to false, so each start must turn the train forward again.
        MainController.normalDirection = true;
        host = new Host(prefsFile);
        host.Start();
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Commands run one after another in the order given, each finishing before the next
            // begins.
            host.Execute(command);
        }
    }

    /// <summary>Play, close the first hint, cycle the doors, open the furnace, one shovel of coal, release the brake.</summary>
    protected void Drive()
    {
        Run("play", "press TutorialController.closeTutor", "press MainController.CloseDoors", "wait 2.5", "press MainController.CloseDoors", "wait 2.5",
            "press MainController.FurnaceLeverClick", "press MainController.FurnaceDoorClick", "brake 0");
    }

    protected void ApplyMission(int number)
    {
        Run("press MainController.MissionMenu", "press MissionController.clickMission " + number, "press ShowScreenController.ApplyMission");
    }

    protected void MoveTo(float z)
    {
        // Only z changes between calls and stands for the distance along the road, with x and y
        // kept at 8 and 10.
        host.mainCam.transform.position = new Vector3(8, 10, z);
    }

    protected static GameObject Find(string path)
    {
        return EngineLoop.Find(path);
    }

    protected static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    protected static int Money
    {
        // Reads the saved total rather than the on-screen counters, which may still be counting.
        get { return PlayerPrefs.GetInt("allmoney"); }
    }

    protected static ConstructorController Constructor
    {
        get { return Find("Railway Camera").GetComponent<ConstructorController>(); }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
        // These are the static engine and SDK flags that tests switch. They are put back here so
        // the next test starts online, outside the editor, with rewarded videos watched to the end
        // and SDK logging off.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.isEditor = false;
        RewardedAd.closedEarly = false;
        DordevelSettings.Logging = false;
    }
}
