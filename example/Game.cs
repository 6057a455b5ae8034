/*
 * Plays the game from text commands: Start resets the host, points PlayerPrefs at a file,
 * registers the scenes and loads "start", and Run then dispatches each command line. Actions set
 * mouse or key state on Input and then advance Host.Frame by the fixed Step. Tap, Drag, Look and
 * Find map between world and screen through Camera.main. Argument, format and invalid-operation
 * errors come back as the reply text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game: starts the "start" scene, runs frames with a fixed step, and
/// turns commands into mouse and key input.
/// </summary>
public static class Game
{
	/// <summary>
	/// Seconds advanced by each Host.Frame call made here: Wait(1) runs 30 frames, a tap takes two
	/// and a drag twelve.
	/// </summary>
	public const float Step = 1 / 30f;

	public static void Start(string prefsPath = "PlayerPrefs.prefs")
	{
		Host.Reset();
		PlayerPrefs.FilePath = prefsPath;
		Scenes.Register();
		Host.LoadScene("start");
	}

	/// <summary>Runs one command and returns what it has to say.</summary>
	public static string Run(string line)
	{
		// Splits at the first space only, so "tap Level 1" gives the name "Level 1" with its space
		// kept; a line with no space gives an empty argument.
		string[] parts = line.Trim().Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		try
		{
			switch(parts[0])
			{
				case "tap": return Tap(arg);
				case "drag": return Drag(Number(arg));
				case "key" when arg == "escape": Input.PressKey(KeyCode.Escape); Host.Frame(Step); return "key escape";
				case "wait": Wait(Number(arg)); return "waited " + arg + " s";
				case "look": return Look();
				case "quit": Host.quit = true; return "quit";
				default: return "commands: tap NAME, drag DY, key escape, wait SECONDS, look, quit";
			}
		}
		catch(Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException)
		{
			return e.Message;
		}
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same under any locale; an empty or non-numeric
	/// argument throws FormatException, which Run reports.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Wait(float seconds)
	{
		// The half-step margin absorbs float drift in t: for 1 second, t runs 0, 1/30, ... 29/30,
		// giving exactly 30 frames, and a request of half a step or less runs none.
		for(float t = 0; t < seconds - Step / 2; t += Step) Host.Frame(Step);
	}

	public static T Get<T>() => Host.Objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

	/// <summary>
	/// Among active objects with this exact name, on-screen ones come first; OrderBy is stable, so
	/// ties keep host order. Returns null when none match, which Tap turns into an error.
	/// </summary>
	public static GameObject Find(string name) =>
		Host.Objects.Where(g => g.name == name && g.activeInHierarchy).OrderBy(g => OnScreen(g) ? 0 : 1).FirstOrDefault();

	static bool OnScreen(GameObject g)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	/// <summary>Presses and releases over the middle of the part of the object's collider that is on screen.</summary>
	public static string Tap(string name)
	{
		GameObject target = Find(name) ?? throw new ArgumentException("nothing called " + name);
		BoxCollider box = target.GetComponent<BoxCollider>() ?? throw new ArgumentException(name + " can't be tapped");
		Camera cam = Camera.main;
		Vector3 center = box.transform.position + Vector3.Scale(box.center, box.transform.lossyScale), half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
		Vector3 lo = cam.WorldToScreenPoint(center - half), hi = cam.WorldToScreenPoint(center + half);
		// Clips the projected box to the screen: with lo.x = -100, hi.x = 300 and an 800-wide
		// screen, x0 = 0 and x1 = 300, so the tap lands at x 150.
		float x0 = Math.Max(lo.x, 0), x1 = Math.Min(hi.x, Screen.width), y0 = Math.Max(lo.y, 0), y1 = Math.Min(hi.y, Screen.height);
		if(x0 > x1 || y0 > y1) throw new ArgumentException(name + " is not on screen");
		Vector3 point = new Vector3((x0 + x1) / 2, (y0 + y1) / 2, 0);
		Input.SetMouse(point, true, true, false);
		Host.Frame(Step);
		Input.SetMouse(point, false, false, true);
		Host.Frame(Step);
		return "tapped " + name;
	}

	/// <summary>Presses where only the star map's own collider is hit, and moves the pointer dy world units up.</summary>
	public static string Drag(float dy)
	{
		Camera cam = Camera.main;
		SmoothFollow map = Get<SmoothFollow>();
		// Tries 81 points on a grid at tenths of the screen, column by column. It keeps the first
		// point whose ray's nearest hit is the SmoothFollow object's own collider. Vector3.zero
		// means no point was found, and no grid point can equal it on a screen of positive size.
		Vector3 start = Enumerable.Range(1, 9).SelectMany(i => Enumerable.Range(1, 9).Select(j => new Vector3(Screen.width * i / 10f, Screen.height * j / 10f, 0)))
			.FirstOrDefault(p => Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit) && hit.collider.gameObject == map.gameObject);
		if(start == Vector3.zero) throw new InvalidOperationException("the star map can't be dragged here");
		// An orthographic camera shows 2 × orthographicSize world units of height, so dy = 4 with
		// size 8 on a 600-pixel screen gives 4 / 16 × 600 = 150 pixels.
		float pixels = dy / (2 * cam.orthographicSize) * Screen.height;
		Input.SetMouse(start, true, true, false);
		Host.Frame(Step);
		for(int i = 1; i <= 10; i++)
		{
			Input.SetMouse(start + new Vector3(0, pixels * i / 10, 0), false, true, false);
			Host.Frame(Step);
		}
		Input.SetMouse(start + new Vector3(0, pixels, 0), false, false, true);
		Host.Frame(Step);
		return "dragged " + dy;
	}

	/// <summary>The visible sprites, texts and lines in the camera's view, with names and positions.</summary>
	public static string Look()
	{
		StringBuilder s = new StringBuilder("camera at " + Camera.main.transform.position);
		foreach(GameObject g in Host.Objects.Where(g => g.activeInHierarchy && OnScreen(g)))
		{
			Vector2 p = g.transform.position;
			string name = g.transform.parent ? g.transform.parent.name + "/" + g.name : g.name;
			if(g.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.sprite && r.enabled && r.color.a > 0.05f)
				s.Append("\n  sprite ").Append(name).Append(r.sprite.name != g.name ? " [" + r.sprite.name + "]" : "").Append(" at ").Append(p);
			if(g.GetComponent<TextMesh>() is TextMesh t && t.text != "" && t.color.a > 0.05f)
				s.Append("\n  text ").Append(name).Append(" \"").Append(t.text.Replace("\n", " ")).Append("\" at ").Append(p);
			if(g.GetComponent<LineRenderer>() is LineRenderer l && l.startColor.a > 0.05f)
				s.Append("\n  line ").Append(name).Append(" from ").Append((Vector2)l.positions[0]).Append(" to ").Append((Vector2)l.positions[1]);
		}
		return s.ToString();
	}
}
