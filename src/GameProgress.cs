/*
 * Tracks level completion on the planet map and restores it from PlayerPrefs. Start finds the last
 * played planet and puts an arrow over it, waits one second, then rebuilds every level's flags
 * from saved strings, hides the connecting lines and re-checks formations. SaveSuccess merges a
 * level's new awards with earlier ones into a three-character string under "lA" plus the level
 * number, then refreshes awards, unlocks successors and recounts totals. The counting loops start
 * at index 1 of LevelButtons, and planet 1 is the fallback for the arrow. The random mode unlocks
 * once every formation reports unlocked.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class GameProgress : MonoBehaviour {

    /// <summary>
    /// Set in Awake so other components, such as LevelSelect in its Start, can reach this object
    /// without a reference.
    /// </summary>
    public static GameProgress instance;
    /// <summary>
    /// Indexed by level number: SaveSuccess, the counting loops and the saved LastPlayed value all
    /// treat the list index as the level number, and entries may be null.
    /// </summary>
    public List<LevelSelect> LevelButtons = new List<LevelSelect>();
    public Sprite[] AwardsForLevels;
    public List<Line> PlanetLines = new List<Line>();
    public LineRenderer PlanetsLine;
    public GameObject PlanetLinesFolder;
    public TextMesh PlanetNrPrefab;
    public LevelSelect lastPlanet;
    public GameObject lastPlanetArrow;
    public FormationCheck[] Formations;
    public ModeSelect RandomMode;

    // Achievments
    public int completedLevels = 0;
    public int completedSteps = 0;
    public int completedTime = 0;

    private void Awake()
    {
        instance = this;
    }

    private IEnumerator Start ()
    {
        if (PlayerPrefs.HasKey("LastPlayed"))
        {
            // A saved index is used only when it lies inside the list and points at a real button;
            // otherwise planet 1 becomes the last played and is saved back.
            if (LevelButtons.Count > PlayerPrefs.GetInt("LastPlayed"))
            {
                if (LevelButtons[PlayerPrefs.GetInt("LastPlayed")] != null)
                {
                    lastPlanet = LevelButtons[PlayerPrefs.GetInt("LastPlayed")];
                }
                else
                {
                    lastPlanet = LevelButtons[1];
                    SetLastPlanetPlayed(LevelButtons[1]);
                }
            }
            else
            {
                lastPlanet = LevelButtons[1];
                SetLastPlanetPlayed(LevelButtons[1]);
            }
            SetArrow();
        }
        else
        {
            // With nothing saved yet, the arrow starts on planet 1 but nothing is written to
            // PlayerPrefs.
            lastPlanet = LevelButtons[1];
            SetArrow();
        }

        // The one-second wait lets every LevelSelect run its Start, which fetches instances and
        // spawns planets, before CheckAllAwards reads prefs and rebuilds those planets.
        yield return new WaitForSeconds(1);
        CheckAllAwards();
        // Lines spawned by CheckPrefs for already finished levels are made invisible at once;
        // InitializeGame fades them in later through ShowAllPlanetLines.
        HideAllPlanetLines();
        foreach (FormationCheck f in Formations)
        {
            f.CheckFormation();
        }

    }

    public void InitializeGame()
    {
        ShowAllPlanetLines();
    }

    public void SetLastPlanetPlayed(LevelSelect levelSelect)
    {
        int i = levelSelect.LevelNumber;
        // Level numbers of 0 or below are not saved, and the arrow stays where it was.
        if (i > 0)
        {
            // Save last played Level
            PlayerPrefs.SetInt("LastPlayed", i);

            // Move Arrow
            lastPlanet = levelSelect;
            SetArrow();
        }
    }

    public void SetArrow()
    {
            lastPlanetArrow.transform.position = lastPlanet.gameObject.transform.position + new Vector3(0,0,0.5f);
    }

    // Save if Level is successfully played
    public void SaveSuccess (int nr, bool time, bool steps)
    {
        // An earned award stays earned: a flag that is false in this run still writes 1 if the
        // button already holds it. Example: level 3 is won in time but not in few steps, and steps
        // were earned before, so "111" is stored under "lA3".
        int timeAward = 0, stepsAward = 0;

        LevelButtons[nr].Finished = true;
        if (time)
        {
            LevelButtons[nr].FinishedTime = true;
            timeAward = 1;
        }
        else
        {
            if (LevelButtons[nr].FinishedTime) { timeAward = 1; }
        }

        if (steps)
        {
            LevelButtons[nr].FinishedSteps = true;
            stepsAward = 1;
        }
        else 
        {
            if (LevelButtons[nr].FinishedSteps ) { stepsAward = 1; }
        }

        string key = "lA" + nr;

       // The first character is always 1 because reaching here means the level is finished;
       // LevelSelect.CheckPrefs reads the three characters back by position.
       string playerPrefValues = "1"+ timeAward + stepsAward;

        PlayerPrefs.SetString(key, playerPrefValues);

        CheckAward(nr);
        // UnlockNext writes "000" for successors that have no save yet and spawns a connecting
        // line to each of them.
        LevelButtons[nr].UnlockNext();
        CheckAchievments();
    }

    // Check achievments for all levels completed
    public void CheckAchievments()
    {
        // Totals are reset and recounted from the button flags, so repeated calls never add to old
        // counts.
        int numberOfLevelsChecked = 0;
        completedLevels = 0;
        completedTime = 0;
        completedSteps = 0;
        for (int i = 1; i < LevelButtons.Count; i++)
        {
            if (LevelButtons[i] != null)
            {
                numberOfLevelsChecked++;
                if (LevelButtons[i].Finished) { completedLevels++; }
                if (LevelButtons[i].FinishedTime) { completedTime++; }
                if (LevelButtons[i].FinishedSteps) { completedSteps++; }
            }
        }

        int formationsFinished = 0;

        foreach (FormationCheck f in Formations)
        {
            f.CheckFormation();
            // formationsFinished becomes 1 as soon as any formation is still locked, and the
            // random mode unlocks only when none is; an empty Formations array unlocks it at once.
            if (!f.unlocked) { formationsFinished = 1; }
        }

        if (formationsFinished == 0)
        {
            RandomMode.Unlock();
        }
        Debug.Log("Number Of Levels Completed:  " + completedLevels);
    }

    // Check if level completion awards need to be displayed
    public void CheckAward(int nr)
    {
        LevelButtons[nr].CheckAward();
    }

    // Check current highscore by reading PlayerPrefs [As PlanetManager Recreates the Scene for every playthrough, a simple Awake cannot work]
    public void CheckAllAwards()
    {
        int numberOfLevelsChecked = 0;
        completedLevels = 0;
        completedTime = 0;
        completedSteps = 0;
        for (int i = 1; i < LevelButtons.Count; i++)
        {
            if (LevelButtons[i] != null)
            {
                numberOfLevelsChecked++;
                // Unlike CheckAchievments, each level first reloads its flags from PlayerPrefs and
                // redraws its planet and awards before it is counted.
                LevelButtons[i].CheckPrefs();
                LevelButtons[i].CheckAward();
                if (LevelButtons[i].Finished) { completedLevels++; }
                if (LevelButtons[i].FinishedTime) { completedTime++; }
                if (LevelButtons[i].FinishedSteps) { completedSteps++; }
            }
        }

        int formationsFinished = 0;

        foreach(FormationCheck f in Formations)
        {
            f.CheckFormation();
            if (!f.unlocked) { formationsFinished = 1; }
        }

        if (formationsFinished == 0)
        {
            RandomMode.Unlock();
        }        
    }

    // Hide all planet lines
    public void HideAllPlanetLines()
    {
        foreach (Line i in PlanetLines)
        {
            i.FadeInstant();
        }
    }


    // Activated after Levels were Started, as all Planets have to be there to match Lines.
    public void ShowAllPlanetLines()
    {
        foreach (Line i in PlanetLines)
        {
            i.FadeIn();
        }
    }


    public void ReportAchievment(string id)
    {
    }

    /// <summary>
    /// Both endpoints and the line's local position are shifted 0.4 on z. The line's Line component
    /// goes into PlanetLines so the hide and show loops reach it; calling this twice for the same
    /// pair makes two lines.
    /// </summary>
    public void GeneratePlanetLine(Vector3 pos1, Vector3 pos2)
    {
        LineRenderer newLine = Instantiate(PlanetsLine, transform.position, transform.rotation) as LineRenderer;
        newLine.transform.parent = PlanetLinesFolder.transform;
        newLine.transform.localPosition = new Vector3(0, 0, 0.4f);
        pos1 += new Vector3(0, 0, 0.4f);
        pos2 += new Vector3(0, 0, 0.4f);
        newLine.SetPosition(0, pos1);
        newLine.SetPosition(1, pos2);
        PlanetLines.Add(newLine.GetComponent<Line>());
    }

}
