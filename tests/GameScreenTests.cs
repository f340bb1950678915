/*
 * Drives whole play sessions by sending text commands to the host, then checks PlayerPrefs, static
 * controller state, which objects are visible, label text and the captured log. Each test inherits
 * a newly started game from GameTest with 1800 money, so every money check is measured against
 * that start. Most tests first reach the cab with Drive or a "play" command. They then move the
 * camera with MoveTo to trigger road events such as a station or the end of the line, and use
 * "wait" commands to let timers run out.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameScreenTests : GameTest
{
    [Fact]
    public void FirstLaunchBuysTheStarterLayoutAndASecondStartLoadsIt()
    {
        // A fresh start already holds the starter layout: 13 rails, 2 stations and 13 objects. The
        // saved "currentmission" is mission1 while the running value is still mission0.
        Assert.Equal(13, ConstructorController.onScreenRailway.Count);
        Assert.Equal(2, ConstructorController.onScreenStation.Count);
        Assert.Equal(13, ConstructorController.onScreenObjects.Count);
        Assert.Equal(1800, Money);
        Assert.Equal("mission0", MainController.currentMission);
        Assert.Equal("mission1", PlayerPrefs.GetString("currentmission"));
        Assert.Equal("Mission 0/24", Text("gameMenu/missionname"));
        Assert.Equal("Music: on", Text("soundMenu/enableMusic"));
        Vector3 lastRail = ConstructorController.onScreenRailway[12].transform.localPosition;

        // The prefs are written to the shared file before restarting, so the second Host reads the
        // layout back instead of buying it again.
        PlayerPrefs.Save();
        Start();

        // The counts stay at 13 and 2 and the money stays at 1800, so the second start loads the
        // layout rather than adding to it or charging for it. The running mission now matches the
        // saved mission1.
        Assert.Equal(13, ConstructorController.onScreenRailway.Count);
        Assert.Equal(2, ConstructorController.onScreenStation.Count);
        Assert.Equal(1800, Money);
        Assert.Equal("mission1", MainController.currentMission);
        // After loading, the end stop sits at the position of the last of the 13 rails, index 12.
        Assert.Equal(lastRail, Find("endStop").transform.localPosition);
        Assert.Equal(0, PlayerPrefs.GetInt("openbush3"));
        Assert.Equal(Quaternion.identity.w, ConstructorController.onScreenObjects[0].transform.localRotation.w);
    }

    [Fact]
    public void PlayBuildsTheRoadShowsTheFirstHintAndBackShowsAnInterstitial()
    {
        Run("play");

        Transform[] road = host.gameScreen.transform.Cast<Transform>().ToArray();
        // Each of the 13 railway pieces is expected to expand into 20 children named "rails",
        // which gives 260.
        Assert.Equal(13 * 20, road.Count(t => t.name == "rails"));
        Assert.Equal(2, road.Count(t => t.GetComponent<SpriteRenderer>()?.sprite?.name.StartsWith("station_") ?? false));
        // The end barrier sits at z 5200, which is the distance
        // AtTheEndOfTheRoadTheTrainTurnsAroundAndGoesBack drives towards.
        Assert.Equal(5200, Find("endBarrier").transform.position.z, 1);
        Assert.True(Find("cabin1").activeSelf);
        Assert.True(host.gameScreen.activeSelf);
        Assert.False(host.railwayScreen.activeSelf);
        Assert.Equal("Open the doors to let the passengers in, then close them to set off.", Text("tutorial/tutorial_text"));
        // Showing the first hint stores tutor1 = 1. This flag keeps the hint from showing again,
        // as AHintShowsOnceByItsTargetAndClosingItLetsTheTrainGoOn checks.
        Assert.Equal(1, PlayerPrefs.GetInt("tutor1"));
        // Entering play shows no interstitial; only going back with escape does.
        Assert.DoesNotContain("interstitial shown", log.ToString());

        Run("escape");

        Assert.Contains("[ads] interstitial shown", log.ToString());
    }

    [Fact]
    public void DoorsPayNothingOnTheFirstOpeningAndAFarePerCarriageAtTheNextStation()
    {
        // This sequence cycles the doors once at the start, leaves, and plays again. The door
        // presses that follow therefore start from the train's state after a first run.
        Run("play", "press TutorialController.closeTutor", "press MainController.CloseDoors", "escape", "play");
        Run("press MainController.CloseDoors", "wait 2.5");
        // Opening the doors away from a station pays nothing, so the money is still the starting
        // 1800.
        Assert.Equal(1800, Money);
        Assert.Equal("openDoorCabin1", Find("cabin1/cabin_doors").GetComponent<Image>().sprite.name);
        Run("press MainController.CloseDoors", "wait 2.5");

        // z 4400 is where the second station is expected to be. The short wait lets the game
        // notice the new position before the doors open there.
        MoveTo(4400);
        Run("wait 0.1", "press MainController.CloseDoors", "wait 2.5");

        // The fare is what was earned above 1800. For example, Money 2150 gives a fare of 350, and
        // the allowed range is 200 to 499.
        int fare = Money - 1800;
        Assert.InRange(fare, 200, 499);
        Assert.Equal(Money, Find("countmoney").GetComponent<SmoothCounter>().setTo);
        Assert.Equal(Money, Find("allmoney").GetComponent<SmoothCounter>().setTo);
        // The on-screen counters are targets for SmoothCounter. Their setTo must equal the stored
        // total and this fare even before they finish counting.
        Assert.Equal(fare, Find("countpasstravel").GetComponent<SmoothCounter>().setTo);
    }

    [Fact]
    public void CoalAndTheReleasedBrakeMoveTheTrainAndTheBrakeSlowsIt()
    {
        Drive();
        Run("wait 3");

        float speed = host.main.speedCamera;
        Assert.True(speed > 20);
        Assert.True(host.mainCam.transform.position.z > 0);
        // The one shovel of coal from Drive is expected to leave 11 in the saved fuelCount.
        Assert.Equal(11, PlayerPrefs.GetInt("fuelCount"));

        // Applying the brake at 60 for one second must bring the speed below the value measured
        // after the three seconds of driving.
        Run("brake 60", "wait 1");

        Assert.True(host.main.speedCamera < speed);
    }

    [Fact]
    public void AtTheEndOfTheRoadTheTrainTurnsAroundAndGoesBack()
    {
        Drive();
        // z 5160 is 40 short of the barrier at 5200. The turn-around panel appears there, and its
        // button appears about two seconds later.
        MoveTo(5160);
        Run("wait 0.1", "press TutorialController.closeTutor", "wait 0.5");
        Assert.True(Find("rotatetrain").activeSelf);
        Run("wait 2");
        Assert.True(Find("rotatetrainButton").activeSelf);

        // Rotating flips normalDirection and snaps the camera to the barrier at z 5200. The train
        // then moves back towards lower z.
        Run("press MainController.RotateTrain");
        Assert.False(MainController.normalDirection);
        Assert.Equal(5200, host.mainCam.transform.position.z, 1);
        Run("wait 5.5");

        Assert.False(Find("rotatetrain2").activeSelf);
        Assert.True(host.mainCam.transform.position.z < 5200);
    }

    [Fact]
    public void ASwipeDownSoundsTheHornOnceInTwoSecondsAndASwipeUpReleasesIt()
    {
        Run("play", "press TutorialController.closeTutor");
        // Mission 17 counts horn soundings in the mission17beep key.
        ApplyMission(17);
        Run("press ShowScreenController.CloseMissionMenu");

        Run("swipe down");
        Assert.True(host.main.beepS.isPlaying);
        Assert.Equal("beepDownCabin1", Find("cabin1/cabin_beep").GetComponent<Image>().sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("mission17beep"));
        // A second swipe down without a release in between does not count again.
        Run("swipe down");
        Assert.Equal(1, PlayerPrefs.GetInt("mission17beep"));

        Run("swipe up");
        Assert.Equal("beepUpCabin1", Find("cabin1/cabin_beep").GetComponent<Image>().sprite.name);
        // After a release and two seconds, the next swipe down counts, which raises the count to
        // 2.
        Run("wait 2", "swipe down");
        Assert.Equal(2, PlayerPrefs.GetInt("mission17beep"));
    }

    [Fact]
    public void AMissionIsPickedFromTheMenuAndCompletes()
    {
        Run("press MainController.MissionMenu", "press MissionController.clickMission 3");
        Assert.Equal("Earn $10000 from passenger fares.", Text("mission_text"));
        Run("press ShowScreenController.ApplyMission");
        Assert.Equal("mission3", MainController.currentMission);
        Assert.Equal("mission3", PlayerPrefs.GetString("currentmission"));
        Assert.Equal("0/10000", Text("textmission"));

        // Choosing mission 5 while mission 3 is active opens missionpopup2. The switch only
        // happens after the popup's applyMission.
        Run("press MissionController.clickMission 5", "press ShowScreenController.ApplyMission");
        Assert.True(Find("missionpopup2").activeSelf);
        Run("press MissionController.applyMission");
        Assert.Equal("mission5", MainController.currentMission);

        // Reporting a progress value of 1 for mission5 is enough to complete it. Completion stores
        // mission5 = 1, resets the saved current mission to mission0 and raises the label to 1 of
        // 24.
        host.mainCam.GetComponent<MissionController>().startMission("mission5", 1);

        Assert.Equal("Mission\ncompleted!", Text("missionnum"));
        Assert.Equal(1, PlayerPrefs.GetInt("mission5"));
        Assert.Equal("mission0", PlayerPrefs.GetString("currentmission"));
        Assert.True(Find("mission5_done").activeSelf);
        Assert.Equal("Mission 1/24", Text("missionname"));
    }

    [Fact]
    public void TheSoundMenuSwitchesMusicAndSoundsAndSavesThem()
    {
        Run("press ShowScreenController.ShowSoundMenu", "press MainController.EnableMusic", "press MainController.EnableSound");

        Assert.Equal("Music: off", Text("enableMusic"));
        Assert.Equal("Sound: off", Text("enableSound"));
        // Music is the first AudioSource on the main camera. Sound is checked through the horn
        // source beepS.
        Assert.True(host.mainCam.GetComponents<AudioSource>()[0].mute);
        Assert.True(host.main.beepS.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("disablemusic"));

        // The language is read when a label is rebuilt, so the next toggle writes the Russian
        // label.
        Application.systemLanguage = SystemLanguage.Russian;
        Run("press MainController.EnableSound");

        Assert.Equal("Звуки: вкл", Text("enableSound"));
        Assert.False(host.main.beepS.mute);
    }

    [Fact]
    public void FreeGoldPaysAfterTheDialogAndWaitsOutItsCooldown()
    {
        Run("press MainController.FreeGold", "alert yes");

        // Free gold pays a random amount between 1000 and 1999 on top of 1800, and the label
        // repeats that exact amount.
        int gold = Money - 1800;
        Assert.InRange(gold, 1000, 1999);
        Assert.Equal("You got\n" + gold + "$!", Text("goldMenu/freegold"));
        Assert.Equal("00:59", Text("freegold_time"));
        // Pressing again during the 00:59 cooldown opens no second dialog. The log therefore holds
        // a single "[dialog]" line.
        Run("press MainController.FreeGold");
        Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("[dialog]"));

        Run("wait 61");
        Assert.False(Find("freegold_time").activeSelf);
        Run("press MainController.FreeGold", "alert yes");
        // Once the first minute has passed, the next claim starts a longer cooldown of 04:59.
        Assert.Equal("04:59", Text("freegold_time"));
    }

    [Fact]
    public void TheStoreStartsWithAdsOnAndPaysOnlyWhenATestCompletesThePurchase()
    {
        GameObject buyAds = Find("basketMenu/buy_ads");
        Assert.True(buyAds.activeSelf);
        Assert.True(host.mainCam.GetComponent<AdmobController>().isEnabled);

        // Pressing the buy buttons without a completed purchase pays nothing and leaves the
        // remove-ads button visible.
        Run("press ShowScreenController.ShowBasketMenu", "press MainController.BuyGold 5000", "press MainController.BuyAd");
        Assert.Equal(1800, Money);
        Assert.Contains("Purchase of gold5000 failed", log.ToString());
        Assert.True(buyAds.activeSelf);

        Purchaser purchaser = host.mainCam.GetComponent<Purchaser>();
        // Completing the gold5000 product adds 5000: 1800 + 5000 = 6800. It also updates both
        // counters.
        purchaser.ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs(new UnityEngine.Purchasing.Product("gold5000", UnityEngine.Purchasing.ProductType.Consumable)));
        Assert.Equal(6800, Money);
        Assert.Equal(6800, Find("countmoney").GetComponent<SmoothCounter>().setTo);
        Assert.Equal(6800, Find("allmoney").GetComponent<SmoothCounter>().setTo);

        // The non-consumable remove-ads product hides its button and turns the ad controller off.
        purchaser.ProcessPurchase(new UnityEngine.Purchasing.PurchaseEventArgs(new UnityEngine.Purchasing.Product(Purchaser.removeAdsProduct, UnityEngine.Purchasing.ProductType.NonConsumable)));
        Assert.False(buyAds.activeSelf);
        Assert.False(host.mainCam.GetComponent<AdmobController>().isEnabled);
    }

    [Fact]
    public void BackReturnsToTheMainMenuAndEscapeThereQuits()
    {
        Drive();
        ApplyMission(2);
        Run("wait 2", "escape");

        Assert.True(host.mainMenu.activeSelf);
        Assert.False(Find("cabin1").activeSelf);
        // Going back resets the running mission to mission0 and the speed to 0, and the game does
        // not quit yet.
        Assert.Equal("mission0", MainController.currentMission);
        Assert.Equal(0, host.main.speedCamera);
        Assert.False(host.quit);

        // On the main menu, More and Ads each open a store link, and a further escape quits.
        Run("press MainController.More", "press MainController.Ads", "escape");

        Assert.Contains("OpenURL market://search?q=pub:SampleStudio", log.ToString());
        Assert.Contains("OpenURL market://details?id=com.example.tankcabin2", log.ToString());
        Assert.True(host.quit);
    }

    [Fact]
    public void AHintShowsOnceByItsTargetAndClosingItLetsTheTrainGoOn()
    {
        Run("play");
        Assert.True(host.tutorial.activeSelf);
        // The hint is placed 130 units above the cab doors on the y axis.
        Assert.Equal(Find("cabin1/cabin_doors").transform.position.y + 130, host.tutorial.transform.position.y, 1);

        // Once tutor1 is stored, closing the hint and playing again leaves it hidden.
        Run("press TutorialController.closeTutor", "escape", "play");

        Assert.False(host.tutorial.activeSelf);
    }
}
