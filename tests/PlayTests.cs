using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// What a player does, driven as a player drives the start.
public class PlayTests : GameTest
{
	[Fact]
	public void PlacePiece()
	{
		Play();
		Run("point 3 6", "wait");
		Assert.Equal(new Vector3(3, -6), placer.curPiece.transform.localPosition);
		var piece = PieceCells();
		var first = placer.curPiece;
		Run("click");
		Assert.All(piece, p => Assert.True(Cell(p.Item1, p.Item2).isOn));
		Assert.Equal(25, score.curScore);
		Assert.True(placer.curPiece && placer.curPiece != first);
		Run("wait", "click");
		Assert.Equal(25, score.curScore);
		Assert.Equal(1, Count("sound PiecePlaced"));
		Assert.Equal(1, Count("sound PiecePlacedInvalid"));
	}

	[Fact]
	public void Rotate()
	{
		Play();
		Run("point 3 3", "wait");
		var before = PieceCells();
		Run("rclick");
		Assert.NotEqual(before.OrderBy(p => p), PieceCells().OrderBy(p => p));
		Run("key X", "key X", "key X");
		Assert.Equal(before.OrderBy(p => p), PieceCells().OrderBy(p => p));
		Assert.Equal(4, Count("sound PieceRotated"));
	}

	[Fact]
	public void ClearLine()
	{
		Play();
		var piece = PointAndFill(3, 6, (c, r) => r == 6);
		Cell(0, 5).Lock();
		Run("click");
		Assert.All(Enumerable.Range(0, 8), c => Assert.False(Cell(c, 6).isOn));
		Assert.Equal(125, score.curScore);
		Assert.Contains("sound LineClearSingle", Output);
		Assert.False(Cell(0, 5).isLocked);
		var sweep = Assert.Single(Object.FindObjectsOfType(typeof(LineClearEffect))) as LineClearEffect;
		Assert.Equal(grid.transform.TransformPoint(new Vector3(0, -6)).y, sweep.transform.position.y);
		Run("wait 0.25");
		Assert.True(sweep.transform.position.x > grid.transform.TransformPoint(new Vector3(2, -6)).x);
		Run("wait 2");
		Assert.False(sweep);
	}

	[Fact]
	public void LinePreview()
	{
		Play();
		PointAndFill(3, 6, (c, r) => r == 6);
		Run("point 3 2", "wait", "point 3 6", "wait 0.1");
		Assert.True(placer.isPieceMakingLine);
		Assert.True(Cell(0, 6).isLinePreview && !Cell(0, 5).isLinePreview);
		// each new piece at the same spot gets its own preview: pocketed, swapped back, placed
		Run("key Space", "wait");
		Assert.False(placer.isPieceMakingLine || Cell(0, 6).isLinePreview);
		Run("key Space", "wait", "click");
		Assert.DoesNotContain("sound PiecePlaced\n", Output);
		Assert.Contains("sound LineClearSingle", Output);
		Run("click");
		Assert.Contains("sound PiecePlaced\n", Output);
	}

	[Fact]
	public void Pocket()
	{
		Play();
		int first = placer.curPieceIndex, next = Object.FindObjectOfType<TetronimoPicker>().nextPiece;
		string name = placer.tetronimoPrefabs[first].name;
		Run("key Space");
		Assert.Equal(next, placer.curPieceIndex);
		Assert.True(Find("BottomBar").transform.Find("Pocket").Find(name).gameObject.activeSelf);
		Assert.NotNull(Find("Step2"));
		Run("key Space");
		Assert.Equal(first, placer.curPieceIndex);
		Assert.Equal(next, Object.FindObjectOfType<Pocket>().pocketedIndex);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerDidPocketTutorial"));
	}

