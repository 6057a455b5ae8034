/*
 * Checks single game rules by calling game objects directly instead of tapping them. Planet picks
 * a level button by its number, Open presses that button and waits for the level to build, and
 * BackToMenu leaves the level. Several tests change scene fields before opening a level, such as
 * base connections, unlocked flags, next-level links and counter types, to reach cases the saved
 * progress alone can't give.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: solver, moves, progress, next levels and mode runs.</summary>
public class RuleTests : Play
{
	/// <summary>
	/// Index 1 is level 1: solving level 1 unlocks LevelButtons[2].
	/// </summary>
	static LevelSelect Planet(int nr) => GameProgress.instance.LevelButtons[nr];

	static void Open(int nr)
	{
		// Waits 4.5 seconds, the same as OpenLevel in Play, for the level to build.
		Planet(nr).DoButton();
		Wait(4.5f);
	}

	static void BackToMenu()
	{
		// Three seconds let the level go before the next Open.
		GameManager.instance.ReturnToMenuFromLevel(false);
		Wait(3);
	}

	[Fact]
	public void TheSolverCountsTheFewestMovesAndTurnsTheCountersOffWithoutASolution()
	{
		StartOnStarMap("lA1=111", "lA2=000");
		Open(1);
		// Level 1 has a solution with at least two moves, so its counter panel is shown.
		Assert.Equal(2, Level.stepsRequired);
		Assert.True(GameManager.instance.GUICounter.gameObject.activeSelf);
		BackToMenu();
		// Without the one-way line the green robot can reach its base only over the blue line.
		Base[] bases = Planet(2).Level.Bases.ToArray();
		// Linking base 2 only to bases 0 and 1 leaves level 2 without a solution, so its counter
		// panel is switched off when it opens.
		bases[2].connectionsToBases = new[] { bases[0], bases[1] };
		Open(2);
		Assert.False(GameManager.instance.GUICounter.gameObject.activeSelf);
	}

	[Fact]
	public void ARobotWithoutAFreeNeighbourOrOnlyAOneWayLineBackDoesNotMove()
	{
		StartOnStarMap("lA1=111", "lA2=000");
		Open(2);
		// Blue has no free neighbour, so the tap only shakes it. Green first moves onto its base
		// (5 to 4 steps). Its second tap would need the one-way line back, so it only shakes and
		// the count stays 4.
		Tap("Robot Blue");
		Assert.True(Find("Robot Blue").GetComponent<Item>().isPlaying);
		Tap("Robot Green");
		Wait(1);
		Tap("Robot Green");
		Assert.Equal(colorType.Green, Find("Robot Green").GetComponent<Item>().curBase.color);
		Assert.True(Find("Robot Green").GetComponent<Item>().isPlaying);
		Assert.Equal(4, Level.currentSteps);
	}

	[Fact]
	public void NextReturnsToTheMenuAfterTheLastALockedOrABackToMenuLevelAndFollowsACustomNextLevel()
	{
		StartOnStarMap("lA1=111", "lA3=000");
		Open(1);
		// With no lA2 key, level 2 is locked, so Next returns to the menu; after level 3 it
		// returns too.
		GameManager.instance.ContinueToNextLevel();
		Wait(3);
		Assert.True(Level == null);
		Open(3);
		GameManager.instance.ContinueToNextLevel();
		Wait(3);
		Assert.True(Level == null);
		// With level 2 unlocked, customNextLevel sends level 1 on to level 3.
		// backToMenuAfterComplete then returns to the menu even with that link set.
		Planet(2).unlocked = true;
		Planet(1).customNextLevel = Planet(3);
		Open(1);
		GameManager.instance.ContinueToNextLevel();
		Wait(3);
		Assert.Equal("Level 3(Clone)", Level.name);
		BackToMenu();
		Planet(1).backToMenuAfterComplete = true;
		Open(1);
		GameManager.instance.ContinueToNextLevel();
		Wait(3);
		Assert.True(Level == null);
	}

	[Fact]
	public void SavedProgressKeepsAwardsWonBefore()
	{
		StartOnStarMap("lA1=110");
		// "110" plus a save with the third argument true gives "111". A later save with false
		// keeps the award won before.
		GameProgress.instance.SaveSuccess(1, false, true);
		Assert.Equal("111", PlayerPrefs.GetString("lA1"));
		GameProgress.instance.SaveSuccess(1, false, false);
		Assert.Equal("111", PlayerPrefs.GetString("lA1"));
	}

	[Fact]
	public void SavedKeysUnlockLevelsAndReadTheirAwards()
	{
		StartOnStarMap("lA1=101", "lA2=000");
		// The digits read finished, time, steps, so "101" has no time award. Level 2's key unlocks
		// it even as "000", while level 3 has no key and stays locked.
		Assert.True(Planet(1).Finished && !Planet(1).FinishedTime && Planet(1).FinishedSteps);
		Assert.True(Planet(2).unlocked && !Planet(2).Finished);
		Assert.False(Planet(3).unlocked);
		Assert.Single(GameProgress.instance.PlanetLines);
	}

	[Fact]
	public void FinishingTheLastLevelOfTheFormationUnlocksTheRandomMode()
	{
		// The formation name stays "?" until level 3 is solved. Solving it unlocks the random
		// mode, shows its question mark and names the formation Triangle.
		StartOnStarMap("lA1=100", "lA2=100", "lA3=000");
		Assert.False(GameManager.instance.RandomMode.unlocked);
		Assert.Equal("?", Text("Formation"));
		Open(3);
		SolveTriangle();
		Wait(1);
		Assert.True(GameManager.instance.RandomMode.unlocked);
		Assert.True(GameManager.instance.RandomMode.QuestionMark.activeSelf);
		Assert.Equal("Triangle", Text("Formation"));
	}

	[Fact]
	public void DroppedRobotsLandOnceAndStartTheirAnimators()
	{
		StartOnStarMap("lA3=000");
		// 0.7 s in, the blue body is still above local y 5 with its animator off. After landing it
		// is at y 0, animated, with an opaque shadow. Starting StartTime again doesn't drop it a
		// second time.
		Planet(3).DoButton();
		Wait(0.7f);
		Item robot = Find("Robot Blue").GetComponent<Item>();
		Assert.True(robot.Body.transform.localPosition.y > 5);
		Assert.False(robot.Body.GetComponent<Animator>().enabled);
		Wait(3.5f);
		Assert.Equal(0, robot.Body.transform.localPosition.y);
		Assert.True(robot.Body.GetComponent<Animator>().enabled);
		Assert.Equal(1, robot.Shadow.color.a);
		Level.StartCoroutine(Level.StartTime(0));
		Wait(1);
		Assert.Equal(0, robot.Body.transform.localPosition.y);
	}

	[Fact]
	public void ARunEndsOnlyOnItsOwnCounterAndKeepsTheBestScore()
	{
		StartOnStarMap("lA1=111", "lA2=111", "lA3=111", "bestScoreMode=50");
		GameManager.instance.RandomMode.DoButton();
		// Twenty seconds of random mode neither stop play nor open the score menu.
		Wait(20);
		Assert.True(GameManager.instance.canPlay);
		Assert.Null(Find("Current"));
		BackToMenu();
		ModeSelect mode = Find("ScoreMode").GetComponent<ModeSelect>();
		// A stale score of 9 is reset to 0 by DoButton. Using up the last step ends the run,
		// showing 0 against the kept best of 50, and a level opened afterwards has every counter
		// inactive.
		mode.counterType = counterType.StepsAndScore;
		mode.curScore = 9;
		mode.DoButton();
		Wait(4);
		Assert.Equal(0, mode.curScore);
		Level.currentSteps = 0;
		Level.MinusStep();
		Assert.False(GameManager.instance.canPlay);
		Assert.Equal("0", Text("Current"));
		Assert.Equal("50", Text("Best"));
		BackToMenu();
		Open(1);
		Assert.All(GameManager.instance.Counters, c => Assert.False(c.gameObject.activeSelf));
	}
}
