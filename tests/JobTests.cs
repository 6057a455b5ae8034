/*
 * Plays the game end to end through the Play helpers. Each test starts from its own prefs file,
 * either as a first start with no saved keys or on the star map with chosen saved progress. It
 * then taps named objects and advances time with Wait before checking camera positions, texts,
 * counters, sounds and saved prefs. Every Wait has to cover the transition before it, because Tap
 * asserts that the named object was tapped. Play seeds the random generator with 7 and the
 * assembly turns off parallel tests, so random levels repeat from run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, played through the example's scenes.</summary>
public class JobTests : Play
{
	[Fact]
	public void FirstStartShowsTheIntroAndALaterOneTheStarMap()
	{
		// With no saved keys the tutorial flag is unset, so the game starts in the intro, with the
		// camera at x -150 after six seconds.
		Start();
		Wait(6);
		Assert.Equal(-150, Camera.main.transform.position.x);
		Assert.Equal("Welcome, captain!", Text("Intro 7 Text"));

		// Starting again on the same prefs file, now with FirstTimeTutorial=1, opens the star map
		// instead: camera at (0, 5, -50), star map music, an opaque menu button and exactly one
		// opaque planet line.
		StartOnStarMap("LastPlayed=2", "lA1=111", "lA2=000");
		Assert.Equal(new Vector3(0, 5, -50), Camera.main.transform.position);
		Assert.Equal(SoundSources.instance.starmapClip, SoundSources.instance.musicSource.clip);
		Assert.Equal(1, Find("MenuOpen").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1, GameProgress.instance.PlanetLines.Single().GetComponent<LineRenderer>().startColor.a);
	}

	[Fact]
	public void IntroPagesAreTypedATapFinishesAPageAndTheNextMovesOn()
	{
		Start();
		Wait(6);
		// Six seconds in, the first TextNext starts typing page 0. After 2.1 seconds only part of
		// the 22 characters of "These are your robots." are shown.
		Tap("TextNext");
		Wait(2.1f);
		string typed = Text("Intro 0 Text");
		Assert.True(typed.Length > 0 && typed.Length < "These are your robots.".Length);
		// A tap while a page is still being typed completes it at once instead of moving on.
		Tap("TextNext");
		Assert.Equal("These are your robots.", Text("Intro 0 Text"));
		// Thirteen seconds later the tutorial music plays and the camera has come down to y -10,
		// checked to one decimal.
		Wait(13);
		Assert.Equal(SoundSources.instance.tutorialClip, SoundSources.instance.musicSource.clip);
		Assert.Equal(-10, Camera.main.transform.position.y, 1);
		Tap("TextNext");
		Wait(1);
		Assert.Equal("Let's try it!", Text("Intro 4 Text"));
	}

	[Fact]
	public void TutorialLevelsAllowPlayOnTheirPageAndChainBackToTheIntro()
	{
		Start();
		// PlayIntro ends on the first tutorial level, where robots can't be played until PageNext
		// is tapped.
		PlayIntro();
		Assert.Equal("Tutorial Level 1(Clone)", Level.name);
		Assert.False(GameManager.instance.canPlay);
		Tap("PageNext");
		Wait(2);
		Assert.True(GameManager.instance.canPlay);
		// Tutorial level 1 is solved by one blue move. Level 2 is solved by blue then red, 0.6 s
		// apart, and each solution moves on after about ten seconds.
		Tap("Robot Blue");
		Wait(10);
		Assert.Equal("Tutorial Level 2(Clone)", Level.name);
		Tap("PageNext");
		Wait(2);
		Tap("Robot Blue");
		Wait(0.6f);
		Tap("Robot Red");
		Wait(10);
		// Level is tested with == so that Unity's overloaded equality counts a destroyed level as
		// null, which Assert.Null would not.
		Assert.True(Level == null);
		Assert.Equal(new Vector3(-150, -10, -50), Camera.main.transform.position);
		Assert.Equal("Well done! Now you are ready.", Text("Intro 5 Text"));
	}

	[Fact]
	public void TheRocketCountdownMarksTheTutorialSeenAndLeadsToTheStarMap()
	{
		Start();
		PlayTutorialLevels();
		// Leaves the "Well done" page; eight seconds later the countdown can be tapped.
		Tap("TextNext");
		Wait(8);
		// The countdown drops once per second: it reads 9 after 1.1 s and 0 after 10.6 s, when
		// every particle object is active and the spaceship is above y 1.5.
		Tap("Countdown");
		Wait(1.1f);
		Assert.Equal("9", Text("Countdown"));
		Wait(9.5f);
		Assert.Equal("0", Text("Countdown"));
		Assert.All(Find("Countdown").GetComponent<CountDownButton>().Particles, p => Assert.True(p.activeSelf));
		Assert.True(Find("Spaceship").transform.position.y > 1.5f);
		// Twelve seconds after launch the tutorial is saved as seen, the camera is on the star map
		// at x 0, and the countdown object is gone.
		Wait(12);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeTutorial"));
		Assert.Equal(0, Camera.main.transform.position.x, 1);
		Assert.Null(Find("Countdown"));
	}

	[Fact]
	public void TheStarMapShowsPlanetsLinesAndAwardsAndScrollsWithinItsBorders()
	{
		// With lA1=101 the award places read finished, time, steps, so "101" gives Award Finished,
		// no sprite, Award Steps. Level 3 has no key and shows a lock.
		StartOnStarMap("LastPlayed=2", "lA1=101", "lA2=000");
		Assert.Equal("1", Find("Level 1").GetComponentInChildren<TextMesh>().text);
		Assert.Equal("Mars", Find("Level 2").GetComponentInChildren<TextMesh>().text);
		Assert.Equal("Lock(Clone)", Find("Level 3").GetComponentsInChildren<SpriteRenderer>().Last().name);
		Assert.Equal(new[] { "Award Finished", null, "Award Steps" }, GameProgress.instance.LevelButtons[1].AwardPlaces.Select(a => a.sprite?.name));
		Assert.Equal(new Vector3(1.5f, 5, 0.5f), Find("LastPlanetArrow").transform.position);
		// drag -200 scrolls until the camera stops at the upper border near y 113; drag 300 stops
		// at the lower border at 0, both checked to whole units.
		Game.Run("drag -200");
		Wait(3);
		Assert.Equal(113, Camera.main.transform.position.y, 0);
		Game.Run("drag 300");
		Wait(3);
		Assert.Equal(0, Camera.main.transform.position.y, 0);
	}

	[Fact]
	public void OpeningALevelShowsItsNameBasesRobotsLinesAndCounters()
	{
		StartOnStarMap("lA1=111", "lA2=000");
		Tap("Level 2");
		Wait(0.5f);
		// Half a second after the tap the curtain shows the level name; four seconds on, the level
		// is built.
		Assert.Equal("Mars", Text("CurtainLevelNr"));
		Wait(3.5f);
		// Four bases and three robots leave one base free. One of the five lines carries an arrow
		// and one is blue.
		Assert.Equal(4, Level.Bases.Count);
		Assert.Equal(3, Level.GetComponentsInChildren<Item>().Length);
		Assert.Equal(4, Level.GetComponentsInChildren<Doodads>().Length);
		Line[] lines = Level.GetComponentsInChildren<Line>();
		Assert.Equal(5, lines.Length);
		Assert.Single(lines, l => l.arrow != null);
		Assert.Single(lines, l => l.color.Equals(Colors.instance.colors[(int)colorType.Blue]));
		// The solver's minimum is 3 steps, while the step counter starts at 5 and drops by one per
		// move.
		Assert.Equal(3, Level.stepsRequired);
		Assert.Equal(15, Level.timeRequired);
		Assert.Equal("5", Text("StepsCounter"));
	}

	[Fact]
	public void ATapMovesARobotAlongAnAllowedLineAndAForbiddenOneShakesIt()
	{
		StartOnStarMap("lA1=111", "lA2=000");
		OpenLevel("Level 2");
		Item red = Find("Robot Red").GetComponent<Item>(), green = Find("Robot Green").GetComponent<Item>();
		Vector3 redAt = red.transform.position;
		// Red has no move here: the tap only sets isPlaying, its position stays the same and no
		// step is used.
		Tap("Robot Red");
		Assert.True(red.isPlaying);
		Wait(1);
		Assert.Equal(redAt, red.transform.position);
		Assert.Equal(5, Level.currentSteps);
		// Green moves onto the green base for one step (5 to 4), turns happy, and the bush on that
		// base moves from x 0.8.
		Tap("Robot Green");
		Wait(1);
		Assert.Equal(4, Level.currentSteps);
		Assert.Equal(colorType.Green, green.curBase.color);
		Assert.True(green.Body.GetComponent<Animator>().GetBool("happy"));
		Transform bush = green.curBase.GetComponentInChildren<GreenAnimation>().transform;
		Assert.NotEqual(0.8f, bush.localPosition.x);
	}

	[Fact]
	public void SolvingLevelOneFadesItsLinesSavesItUnlocksLevelTwoAndShowsTheAwards()
	{
		StartOnStarMap();
		OpenLevel("Level 1");
		Tap("Robot Blue");
		Wait(0.6f);
		Tap("Robot Red");
		Wait(4);
		// The solution saves "111" for level 1, unlocks level 2 and draws its line. It puts the
		// awards' Next button at x 1.5 and fades every line of the level.
		Assert.Equal("111", PlayerPrefs.GetString("lA1"));
		Assert.True(GameProgress.instance.LevelButtons[2].unlocked);
		Assert.Single(GameProgress.instance.PlanetLines);
		Assert.Equal(1.5f, GameManager.instance.GUIAwards.NextButton.transform.localPosition.x, 2);
		Assert.All(Level.GetComponentsInChildren<Line>(), l => Assert.Equal(l.faded, l.GetComponent<LineRenderer>().startColor));
	}

	[Fact]
	public void NextGoesOnToTheNextPlanetAndMenuBackToTheStarMap()
	{
		StartOnStarMap("lA1=111");
		OpenLevel("Level 1");
		SolveTriangle();
		Wait(4);
		// Next loads level 2, which is solved by green, red, blue in that order. Menu then removes
		// the level and brings the camera back to x 0.
		Tap("Next");
		Wait(3);
		Assert.Equal("Level 2(Clone)", Level.name);
		Wait(2);
		foreach(string robot in new[] { "Robot Green", "Robot Red", "Robot Blue" })
		{
			Tap(robot);
			Wait(0.6f);
		}
		Wait(4);
		Tap("Menu");
		Wait(3);
		Assert.True(Level == null);
		Assert.Equal(0, Camera.main.transform.position.x);
	}

	[Fact]
	public void RestartPutsTheRobotsBackAndResetsTheCounters()
	{
		StartOnStarMap();
		OpenLevel("Level 1");
		Vector3 blueAt = Find("Robot Blue").transform.position;
		Tap("Robot Blue");
		Wait(1);
		Tap("GameMenuOpen");
		Wait(1);
		// Restart from the level menu puts blue back on its start and resets level 1's counters to
		// 4 steps and 10 seconds.
		Tap("Restart");
		Wait(1);
		Assert.Equal(blueAt, Find("Robot Blue").transform.position);
		Assert.Equal(4, Level.currentSteps);
		Assert.Equal(10, Level.currentTime);
	}

	[Fact]
	public void TheLevelMenuPausesTimeAndClosingItResumes()
	{
		StartOnStarMap();
		OpenLevel("Level 1");
		// The level menu moves the camera to (120, 0, -50) and holds currentTime. Closing it lets
		// the time fall again and returns the camera to local zero.
		Tap("GameMenuOpen");
		Wait(1);
		float time = Level.currentTime;
		Assert.Equal(new Vector3(120, 0, -50), Camera.main.transform.position);
		Wait(2);
		Assert.Equal(time, Level.currentTime);
		Tap("GameMenuClose");
		Wait(3);
		Assert.True(Level.currentTime < time);
		Assert.Equal(Vector3.zero, Camera.main.transform.localPosition);
	}

	[Fact]
	public void CountersCountDownTickAtTheEndDimWhenUsedUpAndHideOnPlus()
	{
		StartOnStarMap();
		OpenLevel("Level 1");
		// Level 1's ten seconds run out. After six seconds the clock tick is the last one-shot
		// sound, and at ten the used-up time counter dims to alpha 0.2.
		Wait(6);
		Assert.Equal(SoundEffects.instance.clockSound, SoundEffects.instance.AudioSource.lastOneShot);
		Wait(4);
		Assert.Equal(0.2f, Find("TimeCounter").GetComponent<TextMesh>().color.a, 2);
		// The first PlusButton tap hides the counters by moving TimeCounter to local y -4; the
		// second brings it back to y 0.
		Tap("PlusButton");
		Wait(1);
		Assert.False(GameManager.instance.GUICounter.showingCounters);
		Assert.Equal(new Vector3(-2, -4, 0), Find("TimeCounter").transform.localPosition);
		Tap("PlusButton");
		Wait(1);
		Assert.Equal(new Vector3(-2, 0, 0), Find("TimeCounter").transform.localPosition);
	}

	[Fact]
	public void TheRandomModeIsScrolledToAndPlaysRandomLevelsWithAwards()
	{
		// All three levels are finished, so the random mode is open. GoToRandom scrolls to the
		// upper border at y 113.
		StartOnStarMap("lA1=111", "lA2=111", "lA3=111");
		Tap("GoToRandom");
		Wait(3);
		Assert.Equal(113, Camera.main.transform.position.y, 0);
		Tap("RandomMode");
		Wait(4);
		LevelManager first = Level;
		Assert.Equal(GameManager.instance.RandomMode, first.curMode);
		SolveTriangle();
		Wait(4);
		Tap("Next");
		Wait(3);
		// Next in random mode builds a new level object that keeps the same mode.
		Assert.NotSame(first, Level);
		Assert.Equal(GameManager.instance.RandomMode, Level.curMode);
	}

	[Fact]
	public void AScoreRunAddsWhatIsLeftAndEndsWithTheScoreMenu()
	{
		// bestScoreMode=1 is stored as an int. After one solved level the score is above 1 and the
		// run goes on. Ten seconds later the score menu shows that score as both current and best,
		// and saves it over the old 1.
		StartOnStarMap("bestScoreMode=1");
		Game.Run("drag -12");
		Wait(2);
		Tap("ScoreMode");
		Wait(4);
		ModeSelect mode = Level.curMode;
		SolveTriangle();
		Wait(4);
		Assert.True(mode.curScore > 1);
		Assert.NotNull(Level);
		Wait(10);
		Assert.Equal(mode.curScore.ToString(), Text("Current"));
		Assert.Equal(mode.curScore.ToString(), Text("Best"));
		Assert.Equal((int)mode.curScore, PlayerPrefs.GetInt("bestScoreMode"));
		Tap("ScoreBack");
		Wait(2);
		Assert.True(Level == null);
	}

	[Fact]
	public void MuteFadesTheMusicAndDimsTheButtonAndTheStarMapTrackLeadsToThePlaylist()
	{
		StartOnStarMap();
		Tap("MenuOpen");
		Wait(1);
		// Mute stops the music and dims the label to alpha 0.6. A quick unmute and mute again
		// leaves it silent, and the fourth tap brings the music back with an opaque button.
		Tap("Mute");
		Wait(2);
		Assert.False(SoundSources.instance.musicSource.isPlaying);
		Assert.Equal(0.6f, Find("MuteLabel").GetComponent<TextMesh>().color.a, 2);
		Tap("Mute");
		Wait(1);
		Tap("Mute");
		Wait(4);
		Assert.False(SoundSources.instance.musicSource.isPlaying);
		Tap("Mute");
		Wait(4);
		Assert.True(SoundSources.instance.musicSource.isPlaying);
		Assert.Equal(1, Find("Mute").GetComponent<SpriteRenderer>().color.a);
		// After 62 seconds the star map clip has given way to one of musicTracks. Muting and then
		// opening the tutorial keeps the music off.
		Wait(62);
		Assert.Contains(SoundSources.instance.musicSource.clip, SoundSources.instance.musicTracks);
		Tap("Mute");
		Tap("TutorialButton");
		Wait(8);
		Assert.False(SoundSources.instance.musicSource.isPlaying);
	}

	[Fact]
	public void TheLanguageChangesTheTextsAndIsKept()
	{
		StartOnStarMap();
		Tap("MenuOpen");
		Wait(1);
		// One Language tap switches to German. A fresh start on the same prefs file still shows
		// German, so the choice is saved.
		Tap("Language");
		Assert.Equal("Deutsch", Text("Language"));
		Assert.Equal("Musik", Text("MuteLabel"));
		StartOnStarMap();
		Assert.Equal("Musik", Text("MuteLabel"));
	}

	[Fact]
	public void ClearProgressForgetsEverything()
	{
		StartOnStarMap("lA1=111");
		Tap("MenuOpen");
		Wait(1);
		Tap("ClearProgress");
		// ClearProgress removes both the tutorial flag and the level keys at once, with no wait
		// needed.
		Assert.False(PlayerPrefs.HasKey("FirstTimeTutorial") || PlayerPrefs.HasKey("lA1"));
	}

	[Fact]
	public void EscapeQuitsAndTheLayoutFollowsTheAspect()
	{
		// At 768x1024 (aspect 0.75 against 0.5625 for 720x1280) the layout puts GameMenuOpen at
		// (5, 6, 0). The finally restores the static screen size even if the assertion fails, so
		// later tests get the usual size.
		Screen.width = 768;
		Screen.height = 1024;
		try
		{
			Start();
			Wait(1);
			Assert.Equal(new Vector3(5, 6, 0), Find("GameMenuOpen").transform.localPosition);
		}
		finally
		{
			Screen.width = 720;
			Screen.height = 1280;
		}
		// Escape is seen as a quit request and shows up in Host.quit.
		Game.Run("key escape");
		Assert.True(Host.quit);
	}

	[Fact]
	public void DecorationsComeAndMove()
	{
		Start();
		// Shortly after start the alien's animator is off and the exhaust is away from local zero.
		// About 6.6 s in, the exhaust is back at zero, the animator runs and every comet is
		// active.
		Wait(0.6f);
		Assert.False(Find("Alien").GetComponent<Animator>().enabled);
		Wait(1);
		Assert.NotEqual(Vector3.zero, Find("Exhaust").transform.localPosition);
		Wait(5);
		Assert.Equal(Vector3.zero, Find("Exhaust").transform.localPosition);
		Assert.True(Find("Alien").GetComponent<Animator>().enabled);
		Assert.All(Get<comets>().cometsGrp, c => Assert.True(c.activeSelf));
	}
}
