/*
 * A menu button for a random-level mode. Once unlocked, a click resets the run's score and hands
 * this object to GameManager, which can draw levels from RandomLevels through GetLevel. AddScore
 * keeps the running total as whole numbers. ShowScore ends the run: it saves the best score under
 * "best" plus the object's name and spawns a tinted score menu.
 */
using System;
using UnityEngine;

public class ModeSelect : ButtonClass
{

    public bool RandomMode;
    public LevelManager[] RandomLevels;
    public LevelManager curLevel;
    private int levelsPlayed;
    public float curScore;
    private bool ended;
    public int levelsCompleted;
    public bool unlocked;
    public GameObject QuestionMark;
    public GameObject Lock;
    public counterType counterType;
    public ScoreMenu ScoreMenu;


    public override void DoButton()
    {
        if (unlocked)
        {
            ended = false;
            curScore = 0;
            GameManager.instance.SwitchToMode(this);
        }
    }

    public LevelManager GetLevel()
    {
        // Integer Random.Range excludes its upper bound, so every index from 0 to Length-1 can be
        // picked.
        int nextIndex = UnityEngine.Random.Range(0, RandomLevels.Length);
        return RandomLevels[nextIndex];
    }

    public void AddScore(int score)
    {
        curScore += score;
        // Casting to int drops any fraction, so curScore only holds whole numbers and the int
        // comparisons in ShowScore lose nothing.
        curScore = (int)curScore;
    }

    public void loadNext(int score)
    {
        levelsPlayed++;
        GameManager.instance.SwitchToMode(this);
    }



    /// <summary>
    /// Ends the run: the best score of this mode is kept under its name, and the score menu is
    /// parented to the level so it goes with it.
    /// </summary>
    public void ShowScore(Color color)
    {
        ended = true;
        string key = "best" + name;
        // GetInt returns 0 for a missing key, so the first positive score is always saved.
        if ((int)curScore > PlayerPrefs.GetInt(key))
        {
            PlayerPrefs.SetInt(key, (int)curScore);
        }
        ScoreMenu menu = Instantiate(ScoreMenu, ScoreMenu.transform.position, ScoreMenu.transform.rotation) as ScoreMenu;
        menu.transform.parent = curLevel.transform;
        menu.ChangeColors(color);
        menu.Current.text = curScore.ToString();
        // Read back after the save, so Best shows the new score when it was just beaten.
        menu.Best.text = PlayerPrefs.GetInt(key).ToString();
    }

    /// <summary>
    /// Swaps the lock icon for the question mark; GameProgress calls this once every formation is
    /// unlocked.
    /// </summary>
    public void Unlock()
    {
        unlocked = true;
        QuestionMark.SetActive(true);
        Lock.SetActive(false);
    }
}
