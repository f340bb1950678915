/*
 * Tests single components outside a play session: the number counter, the XML grid save, sprite
 * pivot detection, touch simulation from the mouse, the ad SDK bridge, and the native toast and
 * dialog bridge. Each test still gets the started game from GameTest. Components are either taken
 * from host.mainCam or built on new GameObjects, which are then advanced with host.Frame or
 * EngineLoop.Run.
 */
using System;
using System.IO;
using System.Linq;
using Dordevel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void SmoothCounterCountsTheShownNumberToItsTarget()
    {
        GameObject label = new GameObject("label");
        label.AddComponent<Text>();
        SmoothCounter counter = label.AddComponent<SmoothCounter>();
        counter.UIText = label;
        counter.setTo = 500;
        // Two frames move the shown number from 0 to 10, so it climbs towards 500 in steps rather
        // than jumping.
        host.Frame();
        host.Frame();
        Assert.Equal("10", label.GetComponent<Text>().text);

        // Two seconds of frames are enough to reach 500 exactly. The same time brings it back down
        // to 0.
        EngineLoop.Run(2, Host.FrameTime);
        Assert.Equal("500", label.GetComponent<Text>().text);

        counter.setTo = 0;
        EngineLoop.Run(2, Host.FrameTime);
        Assert.Equal("0", label.GetComponent<Text>().text);
    }

    [Fact]
    public void SaveGridWritesGridListXmlAndReadsItBack()
    {
        string directory = Directory.GetCurrentDirectory();
        // SaveGrid reads and writes GridList.xml in the current directory. The test works in the
        // temp folder and restores the directory in finally, so a failed assertion does not leave
        // later tests in the wrong place.
        Directory.SetCurrentDirectory(Path.GetTempPath());
        try
        {
            // Removing any earlier file makes the first load see only this save.
            File.Delete("GridList.xml");
            SaveGrid.SaveObject("gridCell3", "objectObject4", "bush");

            SavedGridObjects saved = SaveGrid.LoadObject();
            Assert.Equal("gridCell3", saved.SavedObject[0].name);
            Assert.Equal("objectObject4", saved.SavedObject[0].SavedObjectProp[0].name);
            Assert.Equal("bush", saved.SavedObject[0].SavedObjectProp[0].sprite);
            Assert.Contains("<Layout name=\"gridCell3\">", File.ReadAllText("GridList.xml"));

            // A second object saved under the same cell is appended after the first. A new cell
            // becomes a second Layout entry.
            SaveGrid.SaveObject("gridCell3", "objectObject5", "tree");
            SaveGrid.SaveObject("gridCell4", "objectObject4", "cow");
            saved = SaveGrid.LoadObject();
            Assert.Equal(new[] { "objectObject4", "objectObject5" }, saved.SavedObject[0].SavedObjectProp.Select(o => o.name));
            Assert.Equal("gridCell4", saved.SavedObject[1].name);
            Assert.Equal("cow", saved.SavedObject[1].SavedObjectProp[0].sprite);
            File.Delete("GridList.xml");
        }
        finally
        {
            Directory.SetCurrentDirectory(directory);
        }
    }

    /// <summary>
    /// The sprite bounds centre decides the result: (0.5, -0.5) gives TopLeft, (0, 0.5) gives
    /// BottomCenter and (0, 0) gives Center.
    /// </summary>
    [Theory]
    [InlineData(0.5f, -0.5f, SpriteAlignment.TopLeft)]
    [InlineData(0, 0.5f, SpriteAlignment.BottomCenter)]
    [InlineData(0, 0, SpriteAlignment.Center)]
    public void SpritePivotAlignmentReadsTheAddedCollidersOffset(float x, float y, SpriteAlignment alignment)
    {
        GameObject sprite = new GameObject("sprite");
        sprite.AddComponent<SpriteRenderer>().sprite = new Sprite("s", new Bounds(new Vector3(x, y, 0), new Vector3(1, 1, 0)));

        Assert.Equal(alignment, SpritePivotAlignment.GetSpriteAlignment(sprite));
    }

    [Fact]
    public void SimulateTouchLogsTheMousePhases()
    {
        new GameObject("touch").AddComponent<SimulateTouch>();
        // One frame with the button up, one with it pressed and one after release, all at the same
        // point, are expected to log down, move and up in that order.
        host.Frame();
        Input.SetMouse(true, new Vector3(10, 10, 0));
        host.Frame();
        Input.SetMouse(false, new Vector3(10, 10, 0));
        host.Frame();

        Assert.Contains("Touch down\nTouch move\nTouch up\n", log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void DordevelAdsCallsTheSdkAndHandlesItsMessages()
    {
        DordevelAds ads = host.mainCam.GetComponent<DordevelAds>();
        int closed = 0;
        Action onClosed = () => closed++;
        // AdClosed is static. The handler is removed in finally so it cannot count closes raised
        // by later tests.
        DordevelAds.AdClosed += onClosed;
        try
        {
            ads.ShowAd();
            ads.LoadButton();
            Assert.False(ads.isAdReady);
            // ad_closed raises AdClosed once, which makes closed 1. ad_opened has no handler, and
            // that is reported only after Logging is switched on.
            ads.MessageHandler("ad_closed");
            ads.MessageHandler("ad_opened");
            Assert.DoesNotContain("Unhandled message", log.ToString());
            DordevelSettings.Logging = true;
            ads.MessageHandler("ad_opened");
            ads.PushReceiver("hello");
        }
        finally
        {
            DordevelAds.AdClosed -= onClosed;
        }

        Assert.Equal(1, closed);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.ShowAd()", log.ToString());
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.LoadButton()", log.ToString());
        Assert.Contains("Error: Unhandled message : ad_opened", log.ToString());
        Assert.Contains("PushReceived : hello", log.ToString());
    }

    [Fact]
    public void AndroidExtrasShowsToastsAndDialogsWhoseButtonsReachMainController()
    {
        AndroidExtras extras = host.mainCam.GetComponent<AndroidExtras>();
        extras.showToast("hello");
        extras.showAlertDialog("Take gold?", "Yes", "No");
        // Answering no keeps the money at 1800 and logs the negative button.
        Run("alert no");
        Assert.Equal(1800, Money);
        Assert.Contains("negative clicked", log.ToString());

        // A dialog with one button still pays free gold when answered yes, from 1000 to 1999 above
        // 1800.
        extras.showAlertDialog("Take gold?", "Yes");
        Run("alert yes");

        Assert.Contains("[toast] hello", log.ToString());
        Assert.InRange(Money - 1800, 1000, 1999);
    }
}
