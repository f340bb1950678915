/*
 * Checks the game's rules at their thresholds. These cover when missions count as done, where
 * stations may go, how purchases spend money, and how locked items open through rewarded video.
 * They also cover running without coal, the end of the road, station zones and a store that cannot
 * start. Tests set PlayerPrefs directly to reach a state quickly, choose missions through
 * ApplyMission, and call MissionController or MainController directly where no command exists.
 */
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    /// <summary>
    /// The controller is looked up on each access because Start replaces the host and its camera.
    /// </summary>
    MissionController missions
    {
        get { return host.mainCam.GetComponent<MissionController>(); }
    }

    [Fact]
    public void MissionThresholdsAndMissionsMetBeforeTheyWereChosen()
    {
        ApplyMission(10);
        // A value of 100 leaves mission10 open and 101 completes it, so the speed must be above
        // 100.
        missions.startMission("mission10", 100);
        Assert.Equal(0, PlayerPrefs.GetInt("mission10"));
        Assert.Equal("100/ 100km/h", Text("textmission"));
        missions.startMission("mission10", 101);
        Assert.Equal(1, PlayerPrefs.GetInt("mission10"));

        // Money saved before mission 13 is chosen completes it at once. Mission 14 stays open with
        // the same money and becomes the current mission.
        PlayerPrefs.SetInt("allmoney", 10000);
        ApplyMission(13);
        Assert.Equal(1, PlayerPrefs.GetInt("mission13"));
        ApplyMission(14);
        Assert.Equal(0, PlayerPrefs.GetInt("mission14"));
        Assert.Equal("mission14", MainController.currentMission);

        Run("press MissionController.applyMission");
        // The saved train has its first two carriages filled. Choosing mission 11 with that layout
        // completes it on applying, which raises the count to 3 of 24: missions 10, 13 and 11.
        PlayerPrefs.SetString("constructorTrain", "{\"train\":\"0\",\"wagon\":\"1\",\"carriage1\":\"0\",\"carriage2\":\"0\",\"carriage3\":\"\",\"carriage4\":\"\",\"carriage5\":\"\",\"carriage6\":\"\"}");
        missions.clickMission(11);
        Run("press MissionController.applyMission");
        Assert.Equal(1, PlayerPrefs.GetInt("mission11"));
        Assert.Equal("Mission 3/24", Text("missionname"));
    }

    [Fact]
    public void StationsKeepEightCellsApartAndOffTheEndsAndSlotsCountTheirFreeRuns()
    {
        Run("play", "press TutorialController.closeTutor", "constructor");

        Run("tap gridCell5/objectObject3");
        // Tapping cell 5 is expected to leave this exact occupied-cell list. It hides the station
        // category and shows the cow icon.
        Assert.Equal(new[] { 0, 1, 0, 3, 2, 0 }, ConstructorController.occupedCellList);
        Assert.False(Find("addCategory4").activeSelf);
        Assert.True(Find("ic_6_cow").activeSelf);

        // Both borders are checked. Cells 18 and 98 keep the station category hidden, while cells
        // 19 and 97 show it.
        Run("tap gridCell18/objectObject5");
        Assert.False(Find("addCategory4").activeSelf);
        Run("tap gridCell19/objectObject5");
        Assert.True(Find("addCategory4").activeSelf);
        Run("tap gridCell98/objectObject5");
        Assert.False(Find("addCategory4").activeSelf);
        Run("tap gridCell97/objectObject5");
        Assert.True(Find("addCategory4").activeSelf);
    }

    [Fact]
    public void PurchasesPayTheirPricesDownToZeroAndThenOpenTheWatchAdsPanel()
    {
        Run("play", "press TutorialController.closeTutor", "constructor");

        Run("tap gridCell20/objectObject4", "press ConstructorController.addObject stationObj0", "press ConstructorController.fixGameObject");
        // The station costs 1500: 1800 - 1500 = 300.
        Assert.Equal(300, Money);
        Assert.Equal(3, ConstructorController.onScreenStation.Count);
        Run("tap gridCell13/railwayObject", "press ConstructorController.addObject railwayObj");
        Run("tap gridCell30/objectObject7", "press ConstructorController.addObject objectObjOne7", "press ConstructorController.fixGameObject");
        // The rail and the objectOne7 item together spend the remaining 300 exactly, leaving 0.
        Assert.Equal(0, Money);
        Assert.False(Find("watchAds").activeSelf);

        // Buying at 0 money opens the watch-ads panel instead of going below zero. The railway
        // count is still expected to be 14.
        Run("tap gridCell14/railwayObject", "press ConstructorController.addObject railwayObj");

        Assert.True(Find("watchAds").activeSelf);
        Assert.Equal(0, Money);
        Assert.Equal(14, ConstructorController.onScreenRailway.Count);
    }

    [Fact]
    public void LockedItemsOpenOnlyByTheirOwnVideoAndOfflineTheyShowAToast()
    {
        Run("play", "press TutorialController.closeTutor", "constructor");
        PlayerPrefs.SetInt("allmoney", 100000);

        // Offline, agreeing to watch shows the connection toast and leaves opengold3 at 0.
        Run("network off", "tap gridCell6/objectObject8", "press ConstructorController.addObject objectObjTwo2", "alert yes");
        Assert.Contains("[toast] Failed to load the video. Check internet connection", log.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("opengold3"));

        Run("network on", "tap gridCell6/objectObject8", "press ConstructorController.addObject objectObjTwo2", "alert yes");
        Assert.Equal(1, PlayerPrefs.GetInt("opengold3"));
        // Only the lock in the second object layout opens. The same icon in the first layout stays
        // locked.
        Assert.False(Find("addObject2Layout/ic_3_lock").activeSelf);
        Assert.True(Find("addObject1Layout/ic_3_lock").activeSelf);

        Run("tap trainObject", "press ConstructorController.addObjectTrain trainObj2");
        // The first train selection leaves the saved train at "0" until the dialog is answered
        // yes. After that the lock hides and 100000 - 50000 leaves 50000.
        Assert.Equal("0", ((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(PlayerPrefs.GetString("constructorTrain")))["train"]);
        Run("alert yes", "tap trainObject", "press ConstructorController.addObjectTrain trainObj2");
        Assert.False(Find("addTrain3_lock").activeSelf);
        Assert.Equal(50000, Money);
    }

    [Fact]
    public void TrainShopPurchasesCountForTheirMissions()
    {
        PlayerPrefs.SetInt("allmoney", 100000);
        Run("play", "press TutorialController.closeTutor");
        ApplyMission(11);
        Run("constructor", "tap carriageObject1", "press ConstructorController.addObjectTrain carriageAdd0");
        Assert.Equal(1, PlayerPrefs.GetInt("mission11"));

        ApplyMission(18);
        Run("constructor", "tap trainObject", "press ConstructorController.addObjectTrain trainObj1");
        Assert.Equal(1, PlayerPrefs.GetInt("mission18"));

        ApplyMission(19);
        Run("constructor", "tap wagonObject", "press ConstructorController.addObjectTrain wagonObj1");
        // A tender purchase counts one step of mission 19's 30.
        Assert.Equal(1, PlayerPrefs.GetInt("mission19coal"));
        Assert.Equal("1/30", Text("textmission"));

        ApplyMission(12);
        Run("press MissionController.applyMission", "constructor");
        // Carriages 2 to 4, added after the one bought for mission 11, leave mission12 at 0. The
        // fifth carriage completes it.
        for (int carriage = 2; carriage <= 4; carriage++)
        {
            Run("tap carriageObject" + carriage, "press ConstructorController.addObjectTrain carriageAdd0");
        }
        Assert.Equal(0, PlayerPrefs.GetInt("mission12"));
        Run("tap carriageObject5", "press ConstructorController.addObjectTrain carriageAdd0");
        Assert.Equal(1, PlayerPrefs.GetInt("mission12"));
    }

    [Fact]
    public void WithoutCoalTheFuelHintShowsAndTheSavedWagonIsReset()
    {
        // One start of fuel with no coal left makes the furnace show the coal hint and resets the
        // saved wagon to "0".
        PlayerPrefs.SetInt("startFuel", 1);
        PlayerPrefs.SetInt("fuelCount", 0);
        Run("play", "press TutorialController.closeTutor", "press MainController.FurnaceLeverClick", "press MainController.FurnaceDoorClick");

        Assert.Equal("The coal has run out. Buy a coal tender in the constructor.", Text("tutorial/tutorial_text"));
        Assert.Contains("\"wagon\":\"0\"", PlayerPrefs.GetString("constructorTrain"));
    }

    [Fact]
    public void NearTheEndTheSpeedFallsToThirty()
    {
        Drive();
        MoveTo(4950);
        // Starting at 150 near z 4950, the speed is expected to be exactly 30 after 1.6 seconds.
        host.main.speedCamera = 150;
        Run("wait 0.1", "press TutorialController.closeTutor", "wait 1.5");

        Assert.Equal(30, host.main.speedCamera);
    }

    [Fact]
    public void AStationZoneStopsATrainAtTwentyOrLessAndCountsAFasterOneAsPassed()
    {
        ApplyMission(23);
        Run("press ShowScreenController.CloseMissionMenu");
        Drive();
        MoveTo(4350);
        // At 100, which is above 20, the train passes the station zone without a "stop station"
        // log and still counts for mission23station. The second run keeps the slow speed from
        // Drive and stops.
        host.main.speedCamera = 100;
        Run("wait 0.1", "press TutorialController.closeTutor", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("mission23station"));
        Assert.DoesNotContain("stop station", log.ToString());

        Run("escape");
        ApplyMission(20);
        Run("press ShowScreenController.CloseMissionMenu");
        Drive();
        MoveTo(4350);
        Run("wait 0.5");
        Assert.Contains("stop station", log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("mission20station"));
    }

    [Fact]
    public void TheRewardedVideoPaysWhenWatchedAndNothingWhenClosedEarlyOrNotLoaded()
    {
        MainController main = host.main;
        main.WatchVideoMoney();
        int paid = Money;
        Assert.InRange(paid - 1800, 1000, 1999);

        // A video closed early pays nothing and shows no toast.
        GoogleMobileAds.Api.RewardedAd.closedEarly = true;
        main.WatchVideoMoney();
        Assert.Equal(paid, Money);
        Assert.DoesNotContain("[toast]", log.ToString());

        // Offline, the video pays nothing and the connection toast shows.
        Application.internetReachability = NetworkReachability.NotReachable;
        main.WatchVideoMoney();
        Assert.Equal(paid, Money);
        Assert.Contains("[toast] Failed to load the video. Check internet connection", log.ToString());

        GoogleMobileAds.Api.RewardedAd.closedEarly = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        main.WatchVideoMoney();
        main.WatchVideoMoney();
        // Two more watched videos and a confirmed dialog are expected to show the noWatchAds
        // panel.
        host.mainCam.GetComponent<AndroidExtras>().showAlertDialog("Gold?", "Yes");
        Run("alert yes");
        Assert.True(Find("noWatchAds").activeSelf);
    }

    [Fact]
    public void WhenTheStoreCannotStartAdsStayOnAndTheRemoveAdsButtonIsHidden()
    {
        // The connection is cut before restarting, so the store fails during startup. The
        // remove-ads button stays hidden while ads stay on.
        Application.internetReachability = NetworkReachability.NotReachable;
        Start();

        Assert.Contains("The store failed to start", log.ToString());
        Assert.False(Find("basketMenu/buy_ads").activeSelf);
        Assert.True(host.mainCam.GetComponent<AdmobController>().isEnabled);
    }
}