	[Fact]
	public void LockedCells()
	{
		Play();
		for (int i = 0; i < 100 && grid.GetNumLocked() == 0; i++)
			placer.piecePlaced();
		Assert.Equal(1, grid.GetNumLocked());
		Assert.NotNull(Find("LockTutorial"));
		Run("click");
		Assert.NotNull(Find("LockTutorial"));
		Run("wait 3", "click");
		Assert.Null(Find("LockTutorial"));
		Assert.Equal(1, PlayerPrefs.GetInt("DidShowLockTutorial"));
		var locked = Enumerable.Range(0, 64).Select(i => (i % 8, i / 8)).First(p => Cell(p.Item1, p.Item2).isLocked);
		Run($"point {locked.Item1} {locked.Item2}", "wait", "click");
		Assert.False(Cell(locked.Item1, locked.Item2).isOn);
		Assert.Equal(0, score.curScore);
	}

	[Fact]
	public void NoMoreMoves()
	{
		Play();
		Fill((c, r) => c != r);
		Run("key Space");
		Assert.NotNull(Find("NoMoreMoves"));
		Assert.All(Enumerable.Range(0, 64), i => Assert.Equal(0.5f, Cell(i % 8, i / 8).bg.GetComponent<SpriteRenderer>().color.a));
		Run("key Space");
		Assert.Equal("No more moves.", Text("Reason"));
	}

	[Fact]
	public void ScoreAndUnlock()
	{
		Play();
		Run("point 3 6", "wait", "click");
		Assert.Equal("25", Text("Score"));
		Assert.Equal(25, PlayerPrefs.GetInt("CurScore"));
		Assert.Equal(25, PlayerPrefs.GetInt("HighScore0"));
		score.curScore = 7475;
		Run("point 3 2", "wait", "click");
		Assert.Equal(7500, PlayerPrefs.GetInt("HighScore0"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameModeUnlocked1"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameModeUnlocked2"));
	}

