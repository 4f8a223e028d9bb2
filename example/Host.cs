// The start's side of the host: its options, the typed commands as input, and the text screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	// a fresh player with the options given, showing scene 0
	public static void Start(params string[] args)
	{
		// Invariant culture makes float.Parse in commands and the ToString formats in printed
		// lines use a dot as the decimal separator on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The static defaults are reset here before the options are read, so each option below
		// overrides a known value; the random seed is 0 unless --seed gives another.
		PlayerLoop.Reset();
		KongregateAPI.isKongregate = false;
		UnityEngine.Random.InitState(0);
		Scenes.dev = false;
		Scenes.sponsor = Scenes.googlePlay = true;
		Application.isMobilePlatform = Application.isWebPlayer = false;
		Application.absoluteURL = "";
		Screen.width = 800;
		Screen.height = 600;
		// Options with a value take the next argument through ++i, so "--seed 7" uses two entries;
		// a missing value throws IndexOutOfRangeException and an unknown option throws
		// ArgumentException.
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--seed": UnityEngine.Random.InitState(int.Parse(args[++i])); break;
				case "--prefs": PlayerPrefs.Load(args[++i]); break;
				case "--mobile": Application.isMobilePlatform = true; break;
				case "--web": Application.isWebPlayer = true; Application.absoluteURL = args[++i]; break;
				case "--dev": Scenes.dev = true; break;
				case "--no-sponsor": Scenes.sponsor = false; break;
				case "--no-googleplay": Scenes.googlePlay = false; break;
				default: throw new ArgumentException("unknown option " + args[i]);
			}
		}
		// The scene builders read Scenes.dev, sponsor and googlePlay, so those are set before any
		// scene is registered or loaded.
		Scenes.Register();
		PlayerLoop.LoadLevel(0);
	}

	public static void Run(string line)
	{
		// Text after the first '#' is dropped and runs of spaces collapse, so an empty or
		// comment-only line does nothing.
		string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		switch (w[0])
		{
			case "wait":
				// Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames, "wait
				// 0.005" rounds 0.3 down to none, and a bare "wait" runs one.
				Frames(w.Length > 1 ? (int)Math.Round(float.Parse(w[1]) * 60) : 1);
				break;
			case "point":
				var grid = GameObject.FindGameObjectWithTag("Grid").transform;
				// Grid rows count downward, so "point 3 2" aims at local (3, -2), the cell
				// PrintGrid shows in row 2, column 3; the point goes through the grid transform to
				// world space, then through the main camera to screen pixels.
				Input.mousePosition = Camera.main.WorldToScreenPoint(grid.TransformPoint(new Vector3(int.Parse(w[1]), -int.Parse(w[2]))));
				break;
			case "click":
			case "rclick":
				// Button 0 is the left button and 1 the right; the press and the release each get
				// a frame of their own.
				int button = w[0] == "click" ? 0 : 1;
				Input.mouseDown[button] = true;
				Frames(1);
				Input.mouseUp[button] = true;
				Frames(1);
				break;
			case "key":
				// The word must name a KeyCode member exactly, or Enum.Parse throws.
				Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
				Frames(1);
				break;
			case "drag":
				// One touch carrying the given movement, held for one frame.
				Input.touches.Add(new Touch { deltaPosition = new Vector2(float.Parse(w[1]), float.Parse(w[2])) });
				Frames(1);
				break;
			case "press":
				Press(w[1]);
				break;
			case "send":
				var target = Find(w[1]);
				// The words after the method name are joined back with single spaces into one
				// string argument.
				if (target)
					target.SendMessage(w[2], string.Join(" ", w.Skip(3)));
				else
					PlayerLoop.Print("no object " + w[1]);
				break;
			case "screen":
				// The camera's pixel mapping depends on the screen size, so later point commands
				// land on different pixels.
				Screen.width = int.Parse(w[1]);
				Screen.height = int.Parse(w[2]);
				break;
			case "show":
				Show();
				break;
			default:
				PlayerLoop.Print("unknown command " + w[0]);
				break;
		}
	}

	static void Frames(int count)
	{
		// Each frame advances a fixed 1/60 second.
		for (int i = 0; i < count; i++)
			PlayerLoop.Frame(1 / 60f);
	}

	/// <summary>
	/// The object itself comes first, then each active child's subtree in child order; an inactive
	/// child hides everything below it, but the starting object is included whatever its own state.
	/// </summary>
	static IEnumerable<GameObject> Active(GameObject go) =>
		new[] { go }.Concat(go.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).SelectMany(t => Active(t.gameObject)));

	// the active objects, depth first
	static IEnumerable<GameObject> Shown() => PlayerLoop.Roots().SelectMany(Active);

	/// <summary>
	/// Where names repeat, the first one in depth-first order wins.
	/// </summary>
	public static GameObject Find(string name) => Shown().FirstOrDefault(o => o.name == name);

	// the control is pointed at, then clicked
	static void Press(string name)
	{
		// Only objects with a Button or Toggle qualify, so a label of the same name is passed
		// over.
		var go = Shown().FirstOrDefault(o => o.name == name && (o.GetComponent<Button>() || o.GetComponent<Toggle>()));
		var button = go ? go.GetComponent<Button>() : null;
		// A disabled Button is reported and not clicked; a Toggle has no such check.
		if (!go || button && !button.enabled)
		{
			PlayerLoop.Print((go ? "disabled " : "no control ") + name);
			return;
		}
		// The highlight comes first, as a hover would before a click.
		go.GetComponent<ButtonAudio>()?.OnHighlighted();
		if (button)
		{
			button.onClick?.Invoke();
		}
		else
		{
			var toggle = go.GetComponent<Toggle>();
			// The value flips before the listener runs, so the listener receives the new state.
			toggle.isOn = !toggle.isOn;
			toggle.onValueChanged?.Invoke(toggle.isOn);
		}
		Frames(1);
	}

	static void Show()
	{
		PlayerLoop.Print("scene " + PlayerLoop.sceneName + " " + Time.time.ToString("0.##"));
		var gridObject = GameObject.FindGameObjectWithTag("Grid");
		if (gridObject)
			PrintGrid(gridObject.GetComponent<Grid>());
		foreach (var root in PlayerLoop.Roots())
			Describe(root, 0, gridObject);
	}

	static void PrintGrid(Grid grid)
	{
		var rows = new char[grid.gridY][];
		for (int r = 0; r < grid.gridY; r++)
		{
			rows[r] = new char[grid.gridX];
			for (int c = 0; c < grid.gridX; c++)
			{
				var cell = grid.GetCellAt(c, -r);
				// The checks go in order: no cell ' ', locked 'L', off '.', line preview '*',
				// otherwise '#'; so a locked cell shows 'L' even when it is on.
				rows[r][c] = !cell ? ' ' : cell.isLocked ? 'L' : !cell.isOn ? '.' : cell.isLinePreview ? '*' : '#';
			}
		}
		var piece = grid.GetComponent<TetronimoPlacer>().curPiece;
		if (piece)
		{
			foreach (Transform cell in piece.transform)
			{
				// Each piece cell is taken into grid space and rounded to the nearest cell: local
				// (2.1, -2.9) gives column 2, row 3. Cells off the board are skipped, and 'o' or
				// 'x' replaces the board mark.
				Vector3 p = grid.transform.InverseTransformPoint(cell.position);
				int c = (int)Math.Round(p.x), r = (int)Math.Round(-p.y);
				if (c >= 0 && c < grid.gridX && r >= 0 && r < grid.gridY)
					rows[r][c] = piece.isValid ? 'o' : 'x';
			}
		}
		foreach (var row in rows)
			PlayerLoop.Print(new string(row));
	}

	// one line an object: what a player sees of it
	static void Describe(GameObject go, int depth, GameObject grid)
	{
		var line = new List<string> { new string(' ', 2 * depth) + go.name };
		var text = go.GetComponent<Text>();
		if (text)
			line.Add("\"" + text.text + "\"" + (text.color.a < 1 ? " alpha " + text.color.a.ToString("0.##") : ""));
		var image = go.GetComponent<Image>();
		if (image)
			line.Add("fill " + image.fillAmount.ToString("0.##"));
		var toggle = go.GetComponent<Toggle>();
		if (toggle)
			line.Add(toggle.isOn ? "on" : "off");
		var button = go.GetComponent<Button>();
		if (button && !button.enabled)
			line.Add("disabled");
		var animator = go.GetComponent<Animator>();
		if (animator)
			line.Add("[" + animator + "]");
		var audio = go.GetComponent<AudioSource>();
		if (audio)
			line.Add("volume " + audio.volume.ToString("0.##"));
		var camera = go.GetComponent<Camera>();
		if (camera)
			line.Add("size " + camera.orthographicSize);
		var rect = go.transform as RectTransform;
		if (rect)
			line.Add("width " + rect.width.ToString("0.#"));
		var renderer = go.GetComponent<Renderer>();
		if (renderer is SpriteRenderer sprite)
			line.Add("colour " + sprite.color + " at " + go.transform.position);
		else if (renderer)
			line.AddRange(renderer.material.values.Select(v => v.Key + " " + (v.Value is float f ? f.ToString("0.##") : v.Value)));
		PlayerLoop.Print(string.Join(" ", line));
		// The grid's children are not listed because PrintGrid already drew them; the grid's own
		// line still prints.
		if (go != grid)
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					Describe(child.gameObject, depth + 1, grid);
	}
}
