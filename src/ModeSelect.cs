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


    public override void DoButton()
    {
        if (unlocked)
        {
            ended = false;
            GameManager.instance.SwitchToMode(this);
        }
    }

    public LevelManager GetLevel()
    {
        // Random.Range with ints excludes the upper bound, so every index is valid; an empty array
        // throws.
        int nextIndex = UnityEngine.Random.Range(0, RandomLevels.Length);
        return RandomLevels[nextIndex];
    }

    public void AddScore(int score)
    {
        curScore += score;
        // Cast back to float after truncating, so the score stays whole.
        curScore = (int)curScore;
    }

    /// <summary>
    /// The score passed in is not used here.
    /// </summary>
    public void loadNext(int score)
    {
        levelsPlayed++;
        GameManager.instance.SwitchToMode(this);
    }



    public void Unlock()
    {
        unlocked = true;
        QuestionMark.SetActive(true);
        Lock.SetActive(false);
    }
}
