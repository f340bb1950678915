using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameScreenTests : GameTest
{
    [Fact]
    public void FirstLaunchBuysTheStarterLayoutAndASecondStartLoadsIt()
    {
        Assert.Equal(13, ConstructorController.onScreenRailway.Count);
        Assert.Equal(2, ConstructorController.onScreenStation.Count);
        Assert.Equal(13, ConstructorController.onScreenObjects.Count);
        Assert.Equal(1800, Money);
        Assert.Equal("mission0", MainController.currentMission);
        Assert.Equal("mission1", PlayerPrefs.GetString("currentmission"));
        Assert.Equal("Mission 0/24", Text("gameMenu/missionname"));
        Assert.Equal("Music: on", Text("soundMenu/enableMusic"));
        Vector3 lastRail = ConstructorController.onScreenRailway[12].transform.localPosition;

        PlayerPrefs.Save();
        Start();

        Assert.Equal(13, ConstructorController.onScreenRailway.Count);
        Assert.Equal(2, ConstructorController.onScreenStation.Count);
        Assert.Equal(1800, Money);
        Assert.Equal("mission1", MainController.currentMission);
        Assert.Equal(lastRail, Find("endStop").transform.localPosition);
        Assert.Equal(0, PlayerPrefs.GetInt("openbush3"));
    }
}