	[Fact]
	public void MultiplierMode()
	{
		Play(GameMode.Speed);
		var timer = Object.FindObjectOfType<TimerCircle>();
		Run("point 3 6", "wait", "click", "point 3 2", "wait", "click");
		Assert.Equal(2, timer.curCombo);
		Assert.Equal(25 + 50, score.curScore);
		Assert.Equal("x3", Text("Combo"));
		Run("wait 2.1");
		Assert.Equal(0, timer.curCombo);
		Assert.Equal("x1", Text("Combo"));
		Run("point 3 4", "wait");
		timer.curCombo = 15;
		Run("click");
		Assert.Equal(0.5f, Find("MultiplierMusic").GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void SurvivalTimeout()
	{
		Play(GameMode.Survival);
		Run("wait 3");
		Assert.True(Object.FindObjectOfType<GameOverManager>().isGamePlaying);
		Run("point 3 6", "wait", "click", "wait 2.4");
		Assert.True(Object.FindObjectOfType<GameOverManager>().isGamePlaying);
		Run("wait 0.2");
		Assert.Equal("Time ran out!", Text("Reason"));
		Assert.True(placer.placeLocked);
		Run("wait 2");
		Assert.Equal("GameOverScene", PlayerLoop.sceneName);
	}

	[Fact]
	public void Tutorials()
	{
		Play(tutorial: true);
		Assert.NotNull(Find("Introduction"));
		Run("click", "wait");
		Assert.NotNull(Find("Placing"));
		Run("point 3 6", "wait", "click", "wait");
		Assert.NotNull(Find("Rotating"));
		Assert.True(placer.placeLocked);
		Assert.Contains("log Skipping this piece because it is a square", Output);
		Run("rclick");
		Assert.NotNull(Find("Goal"));
		PointAndFill(3, 2, (c, r) => r == 2);
		Run("click", "wait");
		Assert.NotNull(Find("GameOver").GetComponent<Text>());
		Assert.Equal(1, PlayerPrefs.GetInt("DidTutorial0"));
		Run("wait 10.6");
		Assert.Null(Find("Tutorial"));
		Assert.Equal("Shown", Find("TopBar").GetComponent<Animator>().state);

		Play(GameMode.Speed, true);
		Assert.NotNull(Find("SpeedMode"));
		Assert.Null(placer.curPiece);
		Run("click", "wait");
		Assert.Null(Find("Tutorial"));
		Assert.NotNull(placer.curPiece);
		Assert.Equal(1, PlayerPrefs.GetInt("DidTutorial1"));
	}

	[Fact]
	public void PauseAndResume()
	{
		Play(GameMode.Survival);
		Run("point 3 6", "wait", "click", "press PauseButton", "wait 0.5", "point 3 2", "wait", "click", "wait 3");
		Assert.True(Object.FindObjectOfType<PauseManager>().isPaused);
		Assert.Equal(25, score.curScore);
		Assert.True(Object.FindObjectOfType<GameOverManager>().isGamePlaying);
		Run("press ResumeButton", "wait 0.5", "point 3 2", "wait", "click");
		Assert.False(Object.FindObjectOfType<PauseManager>().isPaused);
		Assert.Equal(50, score.curScore);
	}

	[Fact]
	public void EndGameFromPause()
	{
		Play();
		Run("press PauseButton", "wait 0.5", "press EndGameButton", "wait 2");
		Assert.Equal("GameOverScene", PlayerLoop.sceneName);
		Assert.Equal("You ended the game.", Text("Reason"));
		Play();
		Run("press PauseButton", "wait 0.5", "press MainMenuButton");
		Assert.Equal("MainMenuScene", PlayerLoop.sceneName);
	}

	[Fact]
	public void GameOver()
	{
		Play();
		Run("wait 2");
		Object.FindObjectOfType<PauseManager>().EndGame();
		Assert.True(placer.placeLocked);
		Assert.Equal("You ended the game.", PlayerPrefs.GetString("GameOverReason"));
		Assert.Contains("sound GameOverClip", Output);
		Run("wait 0.5");
		Assert.InRange(Find("NormalMusic").GetComponent<AudioSource>().volume, 0.4f, 0.6f);
		Assert.Equal("GameScene", PlayerLoop.sceneName);
		Run("wait 1.1");
		Assert.Equal("GameOverScene", PlayerLoop.sceneName);
	}

	[Fact]
	public void GameMusic()
	{
		Play(GameMode.Survival);
		Assert.NotNull(Find("SurvivalMusic"));
		Assert.Null(Find("NormalMusic"));
		Assert.Contains("sound GameStart", Output);
		Assert.InRange(Find("SurvivalMusic").GetComponent<AudioSource>().volume, 0.01f, 0.5f);
		Run("wait 2");
		Assert.Equal(1, Find("SurvivalMusic").GetComponent<AudioSource>().volume);

		Start();
		PlayerPrefs.SetInt("MuteMusic", 1);
		PlayerPrefs.SetInt("MuteSFX", 1);
		Run("wait 2.2", "press NormalButton", "wait 0.6");
		Assert.Null(Find("Music"));
		Assert.Null(Find("SFX"));
		Assert.Equal(1, Count("sound GameStart"));
	}

	[Fact]
	public void MobileControls()
	{
		Play(options: "--mobile");
		Run("wait");
		var start = placer.curPiece.transform.localPosition;
		Run("drag 20 -10", "wait");
		Assert.Equal(start + new Vector3(1, -1), placer.curPiece.transform.localPosition);
		var piece = PieceCells();
		Run("point 0 7", "click");
		Assert.NotEqual(piece.OrderBy(p => p), PieceCells().OrderBy(p => p));
		Assert.Equal(0, score.curScore);
		Run($"point {piece[1].Item1} {piece[1].Item2}", "click");
		Assert.Equal(25, score.curScore);
		int current = placer.curPieceIndex;
		Run("press PocketButton");
		Assert.Equal(current, Object.FindObjectOfType<Pocket>().pocketedIndex);
	}

	[Fact]
	public void PickMode()
	{
		Start("--dev");
		Run("wait 2.2", "press SpeedButton", "wait 0.4");
		Assert.Equal("MainMenuScene", PlayerLoop.sceneName);
		Assert.Equal("Shown->Gone", Find("Title").GetComponent<Animator>().ToString());
		Run("wait 0.2", "wait");
		Assert.Equal("GameScene", PlayerLoop.sceneName);
		Assert.Equal(GameMode.Speed, Object.FindObjectOfType<GameModeManager>().curGameMode);
		Assert.NotNull(Find("SpeedMode"));
	}

	[Fact]
	public void LockedModeButtons()
	{
		Start();
		Run("wait 2.2", "press SpeedButton", "wait 1");
		Assert.Contains("disabled SpeedButton", Output);
		Assert.Equal("MainMenuScene", PlayerLoop.sceneName);
		Assert.Equal("SpeedButton", Find("Lock").transform.parent.name);
		Assert.Null(Find("New"));
		Start();
		PlayerPrefs.SetInt("GameModeUnlocked1", 1);
		PlayerPrefs.SetInt("GameModeUnlocked2", 1);
		PlayerPrefs.SetInt("DidTutorial2", 1);
		Run("wait 2.2");
		Assert.Null(Find("Lock"));
		Assert.Equal("SpeedButton", Find("New").transform.parent.name);
		Assert.False(Find("SurvivalButton").transform.Find("New").gameObject.activeSelf);
	}

	[Fact]
	public void MenuPanels()
	{
		Start();
		Run("wait 2.5", "press OptionsButton", "wait 0.5");
		Assert.Equal("OffState", Find("ModePanel").GetComponent<Animator>().state);
		Assert.Equal("OnState", Find("OptionsPanel").GetComponent<Animator>().state);
		Run("press BackButton", "wait 0.5");
		Assert.Equal("OnState", Find("ModePanel").GetComponent<Animator>().state);
		Assert.Equal("OffState", Find("OptionsPanel").GetComponent<Animator>().state);
		Assert.Equal(3, Count("sound Swoosh"));
	}

	[Fact]
	public void OptionsRemembered()
	{
		string prefs = Path.GetTempFileName();
		Start("--prefs", prefs);
		Run("wait 2.2", "press MusicToggle", "press SFXToggle", "press BGToggle");
		Assert.Null(Find("Music"));
		Assert.Null(Find("SFX"));
		Assert.Null(Find("Background"));
		int before = Output.Length;
		Start("--prefs", prefs);
		Run("wait 2.2");
		Assert.DoesNotContain("sound", Output.Substring(before));
		Assert.Null(Find("Music"));
		Assert.Null(Find("Background"));
		Assert.False(Find("SFXToggle").GetComponent<Toggle>().isOn);
		Run("press SFXToggle");
		Assert.NotNull(Find("SFX"));
		Assert.Equal(0, PlayerPrefs.GetInt("MuteSFX", 1));
		File.Delete(prefs);
	}

	[Fact]
	public void Links()
	{
		Start();
		Run("wait 2.2", "press MoreGamesButton", "press GooglePlayButton");
		Assert.Contains("js window.open('http://www.flasharcadegamessite.com/', 'More Games')", Output);
		Assert.Contains("js window.open('http://play.google.com/store/apps/details?id=com.examplestudio.planaris', '')", Output);
	}

	[Fact]
	public void Branding()
	{
		Start("--no-sponsor");
		var kept = Object.FindObjectOfType<BrandingManager>();
		Run("wait");
		Assert.Null(Find("SponsorLogo"));
		Assert.NotNull(Find("GooglePlayBadge"));
		Run("wait 2.2");
		Assert.Single(Object.FindObjectsOfType(typeof(BrandingManager)));
		Assert.True(kept == BrandingManager.instance);
		Assert.Null(Find("SponsorLogo"));
		Assert.NotNull(Find("GooglePlayButton"));
	}

	[Fact]
	public void PlatformObjects()
	{
		Start("--mobile");
		Run("wait 2.2");
		Assert.Null(Find("GooglePlayButton"));
		Play();
		Assert.Null(Find("PocketButton"));
	}

	[Fact]
	public void SiteLockAndDevBuild()
	{
		Start("--web", "https://games.example.org/x");
		Run("wait 4.2");
		Assert.Equal("MainMenuScene", PlayerLoop.sceneName);
		Assert.Null(Find("Menu"));
		Start("--dev");
		PlayerPrefs.SetInt("HighScore0", 500);
		Run("wait 2.2");
		Assert.Equal(0, PlayerPrefs.GetInt("HighScore0"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameModeUnlocked2"));
		Assert.True(Find("SurvivalButton").GetComponent<Button>().enabled);
	}

	[Fact]
	public void Kongregate()
	{
		Start("--web", "https://www.kongregate.com/games/x");
		Run("wait 4.2");
		Assert.NotNull(Find("Menu"));
		Assert.Contains("kongregateUnitySupport.initAPI('_KongAPI', 'OnKongregateAPILoaded')", Output);
		Run("send _KongAPI OnKongregateAPILoaded 7|alice|token");
		Assert.Equal("alice", KongregateAPI.userName);
		Assert.Contains("SendMessage('_KongAPI', 'OnKongregateUserSignedIn', params)", Output);
		Run("send _KongAPI OnKongregateUserSignedIn 8|bob|t");
		Assert.Equal("bob", KongregateAPI.userName);
		Assert.Equal(2, Count("js kongregate.stats.submit(SurvivalHighscore, 0)"));
	}

	[Fact]
	public void GameOverScene()
	{
		Start("--web", "https://www.kongregate.com/games/x");
		PlayerPrefs.SetInt("GameModeUnlocked1", 1);
		PlayerPrefs.SetInt("DidTutorial1", 1);
		Run("wait 4.2", "send _KongAPI OnKongregateAPILoaded 7|alice|token", "press SpeedButton", "wait 0.6");
		Run("point 3 6", "wait", "click", "press PauseButton", "wait 0.5", "press EndGameButton", "wait 2");
		Assert.Equal("You ended the game.", Text("Reason"));
		Assert.Equal("Multiplier Mode", Text("Mode"));
		Assert.Equal("25", Text("Score"));
		Assert.Equal("25", Text("Best"));
		Assert.Equal("0", Text("NormalBest"));
		Assert.Equal("25", Text("MultiplierBest"));
		Assert.Contains("js kongregate.stats.submit(MultiplierHighscore, 25)", Output);
	}

	[Fact]
	public void SplashLoadingMenu()
	{
		Start("--web", "https://www.kongregate.com/games/x");
		Run("wait 1.9");
		Assert.Equal("SplashScene", PlayerLoop.sceneName);
		Run("wait 0.3");
		Assert.Equal("LoadingScene", PlayerLoop.sceneName);
		Assert.InRange(((RectTransform)Find("LoadingBar").transform).width, 300, 380);
		Run("wait 1.7");
		Assert.Equal("LoadingScene", PlayerLoop.sceneName);
		Run("wait 0.2");
		Assert.Equal("MainMenuScene", PlayerLoop.sceneName);
	}

	[Fact]
	public void MenuEffects()
	{
		Start();
		Run("wait 2.2");
		var material = Find("Background").GetComponent<Renderer>().material;
		var colour = material.values["_ColorA"];
		var prompt = Find("Prompt").GetComponent<Text>();
		float alpha = prompt.color.a;
		Run("wait 3.6");
		Assert.NotEqual(colour, material.values["_ColorA"]);
		Assert.NotEqual(alpha, prompt.color.a);
		Assert.True(Find("Tile1").GetComponent<Renderer>().material.values.ContainsKey("_HighlightTime"));
		Assert.False(Find("Tile0").GetComponent<Renderer>().material.values.ContainsKey("_HighlightTime"));
		Run("screen 600 800", "wait");
		Assert.Equal(9, Camera.main.orthographicSize);
		Run("press OptionsButton");
		Assert.Contains("sound Highlight\nsound Press", Output);
	}

	[Fact]
	public void GameEffects()
	{
		Play();
		Assert.Equal("Hidden->Shown", Find("TopBar").GetComponent<Animator>().ToString());
		Run("point 3 6", "wait");
		var piece = PieceCells();
		Run("click", "wait");
		var fill = Cell(piece[0].Item1, piece[0].Item2).fill.GetComponent<SpriteRenderer>();
		Assert.True(fill.color.r > 0.9f && fill.color.g > 0.9f && fill.color.b > 0.9f);
		Run("wait 1");
		var cycled = fill.color;
		Run("wait 1");
		Assert.NotEqual(cycled, fill.color);
		Assert.Equal("Shown", Find("BottomBar").GetComponent<Animator>().state);
	}
}
