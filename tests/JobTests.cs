using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, played through the example's scenes.</summary>
public class JobTests : Play
{
	[Fact]
	public void FirstStartShowsTheIntroAndALaterOneTheStarMap()
	{
		Start();
		Wait(6);
		Assert.Equal(-150, Camera.main.transform.position.x);
		Assert.Equal("Welcome, captain!", Find("Intro 7 Text").GetComponent<TextMesh>().text);

		StartOnStarMap("LastPlayed=2", "lA1=111", "lA2=000");
		Assert.Equal(new Vector3(0, 5, -50), Camera.main.transform.position);
		Assert.Equal(SoundSources.instance.starmapClip, SoundSources.instance.musicSource.clip);
		Assert.Equal(1, Find("MenuOpen").GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1, GameProgress.instance.PlanetLines.Single().GetComponent<LineRenderer>().startColor.a);
	}

	[Fact]
	public void SolvingLevelOneSavesItUnlocksLevelTwoAndShowsTheAwards()
	{
		StartOnStarMap();
		OpenLevel("Level 1");
		Tap("Robot Blue");
		Wait(0.6f);
		Tap("Robot Red");
		Wait(4);
		Assert.Equal("111", PlayerPrefs.GetString("lA1"));
		Assert.True(GameProgress.instance.LevelButtons[2].unlocked);
		Assert.Equal(1.5f, GameManager.instance.GUIAwards.NextButton.transform.localPosition.x, 2);
		Assert.All(Level.GetComponentsInChildren<Line>(), l => Assert.Equal(l.faded, l.GetComponent<LineRenderer>().startColor));
	}
}
