/*
 * Drives the game's constructor screen through text commands given to Run, with every test
 * entering it the same way through EnterConstructor. Each test checks the result in scene objects,
 * ConstructorController's static lists, PlayerPrefs and the money total. The tests cover map
 * scrolling, the add menus a tapped slot opens, buying and placing rail and scenery, dragging and
 * fixing placed objects, the train shop and video-locked items.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConstructorTests : GameTest
{
    void EnterConstructor()
    {
        // Starts the game and closes its tutorial before opening the constructor, so each test
        // begins on the construction map.
        Run("play", "press TutorialController.closeTutor", "constructor");
    }

    [Fact]
    public void EnteringShowsTheMapAndDraggingAFixedObjectScrollsIt()
    {
        EnterConstructor();
        Assert.True(host.railwayScreen.activeSelf);
        Assert.False(host.gameMenu.activeSelf);
        Assert.False(Find("Main Camera/fire").activeSelf);
        ScrollRect map = Find("scrollMap").GetComponent<ScrollRect>();
        Assert.Equal(1, map.horizontalNormalizedPosition);

        Run("drag railwayObj_gridCell3 308 0");

        // A 308-pixel drag moves the position by 308 / 30800 = 0.01, to 0.99. Dragging a fixed
        // object therefore scrolls the map instead of moving it.
        Assert.Equal(1 - 308 / 30800f, map.horizontalNormalizedPosition, 4);

        MoveTo(2600);
        Constructor.checkTrainScroll();
        // After MoveTo(2600), checkTrainScroll sets 1 - 6.5 × 2 × 154 / 30800 + 0.03 = 1 - 0.065 +
        // 0.03 = 0.965, checked to four decimals.
        Assert.Equal(1 - 6.5f * 2 * 154 / 30800 + 0.03f, map.horizontalNormalizedPosition, 4);
    }

    [Fact]
    public void TappingASlotOffersWhatItsTagAndTheRulesAllow()
    {
        EnterConstructor();
        Run("tap gridCell13/railwayObject");
        Assert.True(Find("addCategory3").activeSelf);
        Run("tap gridCell14/railwayObject");
        Assert.False(Find("addCategory3").activeSelf);

        Run("tap gridCell20/objectObject3");
        Assert.True(Find("addCategory1").activeSelf);
        Assert.True(Find("addCategory4").activeSelf);
        Assert.True(Find("addStation3").activeSelf);
        Run("tap trainObject");
        Assert.True(Find("addCategory5").activeSelf);
        Assert.False(Find("addCategory1").activeSelf);
    }

    [Fact]
    public void LayingRailPaysOneHundredSavesThePieceAndMovesTheEndStop()
    {
        EnterConstructor();
        ApplyMission(16);
        Run("press ShowScreenController.CloseMissionMenu", "constructor");

        Run("tap gridCell13/railwayObject", "press ConstructorController.addCategory categoryRailway", "press ConstructorController.addObject railwayObj");

        // Money falls from 1800 to 1700, a price of 100 for the rail.
        Assert.Equal(1700, Money);
        // Thirteen rails were on screen before, so the new one sits at index 13 and the saved
        // count is 14.
        Assert.Equal(14, ConstructorController.onScreenRailway.Count);
        Assert.Equal(14, PlayerPrefs.GetInt("constructorRailwayCount"));
        GameObject rail = ConstructorController.onScreenRailway[13];
        Assert.Equal("railwayObj_gridCell13", rail.name);
        Assert.Equal(rail.transform.localPosition, Find("endStop").transform.localPosition);
        Assert.Equal(1, PlayerPrefs.GetInt("mission16rail"));
        Assert.False(host.addLayout.activeSelf);
    }

    [Fact]
    public void SceneryIsPlacedDraggedToTheNextSlotAndFixed()
    {
        EnterConstructor();
        ApplyMission(7);
        Run("press ShowScreenController.CloseMissionMenu", "constructor");

        Run("tap gridCell5/objectObject7", "press ConstructorController.addObject objectObjOne3");
        Assert.Equal(1700, Money);
        GameObject cactus = Find("bottombottom_right_objectObjOne_gridCell5");
        Assert.Equal(GridOverlay.greenColor.HexToColor(), cactus.GetComponent<Image>().color);
        Assert.True(Find("fixObject").activeSelf);

        // A drag of one 154-pixel cell to the left renames the object from the right to the left
        // slot of the same cell. Fixing then tags it and records it.
        Run("drag bottombottom_right_objectObjOne_gridCell5 -154 0", "press ConstructorController.fixGameObject");

        Assert.Equal("bottombottom_left_objectObjOne_gridCell5", cactus.name);
        Assert.Equal("fixedObject", cactus.tag);
        Assert.Equal(14, PlayerPrefs.GetInt("constructorObjectCount"));
        Assert.Contains("gridCell5_objectObject8", ConstructorController.occupedGridList);
        Assert.Contains("bottombottom_left_objectObjOne_gridCell5", PlayerPrefs.GetString("constructorObject13"));
        Assert.Equal(1, PlayerPrefs.GetInt("mission7plants"));
    }

    [Fact]
    public void APressLeavesThePlacedObjectsNameAndADragNamesWhereItIsLeft()
    {
        EnterConstructor();
        Run("tap gridCell5/objectObject7", "press ConstructorController.addObject objectObjOne3");
        GameObject cactus = Find("bottombottom_right_objectObjOne_gridCell5");

        Run("tap bottombottom_right_objectObjOne_gridCell5");
        Assert.Equal("bottombottom_right_objectObjOne_gridCell5", ConstructorController.currentPositionName);

        // A drag of only 85 pixels, more than half of 154, also lands in the left slot. The
        // current position name follows the new name.
        Run("drag bottombottom_right_objectObjOne_gridCell5 -85 0");
        Assert.Equal("bottombottom_left_objectObjOne_gridCell5", cactus.name);
        Assert.Equal(cactus.name, ConstructorController.currentPositionName);
    }

    [Fact]
    public void AnObjectDraggedOntoAnotherTurnsRedAndGoesBack()
    {
        EnterConstructor();
        Run("tap gridCell5/objectObject7", "press ConstructorController.addObject objectObjOne3");
        GameObject cactus = Find("bottombottom_right_objectObjOne_gridCell5");
        Vector3 start = cactus.transform.position;

        Run("drag bottombottom_right_objectObjOne_gridCell5 154 0");

        // Moved 154 pixels to the right onto an occupied slot, the object returns to its start
        // position and keeps its name.
        Assert.Equal(start, cactus.transform.position);
        Assert.Equal("bottombottom_right_objectObjOne_gridCell5", cactus.name);
        Run("wait 0.1", "press ConstructorController.fixGameObject");
        Assert.Equal("fixedObject", cactus.tag);
    }

    [Fact]
    public void TheTrainShopSellsAWagonACarriageAndUpgradesTheTappedCarriage()
    {
        // Raises the starting money high enough for every purchase; Money starts from 100000 here.
        PlayerPrefs.SetInt("allmoney", 100000);
        EnterConstructor();

        Run("tap wagonObject", "press ConstructorController.addObjectTrain wagonObj2");
        Assert.Equal(48, PlayerPrefs.GetInt("fuelCount"));
        Run("tap carriageObject1", "press ConstructorController.addObjectTrain carriageAdd0");
        Assert.True(Find("carriageObject2").activeSelf);
        Run("tap carriageObject2", "press ConstructorController.addObjectTrain carriageObj1");
        Run("tap trainObject", "press ConstructorController.addObjectTrain trainObj1");

        // The saved train names the chosen model of each part. Carriages 3 to 6 were never bought
        // and stay empty.
        Assert.Equal("{\"train\":\"1\",\"wagon\":\"2\",\"carriage1\":\"0\",\"carriage2\":\"1\",\"carriage3\":\"\",\"carriage4\":\"\",\"carriage5\":\"\",\"carriage6\":\"\"}", PlayerPrefs.GetString("constructorTrain"));
        Assert.Equal("carriage1", Find("carriageObject2").GetComponent<Image>().sprite.name);
        Assert.Equal("carriage0", Find("carriageObject1").GetComponent<Image>().sprite.name);
        // 100000 - 10000 - 3000 - 10000 - 10000 = 67000 after the four purchases.
        Assert.Equal(100000 - 10000 - 3000 - 10000 - 10000, Money);
        Assert.False(Find("addTrain2").activeSelf);
        Assert.False(Find("addCarriage2_up").activeSelf);
    }

    [Fact]
    public void ALockedItemAsksForAVideoThatUnlocksIt()
    {
        EnterConstructor();
        Run("tap gridCell6/objectObject8", "press ConstructorController.addObject objectObjOne2");
        Assert.Contains("[dialog] To open the object is necessary to watch the video.", log.ToString());
        // Nothing is placed or paid for while the item is locked: 13 objects and 1800 money
        // remain.
        Assert.Equal(13, ConstructorController.onScreenObjects.Count);
        Assert.Equal(1800, Money);

        Run("alert yes");

        Assert.Equal(1, PlayerPrefs.GetInt("openbush3"));
        Assert.False(Find("addObject1Layout/ic_3_lock").activeSelf);
        // Agreeing to the video sets openbush3 to 1 and hides the lock icon without charging.
        Assert.Equal(1800, Money);

        Run("press ConstructorController.setElementNull");
        Constructor.WatchVideo();
        // With no element selected, WatchVideo pays a reward of between 1000 and 1999.
        Assert.InRange(Money - 1800, 1000, 1999);
    }
}
