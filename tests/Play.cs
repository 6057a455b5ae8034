using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game from the example's scenes with a prefs file of its own, and plays it by commands.</summary>
public abstract class Play : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	/// <summary>Saved progress first ("key=value", numbers as ints), then the start scene.</summary>
	protected void Start(params string[] saved)
	{
		PlayerPrefs.FilePath = prefs;
		foreach(string s in saved)
		{
			string[] kv = s.Split('=');
			if(int.TryParse(kv[1], out int i) && !kv[0].StartsWith("lA")) PlayerPrefs.SetInt(kv[0], i);
			else PlayerPrefs.SetString(kv[0], kv[1]);
		}
		UnityEngine.Random.InitState(7);
		Game.Start(prefs);
	}

	/// <summary>A later start: tutorial seen, on the star map once it has settled.</summary>
	protected void StartOnStarMap(params string[] saved)
	{
		Start(["FirstTimeTutorial=1", .. saved]);
		Wait(10);
	}

	protected static void Wait(float seconds) => Game.Wait(seconds);
	protected static void Tap(string name) => Assert.Equal("tapped " + name, Game.Run("tap " + name));
	protected static GameObject Find(string name) => Game.Find(name);
	protected static T Get<T>() => Game.Get<T>();
	protected static LevelManager Level => GameManager.instance.CurrentLevel;

	protected static void OpenLevel(string name)
	{
		Tap(name);
		Wait(4.5f);
	}

	/// <summary>Solves a level of three bases as a player would: first the robot whose base is free, else one off its colour.</summary>
	protected static void SolveTriangle()
	{
		for(int i = 0; i < 6 && GameManager.instance.canPlay; i++)
		{
			Item[] robots = Level.Bases.Where(b => b.curItem != null).Select(b => b.curItem).ToArray();
			Item robot = robots.FirstOrDefault(r => r.color == Level.freeBase.color) ?? robots.FirstOrDefault(r => r.color != r.curBase.color) ?? robots[0];
			Tap(robot.name);
			Wait(0.6f);
		}
	}

	/// <summary>The first start's intro pages, up to the first tutorial level.</summary>
	protected static void PlayIntro()
	{
		Wait(6);
		Tap("TextNext");
		Wait(15);
		Tap("TextNext");
		Wait(2);
		Tap("TextNext");
		Wait(7);
	}

	/// <summary>The intro and both tutorial levels, up to the intro's next page.</summary>
	protected static void PlayTutorialLevels()
	{
		PlayIntro();
		Tap("PageNext");
		Wait(2);
		Tap("Robot Blue");
		Wait(10);
		Tap("PageNext");
		Wait(2);
		Tap("Robot Blue");
		Wait(0.6f);
		Tap("Robot Red");
		Wait(9);
	}

	protected static string Text(string name) => Find(name).GetComponent<TextMesh>().text;

	public void Dispose() => File.Delete(prefs);
}
