/*
 * Exercises the game's rules through scripted input: each test starts play, drives clicks, keys
 * and waits through Run, then checks score, PlayerPrefs, cell state, sounds and UI text. Helpers
 * such as Play, Cell, Fill and Text come from GameTest.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The rules play rests on, and their edges.
public class RuleTests : GameTest
{
	[Fact]
	public void RowAndColumnClearTogetherAndUnlockOnlyNeighbours()
	{
		Play();
		PointAndFill(3, 6, (c, r) => r == 6 || c == 3);
		Cell(0, 5).Lock();
		Cell(0, 4).Lock();
		Run("click");
		// One placement adds 25, as the later tests show, and clearing row 6 and column 3 at once
		// adds 2 * 2 * 100, so the total is 425.
		Assert.Equal(25 + 2 * 2 * 100, score.curScore);
		Assert.Contains("sound LineClearDouble", Output);
		Assert.Equal(2, Object.FindObjectsOfType(typeof(LineClearEffect)).Length);
		// Cell (0, 5) touches the cleared row 6 and unlocks, but (0, 4) is one row further away
		// and stays locked.
		Assert.False(Cell(0, 5).isLocked);
		Assert.True(Cell(0, 4).isLocked);
		Assert.All(Enumerable.Range(0, 8), i => Assert.False(Cell(i, 6).isOn || Cell(3, i).isOn));
	}

	[Fact]
	public void CanFitOnGridTriesEveryRotation()
	{
		Play();
		Run("point 3 3", "wait", "rclick");
		var hole = PieceCells();
		Run("key X", "key X", "key X", "point 0 0", "wait");
		var rotation = placer.curPiece.transform.localRotation;
		// Every cell outside the piece's first footprint is filled, so only that orientation fits,
		// and the check must try rotations and then restore the current one.
		Fill((c, r) => !hole.Contains((c, r)));
		Assert.True(placer.curPiece.CanFitOnGrid(grid));
		Assert.Equal(rotation, placer.curPiece.transform.localRotation);
		// The hole's backgrounds stay white, so the fit check leaves no highlight behind.
		Assert.All(hole, p => Assert.Equal(Color.white, Cell(p.Item1, p.Item2).bg.GetComponent<SpriteRenderer>().color));
		Run("point 3 3", "wait");
		Assert.False(placer.curPiece.isValid);
	}

	[Fact]
	public void PlacementRefusedOnLockedCellAndOffTheBoard()
	{
		Play();
		Cell(3, 3).Lock();
		Run("point 3 3", "wait", "click", "point 7 3", "wait", "click");
		Assert.Equal(0, score.curScore);
		Assert.Equal(2, Count("sound PiecePlacedInvalid"));
		Assert.False(Cell(7, 3).isOn);
	}

	[Fact]
	public void PocketRefusedWhilePlacementLocked()
	{
		Play(tutorial: true);
		Run("click", "wait", "point 3 6", "wait", "click", "wait");
		Assert.True(placer.placeLocked);
		Run("key Space");
		Assert.Equal(-1, Object.FindObjectOfType<Pocket>().pocketedIndex);
	}

	[Fact]
	public void UnlocksOnlyInTheirOwnMode()
	{
		Play();
		// With 49975 already scored, one placement reaches 50000, but the unlock is saved only in
		// Speed mode.
		score.curScore = 49975;
		Run("point 3 6", "wait", "click");
		Assert.Equal(0, PlayerPrefs.GetInt("GameModeUnlocked2"));
		Play(GameMode.Speed);
		score.curScore = 49975;
		Run("point 3 6", "wait", "click");
		Assert.Equal(1, PlayerPrefs.GetInt("GameModeUnlocked2"));
	}

	[Fact]
	public void HighScoreKeptPerMode()
	{
		Play();
		PlayerPrefs.SetInt("HighScore0", 100);
		Run("point 3 6", "wait", "click");
		Assert.Equal(100, PlayerPrefs.GetInt("HighScore0"));
		Assert.Equal(0, PlayerPrefs.GetInt("HighScore1"));
		Run("press PauseButton", "wait 0.5", "press EndGameButton", "wait 2");
		Assert.Equal("100", Text("Best"));
		Assert.Equal("25", Text("Score"));
	}

	[Fact]
	public void TogglePauseIgnoredDuringTransition()
	{
		Play();
		// The second press lands mid-transition and is ignored, so the game ends paused.
		Run("press PauseButton", "press PauseButton", "wait 0.5");
		var pause = Object.FindObjectOfType<PauseManager>();
		Assert.True(pause.isPaused);
		Assert.Equal("Paused", pause.GetComponent<Animator>().state);
	}

	[Fact]
	public void SiteLockWantsTheHostToEndWithTheSite()
	{
		// This host ends with ".example.org" rather than the site, so play never reaches the menu.
		Start("--web", "https://kongregate.com.example.org/x");
		Run("wait 4.2");
		Assert.Equal("MainMenuScene", PlayerLoop.sceneName);
		Assert.Null(Find("Menu"));
	}

	[Fact]
	public void UnknownModeHasNoName()
	{
		Start();
		// Mode 5 has no name, so the mode label is blank and the best score shows 0.
		PlayerPrefs.SetInt("CurGameMode", 5);
		Application.LoadLevel("GameOverScene");
		Run("wait", "wait");
		Assert.Equal("", Text("Mode"));
		Assert.Equal("0", Text("Best"));
	}
}
