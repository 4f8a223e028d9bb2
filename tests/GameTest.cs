using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player as the start does: scene 0, no saves, seed 1, typed commands.
public abstract class GameTest
{
	readonly StringWriter printed = new StringWriter();

	protected string Output => printed.ToString();
	protected static Grid grid => Object.FindObjectOfType<Grid>();
	protected static TetronimoPlacer placer => Object.FindObjectOfType<TetronimoPlacer>();
	protected static ScoreManager score => Object.FindObjectOfType<ScoreManager>();

	protected void Start(params string[] options)
	{
		PlayerLoop.output = printed;
		Host.Start(new[] { "--seed", "1" }.Concat(options).ToArray());
	}

	protected static void Run(params string[] commands)
	{
		foreach (var command in commands)
			Host.Run(command);
	}

	// from the start through the menu into a game of that mode, its tutorial done unless asked
	protected void Play(GameMode mode = GameMode.Normal, bool tutorial = false, params string[] options)
	{
		Start(options);
		PlayerPrefs.SetInt("GameModeUnlocked" + (int)mode, 1);
		if (!tutorial)
			PlayerPrefs.SetInt("DidTutorial" + (int)mode, 1);
		Run("wait 2.2", "press " + new[] { "NormalButton", "SpeedButton", "SurvivalButton" }[(int)mode], "wait 0.6");
	}

	protected static GameObject Find(string name) => Host.Find(name);
	protected static string Text(string name) => Find(name).GetComponent<Text>().text;
	protected static GridCell Cell(int c, int r) => grid.GetCellAt(c, -r);

	// the grid cells, as column and row, under the current piece
	protected static (int, int)[] PieceCells() => placer.curPiece.transform.Cast<Transform>()
		.Select(t => grid.transform.InverseTransformPoint(t.position))
		.Select(p => ((int)Mathf.Round(p.x), (int)Mathf.Round(-p.y))).ToArray();

	protected static void Fill(System.Func<int, int, bool> where)
	{
		for (int c = 0; c < 8; c++)
			for (int r = 0; r < 8; r++)
				if (where(c, r))
					Cell(c, r).ToggleOn(0);
	}

	// fills the rest of the lines the piece at column, row lies in, as asked
	protected static (int, int)[] PointAndFill(int c, int r, System.Func<int, int, bool> where)
	{
		Run($"point {c} {r}", "wait");
		var piece = PieceCells();
		Fill((x, y) => where(x, y) && !piece.Contains((x, y)));
		return piece;
	}

	protected int Count(string line) => Output.Split('\n').Count(l => l.Trim() == line);
}
