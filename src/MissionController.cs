/*
 * Tracks progress toward 24 numbered missions stored in PlayerPrefs, and mirrors that progress
 * into the game menu and the mission grid. Gameplay code reports progress through startMission. It
 * adds to a per-mission counter, redraws the progress label through checkMission and, once a
 * target is reached, calls setMissionComplete. That method saves the mission's done flag, shows
 * the completion panel, redraws the grid with checkMission("allmission") and resets the active
 * mission to "mission0". The static MainController.currentMission, saved under "currentmission",
 * is shared with the menu code that picks a mission through clickMission and applyMission.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Its own GetComponent calls expect LanguageController and MainController on the same GameObject.
/// </summary>
public class MissionController : MonoBehaviour {

    public GameObject gameMenu;
    public GameObject missionComplete;
    public GameObject missionMenu;
    /// <summary>
    /// Replaced, not appended to, in Start with the list returned by LanguageController.
    /// </summary>
    public List<string> missionNameArray = new List<string>();
    /// <summary>
    /// Mission descriptions, indexed by mission number minus one in clickMission.
    /// </summary>
    public List<string> missionArray = new List<string>();
    /// <summary>
    /// Only its last entry is read, as the prefix of the done counter label and of the completion
    /// message.
    /// </summary>
    public List<string> missionNumArray = new List<string>();
    /// <summary>
    /// The 1-based number of the mission last opened in the popup. applyMission and
    /// ShowScreenController build the "missionN" key from it.
    /// </summary>
    public int clickedMission;

	void Start () {
        missionNameArray = GetComponent<LanguageController>().createMissionName();
        missionArray = GetComponent<LanguageController>().createMissions();
        missionNumArray = GetComponent<LanguageController>().createMissionNum();
        // A vertical normalized position of 1 scrolls the mission list to its top.
        SFun.getChildGameObject(missionMenu, "scroll").GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        // Grid cells are square, one sixth of the screen width. The division is done on ints, so a
        // 1085-pixel-wide screen gives 180 by 180 cells.
        SFun.getChildGameObject(missionMenu, "missions").GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width/6, Screen.width / 6);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Adds count to the mission's stored counter and compares the total with that mission's
    /// target. PlayerPrefs.GetInt returns 0 for a key that was never set, so the first call starts
    /// from zero. For example, mission1pass at 150 plus a count of 60 stores 210, the label reads
    /// "210/200" and mission 1 completes. A count of 0 re-reads the stored value without changing
    /// it, which checkMission relies on to force completion. A name that matches no branch does
    /// nothing.
    /// </summary>
    public void startMission(string mission, int count = 0)
    {
        if (mission.Equals("mission1")) 
        {
            int newCount = PlayerPrefs.GetInt("mission1pass") +  count;
            PlayerPrefs.SetInt("mission1pass", newCount);
            checkMission("mission1", PlayerPrefs.GetInt("mission1pass"));
            // Each target in this method must match the divisor shown for the same mission in
            // checkMission's label.
            if (PlayerPrefs.GetInt("mission1pass") >= 200)
            {
                setMissionComplete(1);
            }
        } else 
        if (mission.Equals("mission2"))
        {
            int newCount = PlayerPrefs.GetInt("mission2pass") + count;
            PlayerPrefs.SetInt("mission2pass", newCount);
            checkMission("mission2", PlayerPrefs.GetInt("mission2pass"));
            if (PlayerPrefs.GetInt("mission2pass") >= 2000)
            {
                setMissionComplete(2);
            }
        }
        else
        if (mission.Equals("mission3"))
        {
            int newCount = PlayerPrefs.GetInt("mission3pass") + count;
            PlayerPrefs.SetInt("mission3pass", newCount);
            checkMission("mission3", PlayerPrefs.GetInt("mission3pass"));
            if (PlayerPrefs.GetInt("mission3pass") >= 10000)
            {
                setMissionComplete(3);
            }
        }
        else
        if (mission.Equals("mission4"))
        {
            int newCount = PlayerPrefs.GetInt("mission4station") + count;
            PlayerPrefs.SetInt("mission4station", newCount);
            checkMission("mission4", PlayerPrefs.GetInt("mission4station"));
            if (PlayerPrefs.GetInt("mission4station") >= 1)
            {
                setMissionComplete(4);
            }
        }
        else
        if (mission.Equals("mission5"))
        {
            int newCount = PlayerPrefs.GetInt("mission5station") + count;
            PlayerPrefs.SetInt("mission5station", newCount);
            checkMission("mission5", PlayerPrefs.GetInt("mission5station"));
            if (PlayerPrefs.GetInt("mission5station") >= 1)
            {
                setMissionComplete(5);
            }
        }
        else
        if (mission.Equals("mission6"))
        {
            int newCount = PlayerPrefs.GetInt("mission6tree") + count;
            PlayerPrefs.SetInt("mission6tree", newCount);
            checkMission("mission6", PlayerPrefs.GetInt("mission6tree"));
            if (PlayerPrefs.GetInt("mission6tree") >= 1)
            {
                setMissionComplete(6);
            }
        }
        else
        if (mission.Equals("mission7"))
        {
            int newCount = PlayerPrefs.GetInt("mission7plants") + count;
            PlayerPrefs.SetInt("mission7plants", newCount);
            checkMission("mission7", PlayerPrefs.GetInt("mission7plants"));
            if (PlayerPrefs.GetInt("mission7plants") >= 10)
            {
                setMissionComplete(7);
            }
        }
        else
        if (mission.Equals("mission8"))
        {
            int newCount = PlayerPrefs.GetInt("mission8cow") + count;
            PlayerPrefs.SetInt("mission8cow", newCount);
            checkMission("mission8", PlayerPrefs.GetInt("mission8cow"));
            if (PlayerPrefs.GetInt("mission8cow") >= 1)
            {
                setMissionComplete(8);
            }
        }
        else
        if (mission.Equals("mission9"))
        {
            int newCount = PlayerPrefs.GetInt("mission9mils") + count;
            PlayerPrefs.SetInt("mission9mils", newCount);
            checkMission("mission9", PlayerPrefs.GetInt("mission9mils"));
            if (PlayerPrefs.GetInt("mission9mils") >= 10)
            {
                setMissionComplete(9);
            }
        }
        else
        if (mission.Equals("mission10"))
        {
            // Mission 10 keeps no stored counter. The value passed in is shown and compared as is,
            // and only a value above 100 completes it, so 100 does not and 101 does.
            checkMission("mission10", count);
            if (count > 100)
            {
                setMissionComplete(10);
            }
        }
        else
        if (mission.Equals("mission11"))
        {
            int newCount = PlayerPrefs.GetInt("mission11wagon") + count;
            PlayerPrefs.SetInt("mission11wagon", newCount);
            checkMission("mission11", PlayerPrefs.GetInt("mission11wagon"));
            if (PlayerPrefs.GetInt("mission11wagon") >= 1)
            {
                setMissionComplete(11);
            }
        }
        else
        if (mission.Equals("mission12"))
        {
            int newCount = PlayerPrefs.GetInt("mission12wagons") + count;
            PlayerPrefs.SetInt("mission12wagons", newCount);
            checkMission("mission12", PlayerPrefs.GetInt("mission12wagons"));
            if (PlayerPrefs.GetInt("mission12wagons") >= 6)
            {
                setMissionComplete(12);
            }
        }
        else
        if (mission.Equals("mission13"))
        {
            int newCount = PlayerPrefs.GetInt("mission13money") + count;
            PlayerPrefs.SetInt("mission13money", newCount);
            checkMission("mission13", PlayerPrefs.GetInt("mission13money"));
            if (PlayerPrefs.GetInt("mission13money") >= 10000)
            {
                setMissionComplete(13);
            }
        }
        else
        if (mission.Equals("mission14"))
        {
            int newCount = PlayerPrefs.GetInt("mission14money") + count;
            PlayerPrefs.SetInt("mission14money", newCount);
            checkMission("mission14", PlayerPrefs.GetInt("mission14money"));
            if (PlayerPrefs.GetInt("mission14money") >= 50000)
            {
                setMissionComplete(14);
            }
        }
        else
        if (mission.Equals("mission15"))
        {
            int newCount = PlayerPrefs.GetInt("mission15money") + count;
            PlayerPrefs.SetInt("mission15money", newCount);
            checkMission("mission15", PlayerPrefs.GetInt("mission15money"));
            if (PlayerPrefs.GetInt("mission15money") >= 1000000)
            {
                setMissionComplete(15);
            }
        }
        else
        if (mission.Equals("mission16"))
        {
            int newCount = PlayerPrefs.GetInt("mission16rail") + count;
            PlayerPrefs.SetInt("mission16rail", newCount);
            checkMission("mission16", PlayerPrefs.GetInt("mission16rail"));
            if (PlayerPrefs.GetInt("mission16rail") >= 100)
            {
                setMissionComplete(16);
            }
        }
        else
        if (mission.Equals("mission17"))
        {
            int newCount = PlayerPrefs.GetInt("mission17beep") + count;
            PlayerPrefs.SetInt("mission17beep", newCount);
            checkMission("mission17", PlayerPrefs.GetInt("mission17beep"));
            if (PlayerPrefs.GetInt("mission17beep") >= 20)
            {
                setMissionComplete(17);
            }
        }
        else
        if (mission.Equals("mission18"))
        {
            int newCount = PlayerPrefs.GetInt("mission18train") + count;
            PlayerPrefs.SetInt("mission18train", newCount);
            checkMission("mission18", PlayerPrefs.GetInt("mission18train"));
            if (PlayerPrefs.GetInt("mission18train") >= 1)
            {
                setMissionComplete(18);
            }
        }
        else
        if (mission.Equals("mission19"))
        {
            int newCount = PlayerPrefs.GetInt("mission19coal") + count;
            PlayerPrefs.SetInt("mission19coal", newCount);
            checkMission("mission19", PlayerPrefs.GetInt("mission19coal"));
            if (PlayerPrefs.GetInt("mission19coal") >= 30)
            {
                setMissionComplete(19);
            }
        }
        else
        if (mission.Equals("mission20"))
        {
            int newCount = PlayerPrefs.GetInt("mission20station") + count;
            PlayerPrefs.SetInt("mission20station", newCount);
            checkMission("mission20", PlayerPrefs.GetInt("mission20station"));
            if (PlayerPrefs.GetInt("mission20station") >= 20)
            {
                setMissionComplete(20);
            }
        }
        else
        if (mission.Equals("mission21"))
        {
            int newCount = PlayerPrefs.GetInt("mission21station") + count;
            PlayerPrefs.SetInt("mission21station", newCount);
            checkMission("mission21", PlayerPrefs.GetInt("mission21station"));
            if (PlayerPrefs.GetInt("mission21station") >= 10)
            {
                setMissionComplete(21);
            }
        }
        else
        if (mission.Equals("mission22"))
        {
            int newCount = PlayerPrefs.GetInt("mission22rotate") + count;
            PlayerPrefs.SetInt("mission22rotate", newCount);
            checkMission("mission22", PlayerPrefs.GetInt("mission22rotate"));
            if (PlayerPrefs.GetInt("mission22rotate") >= 50)
            {
                setMissionComplete(22);
            }
        }
        else
        if (mission.Equals("mission23"))
        {
            int newCount = PlayerPrefs.GetInt("mission23station") + count;
            PlayerPrefs.SetInt("mission23station", newCount);
            checkMission("mission23", PlayerPrefs.GetInt("mission23station"));
            if (PlayerPrefs.GetInt("mission23station") >= 5)
            {
                setMissionComplete(23);
            }
        }
        else
        if (mission.Equals("mission24"))
        {
            int newCount = PlayerPrefs.GetInt("mission24coal") + count;
            PlayerPrefs.SetInt("mission24coal", newCount);
            checkMission("mission24", PlayerPrefs.GetInt("mission24coal"));
            if (PlayerPrefs.GetInt("mission24coal") >= 500)
            {
                setMissionComplete(24);
            }
        }
    }

    /// <summary>
    /// For a single mission, writes "count/target" into the game menu's textmission label. With
    /// "allmission", it redraws the whole mission grid and the done counter instead. The labels for
    /// missions 10 and 16 add a unit chosen by Application.systemLanguage. A name with no case
    /// leaves missionText empty, so the label is cleared.
    /// </summary>
    public void checkMission(string missionname, int count = 0)
    {
        string missionText = string.Empty;
        switch (missionname)
        {
            case "mission1":
                missionText = count + "/200";
                break;
            case "mission2":
                missionText = count + "/2000";
                break;
            case "mission3":
                missionText = count + "/10000";
                break;
            case "mission4":
                missionText = count + "/1";
                break;
            case "mission5":
                missionText = count + "/1";
                break;
            case "mission6":
                missionText = count + "/1";
                break;
            case "mission7":
                missionText = count + "/10";
                break;
            case "mission8":
                missionText = count + "/1";
                break;
            case "mission9":
                missionText = count + "/10";
                break;
            case "mission10":
                // The system language is compared by its enum name, so only Russian gets the
                // Cyrillic units.
                if (Application.systemLanguage.ToString().Equals("Russian"))
                {
                    missionText = count + "/ 100км/ч";
                }
                else
                {
                    missionText = count + "/ 100km/h";
                }
                break;
            case "mission11":
                missionText = count + "/1";
                break;
            case "mission12":
                missionText = count + "/6";
                break;
            case "mission13":
                missionText = count + "/10000";
                break;
            case "mission14":
                missionText = count + "/50000";
                break;
            case "mission15":
                missionText = count + "/1000000";
                break;
            case "mission16":
                if (Application.systemLanguage.ToString().Equals("Russian"))
                {
                    missionText = count + "/100км";
                }
                else
                {
                    missionText = count + "/100km";
                }
                break;
            case "mission17":
                missionText = count + "/20";
                break;
            case "mission18":
                missionText = count + "/1";
                break;
            case "mission19":
                missionText = count + "/30";
                break;
            case "mission20":
                missionText = count + "/20";
                break;
            case "mission21":
                missionText = count + "/10";
                break;
            case "mission22":
                missionText = count + "/50";
                break;
            case "mission23":
                missionText = count + "/5";
                break;
            case "mission24":
                missionText = count + "/500";
                break;
            // Redraws every mission cell and also finishes missions whose goal is already met by
            // saved state. It can therefore reach startMission and, through setMissionComplete,
            // come back into this case.
            case "allmission":
                int missionDone = 0;
                for (int i = 1; i <= 24; i++)
                {
                    // A stored flag of 0, which includes an unset key, marks the mission as not
                    // done: its done marker is hidden and its icon gets the fixed hex tint. Any
                    // other value counts toward missionDone.
                    if (PlayerPrefs.GetInt("mission" + i) == 0)
                    {
                        SFun.getChildGameObject(missionMenu, "mission" + i + "_done").SetActive(false);
                        SFun.getChildGameObject(missionMenu, "mission" + i + "_icon").GetComponent<Image>().color = SFun.HexToColor("FFFFFF80");
                    } else  {
                        missionDone++;
                        SFun.getChildGameObject(missionMenu, "mission" + i + "_done").SetActive(true);
                        SFun.getChildGameObject(missionMenu, "mission" + i + "_icon").GetComponent<Image>().color = SFun.HexToColor(GridOverlay.fullAlphaColor);
                    }      
                }
                // Strips every non-digit from the active mission name, so "mission13" gives 13 and
                // "mission0" gives 0, which skips the highlight. A name with no digits leaves an
                // empty string, which int.Parse rejects with an exception.
                int current_mission = int.Parse(Regex.Replace(MainController.currentMission, "[^0-9]", string.Empty));
                if (current_mission > 0) {
                    // The active mission's icon is drawn at full alpha even when the mission is
                    // not yet done.
                    SFun.getChildGameObject(missionMenu, "mission" + current_mission + "_icon").GetComponent<Image>().color = SFun.HexToColor(GridOverlay.fullAlphaColor);
                }
                if (missionNumArray.Count>0) {
                    // The last missionNumArray entry is followed by the done count, so five
                    // finished missions append "5/24".
                    SFun.getChildGameObject(gameMenu, "missionname").GetComponent<Text>().text =  missionNumArray[missionNumArray.Count-1] + " " + missionDone + "/24";
                }
                int allmoney = PlayerPrefs.GetInt("allmoney");

                // Money missions 13 to 15 complete from the saved total. The counter is raised
                // straight to the target, and startMission is called with 0, which then meets the
                // threshold. The check on the missionN flag stops a repeat, because
                // setMissionComplete stores that flag before calling back into this case.
                if (MainController.currentMission.Equals("mission13") && PlayerPrefs.GetInt("mission13") == 0 && allmoney >= 10000)
                {
                    PlayerPrefs.SetInt("mission13money", 10000);
                    startMission("mission13", 0);
                }
                if (MainController.currentMission.Equals("mission14") && PlayerPrefs.GetInt("mission14") == 0 && allmoney >= 50000)
                {
                    PlayerPrefs.SetInt("mission14money", 50000);
                    startMission("mission14", 0);
                }
                if (MainController.currentMission.Equals("mission15") && PlayerPrefs.GetInt("mission15") == 0 && allmoney >= 1000000)
                {
                    PlayerPrefs.SetInt("mission15money", 1000000);
                    startMission("mission15", 0);
                }
                // Reads the saved constructor train as JSON and counts the carriage1 to carriage6
                // entries that are not empty. More than one such carriage sets the wagon counter
                // to 1 and completes mission 11. All six keys must exist and hold strings, since
                // the lookup and the cast are not checked.
                if (MainController.currentMission.Equals("mission11") && PlayerPrefs.GetInt("mission11") == 0 && !PlayerPrefs.GetString("constructorTrain").Equals(string.Empty))
                {

                    Dictionary<string, object> allTrain = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("constructorTrain")) as Dictionary<string, object>;
                    int countCarriage = 0;
                    for (int i = 1; i<= 6; i++){
                        string carriageName = (string)allTrain["carriage" + i];
                        if (!carriageName.Equals(string.Empty))
                        {
                            countCarriage++;
                        }
                    }
                    if (countCarriage > 1)
                    {
                        PlayerPrefs.SetInt("mission11wagon", 1);
                        startMission("mission11", 0);
                    }
                }
                // Passes no count, so the active mission's label shows 0 against its target. With
                // "mission0" active, no case matches and the label is emptied.
                checkMission(MainController.currentMission);
                break;
        }
        // Only single-mission calls write the label here. The "allmission" path sets it through
        // the call above.
        if (!missionname.Equals("allmission"))
        {
            SFun.getChildGameObject(gameMenu, "textmission").GetComponent<Text>().text = missionText;
        }
    }

    /// <summary>
    /// Order matters here. The missionN flag is saved first, so the checkMission("allmission")
    /// refresh shows the mission as done and does not re-trigger the money or wagon checks. The
    /// active mission is reset to "mission0" only after that refresh. The message indexes the last
    /// missionNumArray entry without a count check, so the list must not be empty. The end sound
    /// starts only if it is not already playing, and the analytics event carries the mission number
    /// as its value.
    /// </summary>
    private void setMissionComplete(int missionNum) 
    {
        PlayerPrefs.SetInt("mission" + missionNum, 1);
        missionComplete.SetActive(true);
        if (Application.systemLanguage.ToString().Equals("Russian"))
        {
            SFun.getChildGameObject(missionComplete, "missionnum").GetComponent<Text>().text = missionNumArray[missionNumArray.Count - 1] + "\nпройдена!";
        }
        else
        {
            SFun.getChildGameObject(missionComplete, "missionnum").GetComponent<Text>().text = missionNumArray[missionNumArray.Count - 1] + "\ncompleted!";
        }
        GetComponent<MainController>().stopTrainMotion();
        if (!GetComponent<MainController>().endmissionS.isPlaying)
        {
            GetComponent<MainController>().endmissionS.Play();
        }
        checkMission("allmission");
        MainController.currentMission = "mission0";
        PlayerPrefs.SetString("currentmission", MainController.currentMission);
        GetComponent<MainController>().googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("Game event").SetEventAction("Mission complete").SetEventLabel("Mission").SetEventValue(missionNum));
    }

    /// <summary>
    /// Opens the popup for a 1-based mission number and shows missionArray[missionnum - 1], so
    /// mission 1 reads the first description. The apply button is hidden when that mission is
    /// already done or already active.
    /// </summary>
    public void clickMission(int missionnum)
    {
        clickedMission = missionnum;
        SFun.getChildGameObject(missionMenu, "missionpopup").SetActive(true);
        SFun.getChildGameObject(missionMenu, "mission_text").GetComponent<Text>().text = missionArray[missionnum - 1];

        if (PlayerPrefs.GetInt("mission" + missionnum) == 1 || MainController.currentMission == "mission"+clickedMission)
        {
            SFun.getChildGameObject(missionMenu, "applymission").SetActive(false);
        } else {
            SFun.getChildGameObject(missionMenu, "applymission").SetActive(true);
        }
    }

    /// <summary>
    /// Closes both popups, makes clickedMission the active mission, saves it under "currentmission"
    /// and redraws the grid so the new active icon is highlighted.
    /// </summary>
    public void applyMission()
    {
        SFun.getChildGameObject(missionMenu, "missionpopup").SetActive(false);
        SFun.getChildGameObject(missionMenu, "missionpopup2").SetActive(false);
        MainController.currentMission = "mission" + clickedMission;
        PlayerPrefs.SetString("currentmission", "mission" + clickedMission);
        checkMission("allmission");
    }
}
