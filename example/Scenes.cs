/*
 * Builds the "start" and "main" scenes in code and registers both builders with Host by name.
 * BuildStart makes the camera group, the start script and, through BuildIntro, the tutorial intro
 * prefab, and it resets the shared labels list. BuildMain then reads intro and labels from the
 * static fields, so start must be built before main; otherwise the first Text with languages and
 * the intro.TutorialLevel assignment throw on null. Small helpers create objects, attach
 * components and fill their fields, and objects meant to be copied go through Host.MakePrefab.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "start" and "main" scenes, built in code in their plainest working form: one object for each
/// thing the game looks up, fields set as Unity's inspector would, blank placeholders for art and sound.
/// </summary>
public static class Scenes
{
	static TutorialScreenIntro intro;
	/// <summary>
	/// Every ChangeText that Text creates is added here; BuildMain hands the whole list to
	/// LanguageManager.TextsToChange at its end.
	/// </summary>
	static List<ChangeText> labels;

	public static void Register()
	{
		// Only stores the builders; nothing is created until Host loads a scene by one of these
		// names, as Game.Start does with "start".
		Host.RegisterScene("start", BuildStart);
		Host.RegisterScene("main", BuildMain);
	}

	static GameObject Obj(string name, Transform parent, float x, float y, float z = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		// The parent is set first so that the x, y, z below are local to it; with a null parent
		// they are world coordinates.
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Callers keep what Host.MakePrefab returns rather than the argument, as BuildIntro and Level
	/// do.
	/// </summary>
	static T Prefab<T>(T obj) where T : Object => Host.MakePrefab(obj);

	static SpriteRenderer Sprite(string name, Transform parent, float x, float y, float z = 0, float alpha = 1)
	{
		SpriteRenderer r = Obj(name, parent, x, y, z).AddComponent<SpriteRenderer>();
		// Naming the sprite after its object makes Game.Look print it without a bracketed sprite
		// name.
		r.sprite = new Sprite { name = name };
		r.color = new Color(1, 1, 1, alpha);
		return r;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, string text, params string[] languages)
	{
		TextMesh t = Obj(name, parent, x, y).AddComponent<TextMesh>();
		t.text = text;
		// Only texts given language strings get a ChangeText. Text("MuteLabel", ..., "Music",
		// "Music", "Musik") shows "Music" and stores {"Music", "Musik"}, one string per entry of
		// LanguageManager.languageList.
		if(languages.Length > 0)
		{
			ChangeText c = t.gameObject.AddComponent<ChangeText>();
			c.texts = languages;
			labels.Add(c);
		}
		return t;
	}

	static T Button<T>(string name, Transform parent, float x, float y, float z = 0, float width = 1.5f, float height = 1) where T : ButtonClass
	{
		GameObject g = Sprite(name, parent, x, y, z).gameObject;
		// Game.Tap needs this collider to press a button by name; without it Tap answers "can't be
		// tapped". The default size is 1.5 by 1 world units.
		g.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
		T button = g.AddComponent<T>();
		button.doSound = true;
		return button;
	}

	static TextSequence Page(string name, Transform parent, float x, float y, params string[] texts)
	{
		TextSequence page = Obj(name, parent, x, y).AddComponent<TextSequence>();
		// The page's own TextMesh starts empty; the strings in texts, one per language, are kept
		// on the TextSequence.
		page.text = Text(name + " Text", page.transform, 0, 0, "");
		page.texts = texts;
		return page;
	}

	/// <summary>
	/// Mono at 44100 samples a second, so a 90-second track is 3,969,000 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

	static void BuildStart()
	{
		Obj("LaunchPadSettings", null, 0, 0).AddComponent<LaunchPadSettings>();
		GameObject group = Obj("CamGroup", null, 0, 0, -50);
		SmoothFollow follow = group.AddComponent<SmoothFollow>();
		follow.target = Obj("CamTarget", null, 0, 0, -50).transform;
		// The third value, 113, is the y at which BuildMain places the random mode button.
		follow.Borders = new float[] { 0, 0, 113, 0 };
		follow.speed = 1;
		follow.active = false;
		BoxCollider behind = group.AddComponent<BoxCollider>();
		// Game.Drag hits this collider, since SmoothFollow sits on this group. Local z 150 puts it
		// at world z 100, farther along z than anything else built here, so Drag uses only grid
		// points that no other collider covers.
		behind.center = new Vector3(0, 0, 150);
		behind.size = new Vector3(100, 100, 1);
		GameObject camObj = Obj("Main Camera", group.transform, 0, 0);
		// Camera.main finds the camera through this tag, and Game relies on Camera.main for every
		// screen mapping.
		camObj.tag = "MainCamera";
		Camera cam = camObj.AddComponent<Camera>();
		// A size of 8 gives 16 world units of height, the figure Game.Drag divides by to turn
		// world units into pixels.
		cam.orthographicSize = 8;

		StartScript start = Obj("StartScript", null, 0, 0).AddComponent<StartScript>();
		start.camGroup = group;
		start.cam = cam;
		// Four corners at local (±4, ±7.5, 5), in the order (-4, -7.5), (-4, 7.5), (4, -7.5), (4,
		// 7.5), since x is the outer loop.
		start.corners = new[] { -1, 1 }.SelectMany(x => new[] { -1, 1 }.Select(y => Obj("Corner", camObj.transform, 4 * x, 7.5f * y, 5).AddComponent<Graphic>())).ToArray();
		foreach(Graphic corner in start.corners) corner.color = new Color(1, 1, 1, 0);
		// Reset here, before BuildIntro, so labels from an earlier build do not carry over.
		labels = new List<ChangeText>();
		// Kept in intro because BuildMain links it to the game manager and to the first tutorial
		// level.
		start.TutorialScreenIntro = intro = BuildIntro();
	}

	static TutorialScreenIntro BuildIntro()
	{
		// At x -150, the same x as the first tutorial planet.
		GameObject root = Obj("TutorialIntro", null, -150, 0);
		TutorialScreenIntro screen = root.AddComponent<TutorialScreenIntro>();
		screen.positions = new float[] { -10, 0 };
		float[] ys = { -17, -6, -8, -6, -6, -6, 4, -23 };
		string[][] words = {
			new[] { "These are your robots.", "Das sind deine Roboter." },
			new[] { "Robots stand on coloured bases.", "Roboter stehen auf farbigen Basen." },
			new[] { "One base is free.", "Eine Basis ist frei." },
			new[] { "Tap a robot to move it along a line into the free base.", "Tippe einen Roboter an, um ihn in die freie Basis zu ziehen." },
			new[] { "Let's try it!", "Probieren wir es!" },
			new[] { "Well done! Now you are ready.", "Gut gemacht! Jetzt bist du bereit." },
			new[] { "Tap the countdown to launch the rocket.", "Tippe den Countdown an, um die Rakete zu starten." },
			new[] { "Welcome, captain!", "Willkommen, Kapitän!" } };
		// Page i sits at ys[i] and shows words[i] in English and German; page 7, "Welcome,
		// captain!", is at y -23.
		screen.texts = Enumerable.Range(0, 8).Select(i => Page("Intro " + i, root.transform, 0, ys[i], words[i])).ToArray();
		// Its 9 by 50 collider, centred at y -15, reaches from y -40 to 10 and so covers every
		// page position.
		Button<Ingame_TextNextButton>("TextNext", root.transform, 0, -15, 1, 9, 50).TutorialScreenIntro = screen;

		GameObject count = Obj("Countdown", root.transform, 0, -2);
		count.AddComponent<TextMesh>().text = "10";
		// The 2 by 2 collider lets Countdown be tapped by name.
		count.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		CountDownButton countdown = count.AddComponent<CountDownButton>();
		countdown.doSound = true;
		// Two particle objects at x -1 and 1, created inactive, each given an AudioSource below.
		countdown.Particles = new[] { -1, 1 }.Select(x => Obj("Particles", root.transform, x, 1, 0, false)).ToArray();
		foreach(GameObject p in countdown.Particles) p.AddComponent<AudioSource>();
		countdown.Spaceship = Sprite("Spaceship", root.transform, 0, 1.5f).gameObject;
		countdown.Hand = Sprite("Hand", root.transform, 1, -3);
		Sprite("Exhaust", countdown.Spaceship.transform, 0, 0).gameObject.AddComponent<CameraShake>().shakeAmount = 0.05f;
		return Prefab(screen);
	}

	static void BuildMain()
	{
		GameManager gm = Obj("GameManager", null, 0, 0).AddComponent<GameManager>();
		gm.MenuCamPos = Obj("MenuCamPos", null, 0, 0).transform;
		gm.LevelCamPos = Obj("LevelCamPos", null, 100, 0).transform;
		gm.PlanetPos = Obj("PlanetPos", null, 100, 5.5f).transform;
		gm.LevelName = Text("LevelName", null, 100, 7.3f, "");
		gm.standardVorhangColors = new[] { new Color(0.1f, 0.1f, 0.3f), new Color(0.2f, 0.2f, 0.5f) };
		gm.CamMenuMoveEase = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		gm.TutorialScreenPrefab = intro;

		// The star-map menu; GameManager moves it into the camera group.
		Menu main = gm.MainScreenMenu = Obj("MainScreenMenu", null, 0, 0, 40).AddComponent<Menu>();
		main.mainMenu = true;
		// MenuPos sits 20 units right of the menu root, the same distance that separates MenuOpen
		// from MenuClose.
		main.MenuPos = Obj("MenuPos", main.transform, 20, 0);
		MenuButton open = Button<MenuButton>("MenuOpen", main.transform, 3.5f, 7), close = Button<MenuButton>("MenuClose", main.transform, 23.5f, 7);
		open.Menu = close.Menu = main;
		open.to = close.back = true;
		main.Buttons = new[] { open.GetComponent<SpriteRenderer>(), close.GetComponent<SpriteRenderer>() };
		MuteButton mute = Button<MuteButton>("Mute", main.transform, 20, 4);
		// MuteLabel must stay the first child of Mute, because SoundSources.muteButtons reads it
		// as GetChild(0) near the end of BuildMain.
		Text("MuteLabel", mute.transform, 0, 0, "Music", "Music", "Musik");
		ChangeLanguage language = Button<ChangeLanguage>("Language", main.transform, 20, 2);
		language.gameObject.AddComponent<TextMesh>().text = "English";
		// This button shows its own TextMesh rather than a child label, and its texts follow the
		// English, German order of languageList.
		language.changeOwnText = true;
		language.texts = new[] { "English", "Deutsch" };
		Text("ClearLabel", Button<ClearPlayerPrefs>("ClearProgress", main.transform, 20, 0).transform, 0, 0, "Clear progress", "Clear progress", "Fortschritt löschen");
		Text("TutorialLabel", Button<TutorialIntroButton>("TutorialButton", main.transform, 20, -2).transform, 0, 0, "Tutorial", "Tutorial", "Anleitung");
		Button<GameCenterButton>("GameCenter", main.transform, 20, -4);

		// The in-level menu: opening it pauses the level's time.
		Menu game = gm.GameScreenMenu = Obj("GameScreenMenu", null, 100, 0, -20).AddComponent<Menu>();
		game.MenuPos = Obj("GameMenuPos", game.transform, 20, 0);
		open = Button<MenuButton>("GameMenuOpen", game.transform, 3.5f, 7);
		close = Button<MenuButton>("GameMenuClose", game.transform, 23.5f, 7);
		open.Menu = close.Menu = game;
		// Unlike the star-map menu, both buttons here set stopTime.
		open.to = close.back = open.stopTime = close.stopTime = true;
		ChangePosition layout = open.gameObject.AddComponent<ChangePosition>();
		layout._3zu4 = new Vector3(5, 6, 0);
		layout._2zu3 = new Vector3(4.5f, 6.5f, 0);
		layout._9zu16 = new Vector3(3.5f, 7, 0);
		game.Buttons = new[] { open.GetComponent<SpriteRenderer>(), close.GetComponent<SpriteRenderer>() };
		gm.RestartButton = game.RestartButton = Button<Ingame_RestartSameLevel>("Restart", game.transform, 20, 2).gameObject;
		Button<Ingame_BackToMenu>("BackToMenu", game.transform, 20, -1);
		// Only the restart label goes into textButtons; BackToMenu has no label.
		game.textButtons = new[] { Text("RestartLabel", game.RestartButton.transform, 0, 0, "Restart", "Restart", "Neustart") };

		// Counters: time and steps with the plus button, and the mode counters.
		GUICounter counter = gm.GUICounter = Obj("GUICounter", null, 100, -6.5f, -20).AddComponent<GUICounter>();
		// Each counter gets an empty TextMesh, an icon 0.8 above it and the three flags as given;
		// every call below passes exactly one true.
		Counter Count(string name, Transform parent, float x, float y, bool time, bool steps, bool score)
		{
			GameObject g = Obj(name, parent, x, y);
			g.AddComponent<TextMesh>();
			Sprite(name + " Icon", g.transform, 0, 0.8f);
			Counter c = g.AddComponent<Counter>();
			c.GameManager = gm;
			c.countTime = time;
			c.countSteps = steps;
			c.countScore = score;
			return c;
		}
		// Time sits at x -2 and steps at x 2, matching PositionsShow; PositionsHide keeps the same
		// x and drops each by 4 units.
		Counter timeCounter = Count("TimeCounter", counter.transform, -2, 0, true, false, false), stepsCounter = Count("StepsCounter", counter.transform, 2, 0, false, true, false);
		timeCounter.GUICounter = stepsCounter.GUICounter = counter;
		counter.PlusLineSprite = Sprite("PlusLine", counter.transform, 0, 0.5f).gameObject;
		// Objects lists the two counters and then the plus line.
		counter.Objects = new[] { timeCounter.gameObject, stepsCounter.gameObject, counter.PlusLineSprite };
		counter.PositionsShow = new[] { new Vector2(-2, 0), new Vector2(2, 0) };
		counter.PositionsHide = new[] { new Vector2(-2, -4), new Vector2(2, -4) };
		Ingame_PlusCounter plus = Button<Ingame_PlusCounter>("PlusButton", counter.transform, 0, -1);
		plus.GUICounter = counter;
		counter.PlusSprite = plus.GetComponent<SpriteRenderer>();
		counter.gameObject.SetActive(false);
		// ModeTimeCounter and ModeStepsCounter share the spot (102, 6.5); like the GUICounter
		// above, all three start inactive.
		gm.Counters = new[] { Count("ScoreCounter", null, 98, 6.5f, false, false, true), Count("ModeTimeCounter", null, 102, 6.5f, true, false, false), Count("ModeStepsCounter", null, 102, 6.5f, false, true, false) };
		foreach(Counter c in gm.Counters) c.gameObject.SetActive(false);

		// The award screen and the curtain.
		GUIAwardsAndButtons awards = gm.GUIAwardsPrefab = Obj("AwardScreen", null, 0, -20).AddComponent<GUIAwardsAndButtons>();
		awards.NormalAward = Sprite("NormalAward", awards.transform, -1.5f, 2).gameObject;
		awards.TimeAward = Sprite("TimeAward", awards.transform, 0, 2).gameObject;
		awards.StepsAward = Sprite("StepsAward", awards.transform, 1.5f, 2).gameObject;
		// Three backgrounds at z 0.1 under the three awards' x positions, and a backdrop at z 0.2.
		awards.AwardBackgrounds = new[] { -1.5f, 0, 1.5f }.Select(x => Sprite("AwardBackground", awards.transform, x, 2, 0.1f)).ToArray();
		awards.Background = Sprite("AwardBackdrop", awards.transform, 0, 0, 0.2f);
		awards.NextButton = Button<Ingame_ContinueToNextLevel>("Next", awards.transform, -10, -2).gameObject;
		awards.MenuButton = Button<Ingame_BackToMenu>("Menu", awards.transform, 10, -2).gameObject;
		awards.xPosNextButton = 1.5f;
		awards.xPosMenuButton = -1.5f;
		Prefab(awards);
		Vorhang curtain = gm.VorhangPrefab = Obj("Curtain", null, 0, 0).AddComponent<Vorhang>();
		curtain.Vorhang1Obj = Obj("Curtain1", curtain.transform, -10, 0);
		curtain.Vorhang2Obj = Obj("Curtain2", curtain.transform, -15, 0, 0.1f);
		// Ten parts, five per half: i % 5 * 4 - 8 gives y -8, -4, 0, 4, 8, with i 0 to 4 under
		// Curtain1 and 5 to 9 under Curtain2.
		curtain.VorhangSprites = Enumerable.Range(0, 10).Select(i => Sprite("CurtainPart", (i < 5 ? curtain.Vorhang1Obj : curtain.Vorhang2Obj).transform, 0, i % 5 * 4 - 8)).ToArray();
		// Three renderers: one on each half and one on an edge object 4.5 right of Curtain2.
		curtain.VorhangMats = new Renderer[] { curtain.Vorhang1Obj.AddComponent<Renderer>(), curtain.Vorhang2Obj.AddComponent<Renderer>(), Obj("CurtainEdge", curtain.Vorhang2Obj.transform, 4.5f, 0).AddComponent<Renderer>() };
		curtain.VorhangTimeIn = 0.6f;
		curtain.startPos = new Vector3(0, 0, 5);
		curtain.xIn = 15;
		curtain.xOut = 15;
		curtain.levelNr = Text("CurtainLevelNr", curtain.Vorhang1Obj.transform, 0, 0, "");
		curtain.levelNr.gameObject.SetActive(false);
		Prefab(curtain);

		// Lines, robots and doodads that levels are built from.
		Colors colors = Obj("Colors", null, 0, 0).AddComponent<Colors>();
		colors.colors = new[] { new Color(0.9f, 0.9f, 0.8f), new Color(0.2f, 0.4f, 1), new Color(1, 0.2f, 0.2f), new Color(0.2f, 0.8f, 0.3f),
			new Color(1, 0.6f, 0.1f), new Color(1, 1, 1), new Color(0.1f, 0.1f, 0.1f), new Color(0.6f, 0.3f, 0.9f) };
		colors.arrow = Prefab(Sprite("Arrow", null, 0, 0));
		colors.line = Prefab(Line("Line", 0.3f));
		ObjectsManager objects = Obj("ObjectsManager", null, 0, 0).AddComponent<ObjectsManager>();
		// One robot prefab and one doodad prefab for each colorType from NONE to Violet in enum
		// order; Robots receives them in that order.
		for(colorType c = colorType.NONE; c <= colorType.Violet; c++)
		{
			Item robot = Obj("Robot", null, 0, 0).AddComponent<Item>();
			robot.color = c;
			robot.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1);
			robot.Body = Sprite("Body", robot.transform, 0, 0).gameObject;
			robot.Body.AddComponent<Animator>();
			robot.Shadow = Sprite("Shadow", robot.transform, 0, -0.6f, 0.1f);
			objects.Robots.Add(Prefab(robot));
			Doodads doodad = Obj("Doodad", null, 0, 0).AddComponent<Doodads>();
			doodad.color = c;
			GameObject bush = Sprite("Bush", doodad.transform, 0.8f, 0.8f).gameObject;
			// Only these four colours give their bush an animation component.
			if(c == colorType.Blue) bush.AddComponent<BlueAnimation>();
			if(c == colorType.Red) bush.AddComponent<RedAnimation>();
			if(c == colorType.Green) bush.AddComponent<GreenAnimation>();
			if(c == colorType.Orange) bush.AddComponent<OrangeAnimation>();
			// Reflection finds the public field named after the colour plus "Doodads", such as
			// BlueDoodads. ObjectsManager therefore needs one such field for every colour in the
			// loop; otherwise GetField gives null and SetValue throws.
			typeof(ObjectsManager).GetField(c + "Doodads").SetValue(objects, new List<Doodads> { Prefab(doodad) });
		}

		// The star map: tutorial levels, three planets, a formation and the random mode.
		GameProgress progress = Obj("GameProgress", null, 0, 0).AddComponent<GameProgress>();
		// Award sprites in the order Finished, Time, Steps.
		progress.AwardsForLevels = new[] { "Finished", "Time", "Steps" }.Select(n => new Sprite { name = "Award " + n }).ToArray();
		progress.PlanetsLine = Prefab(Line("PlanetLine", 0.2f));
		progress.PlanetLinesFolder = Obj("PlanetLines", null, 0, 0);
		progress.PlanetNrPrefab = Prefab(Text("PlanetNr", null, 0, 0, ""));
		progress.lastPlanetArrow = Sprite("LastPlanetArrow", null, 0, 0).gameObject;
		// One planet prefab and one lock prefab are shared by every LevelSelect.
		GameObject planet = Prefab(Sprite("Planet", null, 0, 0).gameObject), locked = Prefab(Sprite("Lock", null, 0, 0).gameObject);
		LevelSelect Planet(string name, float x, float y, LevelManager level, int number)
		{
			// Planets are 2 by 2 buttons placed in world space, since their parent is null.
			LevelSelect select = Button<LevelSelect>(name, null, x, y, 0, 2, 2);
			select.Level = level;
			select.LevelNumber = number;
			select.PlanetPrefab = planet;
			select.LockedObj = locked;
			select.counterType = counterType.Both;
			select.timeFaktor = 5;
			select.stepsFaktor = 2;
			// Three award slots at x -0.7, 0 and 0.7 below the planet; their sprites are cleared,
			// so Game.Look skips them.
			select.AwardPlaces = new[] { -0.7f, 0, 0.7f }.Select(ax => Sprite("AwardPlace", select.transform, ax, -1.2f)).ToArray();
			foreach(SpriteRenderer place in select.AwardPlaces) place.sprite = null;
			progress.LevelButtons.Add(select);
			return select;
		}
		LevelSelect tutorial1 = Planet("Tutorial 1", -150, 30, Level("Tutorial Level 1", Triangle, new[] { 1, 0, 2 }, Tutorial(false)), 0);
		LevelSelect tutorial2 = Planet("Tutorial 2", -146, 30, Level("Tutorial Level 2", Triangle, new[] { 1, 2, 0 }, Tutorial(true)), 0);
		// Both tutorials pass through Planet, but only the first stays in LevelButtons; the second
		// is reached through nextTutorial.
		progress.LevelButtons.Remove(tutorial2);
		tutorial1.Level.tutorialSequence.nextTutorial = tutorial2;
		tutorial2.Level.isLastTutorial = true;
		foreach(LevelSelect t in new[] { tutorial1, tutorial2 })
		{
			t.isTutorial = true;
			t.showAwards = false;
			t.counterType = counterType.None;
			t.customLevelName = "?";
		}
		// intro was set by BuildStart; this line throws if that scene was never built.
		intro.TutorialLevel = tutorial1;
		// The layout arrays have one entry per base: three for Triangle and four for Square.
		LevelManager level1 = Level("Level 1", Triangle, new[] { 1, 2, 0 }), level2 = Level("Level 2", Square, new[] { 3, 0, 1, 2 });
		LevelSelect planet1 = Planet("Level 1", -1.5f, 0, level1, 1), planet2 = Planet("Level 2", 1.5f, 5, level2, 2);
		LevelManager level3 = Level("Level 3", Triangle, new[] { 2, 0, 1 });
		LevelSelect planet3 = Planet("Level 3", -1, 10, level3, 3);
		// Level 1 is the only level marked unlocked here; UnlockOnSuccess chains 1 to 2 and 2 to
		// 3.
		planet1.unlocked = true;
		planet1.UnlockOnSuccess = new[] { planet2 };
		planet2.UnlockOnSuccess = new[] { planet3 };
		planet2.customLevelName = "Mars";
		planet3.dropItems = true;
		FormationCheck formation = Obj("Formation", null, 2.5f, 10).AddComponent<FormationCheck>();
		formation.TextObj = formation.gameObject.AddComponent<TextMesh>();
		formation.Name = "Triangle";
		formation.neededLevels = new[] { planet1, planet2, planet3 };
		progress.Formations = new[] { formation };

		ModeSelect Mode(string name, float y, counterType type)
		{
			ModeSelect mode = Button<ModeSelect>(name, null, 0, y, 0, 2, 2);
			// Random levels are drawn from levels 1 and 3 only.
			mode.RandomLevels = new[] { level1, level3 };
			mode.counterType = type;
			mode.QuestionMark = Sprite("QuestionMark", mode.transform, 0, 0, -0.1f).gameObject;
			return mode;
		}
		// The random mode button is at y 113, the value also used in the camera's Borders.
		ModeSelect random = gm.RandomMode = progress.RandomMode = Mode("RandomMode", 113, counterType.Both);
		random.RandomMode = true;
		// The random mode starts with its question mark hidden and gets a lock sprite instead.
		random.QuestionMark.SetActive(false);
		random.Lock = Sprite("RandomLock", random.transform, 0, 0, -0.1f).gameObject;
		ModeSelect scoreMode = Mode("ScoreMode", 17, counterType.TimeAndScore);
		scoreMode.unlocked = true;
		ScoreMenu score = scoreMode.ScoreMenu = Obj("ScoreMenu", null, 100, 0, -15).AddComponent<ScoreMenu>();
		score.Current = Text("Current", score.transform, 0, 2, "");
		score.Best = Text("Best", score.transform, 0, 0.5f, "");
		score.TextMeshes = new[] { score.Current, score.Best, Text("BestLabel", score.transform, -2, 0.5f, "Best") };
		score.Buttons = new[] { Button<Ingame_BackToMenu>("ScoreBack", score.transform, 0, -2).GetComponent<SpriteRenderer>() };
		Prefab(score);
		GoToRandomModeButton toRandom = gm.GoToRandomButton = Button<GoToRandomModeButton>("GoToRandom", null, 3, -5);
		toRandom.sprite = toRandom.GetComponent<SpriteRenderer>();
		toRandom.gameObject.SetActive(false);

		// Decorations.
		comets cometGroup = Obj("Comets", null, 0, 0).AddComponent<comets>();
		// Comets at x -3, 0, 3 and y 0, 3, 6, z 1, all made inactive below.
		cometGroup.cometsGrp = new[] { -3, 0, 3 }.Select(x => Sprite("Comet", cometGroup.transform, x, 3 + x, 1).gameObject).ToArray();
		foreach(GameObject comet in cometGroup.cometsGrp) comet.SetActive(false);
		GameObject alien = Sprite("Alien", null, 3, 2).gameObject;
		alien.AddComponent<Animator>();
		alien.AddComponent<AnimationDelay>();

		// Sound and languages.
		SoundSources sound = Obj("SoundSources", null, 0, 0).AddComponent<SoundSources>();
		sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
		sound.effectsSource = sound.gameObject.AddComponent<AudioSource>();
		sound.musicTracks = new List<AudioClip> { Clip("Track 1", 90), Clip("Track 2", 80), Clip("Track 3", 70) };
		sound.starmapClip = Clip("Star map", 60);
		sound.tutorialClip = Clip("Tutorial", 60);
		sound.musicVolume = 0.5f;
		sound.muteButtons = new[] { mute.transform.GetChild(0).GetComponent<TextMesh>() };
		sound.muteButtonSprites = new[] { mute.GetComponent<SpriteRenderer>() };
		SoundEffects effects = Obj("SoundEffects", null, 0, 0).AddComponent<SoundEffects>();
		effects.AudioSource = effects.gameObject.AddComponent<AudioSource>();
		// Every public AudioClip field gets a one-second clip named after the field; the array
		// fields, of type AudioClip[], don't match and are filled below.
		foreach(var f in typeof(SoundEffects).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(effects, Clip(f.Name, 1));
		effects.buttonSounds = new[] { Clip("Button 1", 1), Clip("Button 2", 1) };
		effects.Awards = new[] { Clip("Award 1", 1), Clip("Award 2", 1), Clip("Award 3", 1) };
		effects.keys = new[] { Clip("Key 1", 1), Clip("Key 2", 1), Clip("Key 3", 1) };
		LanguageManager languages = Obj("LanguageManager", null, 0, 0).AddComponent<LanguageManager>();
		// English then German, the same order as the language strings passed to Text and the
		// ChangeLanguage texts.
		languages.languageList = new[] { SystemLanguage.English, SystemLanguage.German };
		// Taken last, so it holds every ChangeText made since BuildStart reset the list.
		languages.TextsToChange = labels.ToArray();
	}

	static LineRenderer Line(string name, float alpha)
	{
		LineRenderer line = Obj(name, null, 0, 0).AddComponent<LineRenderer>();
		// The Line component gets full white and a faded copy with the given alpha: 0.3 for colour
		// lines, 0.2 for planet lines.
		Line fade = line.gameObject.AddComponent<Line>();
		fade.color = Color.white;
		fade.faded = new Color(1, 1, 1, alpha);
		return line;
	}

	// Base colours and places, then links: from, to, line colour, one way.
	static readonly (colorType, float, float)[] Triangle = { (colorType.NONE, 0, 2), (colorType.Blue, -2, -1.5f), (colorType.Red, 2, -1.5f) };
	/// <summary>
	/// All three pairs are linked both ways with no line colour.
	/// </summary>
	static readonly (int, int, colorType, bool)[] triangleLinks = { (0, 1, colorType.NONE, false), (0, 2, colorType.NONE, false), (1, 2, colorType.NONE, false) };
	static readonly (colorType, float, float)[] Square = { (colorType.NONE, 0, 3), (colorType.Blue, -2.5f, 0), (colorType.Red, 2.5f, 0), (colorType.Green, 0, -3) };
	/// <summary>
	/// (1, 3, Blue) is the only coloured link, and (2, 3, NONE, true) is the only one-way link:
	/// base 2 lists base 3, but base 3 does not list base 2.
	/// </summary>
	static readonly (int, int, colorType, bool)[] squareLinks = { (0, 1, colorType.NONE, false), (0, 2, colorType.NONE, false), (1, 3, colorType.Blue, false), (2, 3, colorType.NONE, true), (1, 2, colorType.NONE, false) };

	/// <summary>A level prefab: bases sorted by colour, their links, and the layout of the robots.</summary>
	static LevelManager Level(string name, (colorType color, float x, float y)[] places, int[] layout, Tutorial tutorial = null)
	{
		// Links are picked by count alone: three places use the triangle links, and any other
		// count uses the square links.
		var links = places.Length == 3 ? triangleLinks : squareLinks;
		// A tutorial level puts its LevelManager on the Tutorial's own object, which is then
		// renamed, so pages and bases share one root.
		LevelManager level = (tutorial != null ? tutorial.gameObject : Obj(name, null, 0, 0)).AddComponent<LevelManager>();
		level.gameObject.name = name;
		// Bases keep the order of places, so the indices in the link tables refer to that order.
		level.Bases = places.Select(p => Obj("Base", level.transform, p.x, p.y).AddComponent<Base>()).ToList();
		for(int i = 0; i < places.Length; i++)
		{
			level.Bases[i].color = places[i].color;
			level.Bases[i].gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Base" };
			// A base's links are those starting at it plus those ending at it that are not
			// one-way, in table order. For square base 2 that is (0, 2), (2, 3) and (1, 2), giving
			// bases 0, 3 and 1.
			var own = links.Where(l => l.Item1 == i || (l.Item2 == i && !l.Item4)).ToArray();
			level.Bases[i].connectionsToBases = own.Select(l => level.Bases[l.Item1 == i ? l.Item2 : l.Item1]).ToArray();
			// basesColor runs parallel to connectionsToBases, but only when a link is coloured:
			// square base 1 gets connections 0, 3, 2 and colours NONE, Blue, NONE, while base 0
			// gets an empty array.
			level.Bases[i].basesColor = own.Any(l => l.Item3 != colorType.NONE) ? own.Select(l => l.Item3).ToArray() : new colorType[0];
		}
		level.ItemLayout = layout.ToList();
		// isTutorial and tutorialSequence both follow whether a Tutorial was passed.
		level.isTutorial = tutorial != null;
		level.tutorialSequence = tutorial;
		return Prefab(level);
	}

	/// <summary>A tutorial level's pages: the second lets the player move; a closing page follows the solution.</summary>
	static Tutorial Tutorial(bool last)
	{
		Tutorial tutorial = Obj("Tutorial", null, 0, 0).AddComponent<Tutorial>();
		// Only the first page's text depends on last; both levels share the second page.
		tutorial.sequences = new[] {
			Page("Page 1", tutorial.transform, 0, 4.3f, last ? "Every step counts." : "Each robot wants its own colour.", last ? "Jeder Schritt zählt." : "Jeder Roboter will seine eigene Farbe."),
			Page("Page 2", tutorial.transform, 0, 4.3f, "Now tap a robot next to the free base.", "Tippe jetzt einen Roboter neben der freien Basis an.") };
		tutorial.sequences[1].allowPlay = true;
		// The closing page is kept apart in lastSeq, not in sequences.
		tutorial.lastSeq = Page("Done", tutorial.transform, 0, 4.3f, "Well done!", "Gut gemacht!");
		// The PageNext button keeps the default 1.5 by 1 collider at (3, -6).
		Button<Ingame_TextNextButton>("PageNext", tutorial.transform, 3, -6);
		return tutorial;
	}
}
