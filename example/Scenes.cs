// What the five scenes and their prefabs hold: objects, components, field values and wiring.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// set by the start's options
	public static bool dev, sponsor = true, googlePlay = true;

	/// <summary>
	/// There are four keys, and the first and last are equal, so a gradient built from them starts
	/// and ends on the same colour.
	/// </summary>
	static readonly Color[] rainbow = { new Color(0.9f, 0.3f, 0.4f, 1), new Color(0.3f, 0.6f, 0.9f, 1), new Color(0.4f, 0.9f, 0.5f, 1), new Color(0.9f, 0.3f, 0.4f, 1) };
	/// <summary>
	/// This index order is shared with pieceCells, the placer's prefab array and the children of
	/// each preview row.
	/// </summary>
	static readonly string[] pieceNames = { "LinePiece", "SquarePiece", "TPiece", "SPiece", "ZPiece", "LPiece", "JPiece" };
	/// <summary>
	/// Each row holds four (x, y) cell offsets for the piece of the same index, with y going
	/// negative downward; for example, the square is (0,0), (1,0), (0,-1), (1,-1).
	/// </summary>
	static readonly int[][] pieceCells =
	{
		new[] { -1, 0, 0, 0, 1, 0, 2, 0 },
		new[] { 0, 0, 1, 0, 0, -1, 1, -1 },
		new[] { -1, 0, 0, 0, 1, 0, 0, -1 },
		new[] { 0, 0, 1, 0, -1, -1, 0, -1 },
		new[] { -1, 0, 0, 0, 0, -1, 1, -1 },
		new[] { -1, 0, 0, 0, 1, 0, -1, -1 },
		new[] { -1, 0, 0, 0, 1, 0, 1, -1 },
	};

	public static void Register()
	{
		// Each name is paired with the method that builds that scene; LoadScene.sceneToLoad uses
		// these same names below.
		PlayerLoop.AddScene("SplashScene", SplashScene);
		PlayerLoop.AddScene("LoadingScene", LoadingScene);
		PlayerLoop.AddScene("MainMenuScene", MainMenuScene);
		PlayerLoop.AddScene("GameScene", GameScene);
		PlayerLoop.AddScene("GameOverScene", GameOverScene);
	}

	/// <summary>
	/// Without a parent the object is a root. The parent is set before SetActive, and active false
	/// keeps the object out of Host's listings while it stays inactive.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent)
			go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		var label = Obj(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Only the starting state is set here; the callers add the transitions.
	/// </summary>
	static Animator Anim(GameObject go, string state)
	{
		var animator = go.AddComponent<Animator>();
		animator.state = state;
		return animator;
	}

	static GameObject Button(string name, GameObject parent, Action onClick)
	{
		var go = Obj(name, parent);
		// Assigning onClick replaces any earlier handler rather than adding one.
		go.AddComponent<Button>().onClick = onClick;
		return go;
	}

	static AudioSource Sound(string name, GameObject parent, bool active = true) => Obj(name, parent, active).AddComponent<AudioSource>();

	static void Camera()
	{
		var camera = Obj("Camera");
		// The tag lets Camera.main find this camera, which Host's point command uses.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var orthoSize = camera.AddComponent<CameraOrthoSize>();
		orthoSize.landscapeOrthoSize = 6;
		orthoSize.portraitOrthoSize = 9;
	}

	static GameObject Background()
	{
		var background = Obj("Background");
		var fx = background.AddComponent<BackroundFX>();
		fx.mainGradient.colorKeys = rainbow;
		fx.animationSpeedA = 0.05f;
		fx.animationSpeedB = 0.07f;
		fx.animationSpeedC = 0.1f;
		// The effect writes to this same Renderer's material, and Host's Describe prints that
		// material's values.
		fx.bgMaterial = background.AddComponent<Renderer>().material;
		return background;
	}

	static void Branding()
	{
		var branding = Obj("BrandingManager").AddComponent<BrandingManager>();
		// The option flags are copied when the scene is built.
		branding.showPrimarySponsorBranding = sponsor;
		branding.showGooglePlayBranding = googlePlay;
	}

	static void SplashScene()
	{
		Branding();
		var splash = Obj("Splash");
		splash.AddComponent<SplashScreenLoadScene>();
		// With no trigger, the transition starts on the animator's first step. It runs two seconds
		// into Done and then sends DoNextScene to this object, where SplashScreenLoadScene sits.
		Anim(splash, "Splash").AddTransition("Splash", null, "Done", 2, "DoNextScene");
		Obj("SponsorLogo").AddComponent<PrimarySponsorBranding>();
		Obj("GooglePlayBadge").AddComponent<GooglePlayBranding>();
	}

	static void LoadingScene()
	{
		var bar = Obj("LoadingBar");
		bar.AddComponent<RectTransform>();
		// Host's Describe shows the RectTransform's width.
		bar.AddComponent<LoadingBar>().maxWidth = 400;
	}

	/// <summary>
	/// MainMenuScene fills these in, and MenuButton reads them when it creates a control, so a menu
	/// control built before the SFX sounds would carry the previous values.
	/// </summary>
	static AudioSource highlight, press;

	// a menu control: pointing at it plays the highlight sound, clicking it the press sound
	static GameObject MenuButton(string name, GameObject parent, Action<GameObject> onClick)
	{
		var go = Obj(name, parent);
		var buttonAudio = go.AddComponent<ButtonAudio>();
		buttonAudio.highlighted = highlight;
		buttonAudio.pressed = press;
		if (onClick != null)
			go.AddComponent<Button>().onClick = () => { buttonAudio.OnPressed(); onClick(go); };
		return go;
	}

	static Toggle MenuToggle(string name, GameObject parent, Action<GameObject> flip)
	{
		var go = MenuButton(name, parent, null);
		var toggle = go.AddComponent<Toggle>();
		// The new value is ignored; flip does the work after the press sound.
		toggle.onValueChanged = on => { go.GetComponent<ButtonAudio>().OnPressed(); flip(go); };
		return toggle;
	}

	static void MainMenuScene()
	{
		Camera();
		var background = Background();
		Obj("_KongAPI").AddComponent<KongregateAPI>();
		Branding();

		var menu = Obj("Menu");
		var siteLock = menu.AddComponent<SiteLock>();
		siteLock.allowedSites = new[] { "kongregate.com" };
		// One flag drives both settings: dev mode clears saved prefs and unlocks the game modes.
		siteLock.clearPlayerPrefs = siteLock.unlockGameModes = dev;

		var title = Obj("Title", menu);
		var dismiss = title.AddComponent<Dismiss>();
		// The title stays until the Dismiss trigger, then takes half a second to reach Gone.
		Anim(title, "Shown").AddTransition("Shown", "Dismiss", "Gone", 0.5f);
		for (int i = 0; i < 4; i++)
		{
			var tile = Obj("Tile" + i, title);
			// The tiles sit one unit apart, centred on the title: x = -1.5, -0.5, 0.5, 1.5.
			tile.transform.localPosition = new Vector3(i - 1.5f, 0);
			tile.AddComponent<Renderer>();
			var trigger = tile.AddComponent<DistanceBasedAnimationTrigger>();
			trigger.distanceMultiplier = 1;
			trigger.delayBetween = 3;
			tile.AddComponent<AnimateHighlightFlash>();
		}
		Label("Prompt", menu, "Pick a mode").gameObject.AddComponent<FlashingText>();

		var sfx = Obj("SFX");
		highlight = Sound("Highlight", sfx);
		press = Sound("Press", sfx);
		var swoosh = Sound("Swoosh", sfx);
		var music = Obj("Music");
		Sound("MenuMusic", music).gameObject.AddComponent<FadeInAudio>();

		// the options first, so the saved mutes apply before the mode panel's swoosh plays
		var optionsPanel = Panel("OptionsPanel", menu, swoosh, false);
		// The handler looks up MusicMuteButton when clicked, so adding it on the next line is soon
		// enough; the same holds for the SFX and background toggles.
		var musicToggle = MenuToggle("MusicToggle", optionsPanel, go => go.GetComponent<MusicMuteButton>().ToggleMute());
		var musicMute = musicToggle.gameObject.AddComponent<MusicMuteButton>();
		musicMute.musicRoot = music;
		musicMute.toggle = musicToggle;
		var sfxToggle = MenuToggle("SFXToggle", optionsPanel, go => go.GetComponent<SFXMuteButton>().ToggleMute());
		var sfxMute = sfxToggle.gameObject.AddComponent<SFXMuteButton>();
		sfxMute.sfxRoot = sfx;
		sfxMute.toggle = sfxToggle;
		var bgToggle = MenuToggle("BGToggle", optionsPanel, go => go.GetComponent<ColoredBGToggle>().ToggleBG());
		var coloredBG = bgToggle.gameObject.AddComponent<ColoredBGToggle>();
		coloredBG.bgGameObject = background;
		coloredBG.toggle = bgToggle;
		var modePanel = Panel("ModePanel", menu, swoosh, true);
		string[] modeButtons = { "NormalButton", "SpeedButton", "SurvivalButton" };
		for (int mode = 0; mode < 3; mode++)
		{
			// Each pass makes its own copy because the for variable is shared, so capturing mode
			// directly would hand 3 to every button.
			int chosen = mode;
			var button = MenuButton(modeButtons[mode], modePanel, go =>
			{
				// The mode is set first, then the title is dismissed, then the scene loads with
				// 0.5, which is also the length of the title's Dismiss transition.
				go.GetComponent<SetGameMode>().DoSetGameMode(chosen);
				dismiss.DoDismiss();
				go.GetComponent<LoadScene>().DoLoadScene(0.5f);
			});
			button.AddComponent<SetGameMode>();
			button.AddComponent<LoadScene>().sceneToLoad = "GameScene";
			// Mode 0 has no lock; modes 1 and 2 each get a lock check, a Lock child and a New!
			// label for their mode.
			if (mode > 0)
			{
				button.AddComponent<GameModeButtonLock>().gameMode = (GameMode)mode;
				Obj("Lock", button);
				Label("New", button, "New!").gameObject.AddComponent<ModeUnlockedNotification>().gameMode = (GameMode)mode;
			}
		}
		// Options and Back each switch one panel off and the other on.
		MenuButton("OptionsButton", modePanel, go => { modePanel.GetComponent<MainMenuSubStateManager>().Off(); optionsPanel.GetComponent<MainMenuSubStateManager>().On(); });
		MenuButton("BackButton", optionsPanel, go => { optionsPanel.GetComponent<MainMenuSubStateManager>().Off(); modePanel.GetComponent<MainMenuSubStateManager>().On(); });

		MenuButton("MoreGamesButton", menu, go => go.GetComponent<MoreGamesLink>().GotoLink()).AddComponent<MoreGamesLink>();
		var googlePlayButton = MenuButton("GooglePlayButton", menu, go => go.GetComponent<GooglePlayLink>().GotoLink());
		googlePlayButton.AddComponent<GooglePlayLink>();
		// The Google Play button is set to be disabled on mobile.
		googlePlayButton.AddComponent<PlatformDisabler>().disableOnMobile = true;
		googlePlayButton.AddComponent<GooglePlayBranding>();
		Obj("SponsorLogo", menu).AddComponent<PrimarySponsorBranding>();
	}

	static GameObject Panel(string name, GameObject parent, AudioSource swoosh, bool on)
	{
		var panel = Obj(name, parent);
		// Panels start in OffState, and the On and Off triggers move between the states in 0.3
		// seconds. defaultOn marks ModePanel as the one shown at start, and both panels share one
		// swoosh source.
		var animator = Anim(panel, "OffState");
		animator.AddTransition("OffState", "On", "OnState", 0.3f);
		animator.AddTransition("OnState", "Off", "OffState", 0.3f);
		var manager = panel.AddComponent<MainMenuSubStateManager>();
		manager.defaultOn = on;
		manager.doTriggerAudio = true;
		panel.AddComponent<TriggerAudio>().audioSource = swoosh;
		return panel;
	}

	static GameObject Previews(string name, GameObject parent)
	{
		var previews = Obj(name, parent);
		foreach (var piece in pieceNames)
			Obj(piece, previews, false);
		return previews;
	}

	static GameObject GridCellPrefab()
	{
		var prefab = Obj("GridCell");
		// Grid cells are on layer 8 and piece cells on layer 10. Physics2D.OverlapPoint tests 1 <<
		// layer against the mask, so a mask of 256 hits only grid cells.
		prefab.layer = 8;
		prefab.AddComponent<BoxCollider2D>();
		var cell = prefab.AddComponent<GridCell>();
		cell.fillCycleGradient.colorKeys = rainbow;
		cell.fillCycleSpeed = 0.1f;
		cell.bg = Obj("BG", prefab);
		cell.fill = Obj("Fill", prefab);
		cell.locked = Obj("Locked", prefab);
		foreach (var part in new[] { cell.bg, cell.fill, cell.locked })
			part.AddComponent<SpriteRenderer>();
		// The object becomes a prefab only after its children exist.
		PlayerLoop.MakePrefab(prefab);
		return prefab;
	}

	static Tetronimo PiecePrefab(int index)
	{
		var piece = Obj(pieceNames[index]);
		var tetronimo = piece.AddComponent<Tetronimo>();
		// i steps through 0, 2, 4 and 6, taking x at i and y at i + 1; for the T piece this gives
		// (-1,0), (0,0), (1,0), (0,-1).
		for (int i = 0; i < 8; i += 2)
		{
			var cell = Obj("Cell", piece);
			cell.layer = 10;
			cell.transform.localPosition = new Vector3(pieceCells[index][i], pieceCells[index][i + 1]);
			cell.AddComponent<SpriteRenderer>();
			cell.AddComponent<BoxCollider2D>();
			cell.AddComponent<TetronimoCell>();
		}
		PlayerLoop.MakePrefab(piece);
		return tetronimo;
	}

	static void GameScene()
	{
		Obj("GameModeManager").AddComponent<GameModeManager>();
		Camera();

		var gridObject = Obj("Grid");
		gridObject.tag = "Grid";
		var grid = gridObject.AddComponent<Grid>();
		var placer = gridObject.AddComponent<TetronimoPlacer>();
		var picker = gridObject.AddComponent<TetronimoPicker>();
		var pocket = gridObject.AddComponent<Pocket>();
		// The board is 8 by 8, so Host's show command prints eight rows of eight marks.
		grid.gridX = grid.gridY = 8;
		grid.gridCellPrefab = GridCellPrefab();
		var lineClearFX = Obj("LineClearFX");
		lineClearFX.AddComponent<SpriteRenderer>();
		lineClearFX.AddComponent<LineClearEffect>().time = 0.5f;
		PlayerLoop.MakePrefab(lineClearFX);
		grid.lineClearFXPrefab = lineClearFX;
		// The array is filled in pieceNames order, matching the previews.
		placer.tetronimoPrefabs = new Tetronimo[pieceNames.Length];
		for (int i = 0; i < pieceNames.Length; i++)
			placer.tetronimoPrefabs[i] = PiecePrefab(i);

		var ui = Obj("UI");
		var topBar = Obj("TopBar", ui);
		topBar.tag = "TopBar";
		topBar.AddComponent<BringIn>();
		Anim(topBar, "Hidden").AddTransition("Hidden", "BringIn", "Shown", 0.5f);
		var score = Label("Score", topBar, "0").gameObject;
		score.tag = "ScoreManager";
		score.AddComponent<ScoreManager>();
		picker.piecePreviews = Previews("Next", topBar);
		// PauseManager is looked up on click because the pause menu is built further down.
		var pauseButton = Button("PauseButton", topBar, () => UnityEngine.Object.FindObjectOfType<PauseManager>().TogglePause());
		// A centre of (770, 570) with a 60 by 60 box covers 740..800 by 540..600, the top-right
		// corner of the default 800 by 600 screen.
		pauseButton.transform.position = new Vector3(770, 570);
		pauseButton.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
		pauseButton.AddComponent<BoxCollider2DRaycastFilter>();

		var bottomBar = Obj("BottomBar", ui);
		bottomBar.tag = "BottomBar";
		bottomBar.AddComponent<BringIn>();
		Anim(bottomBar, "Hidden").AddTransition("Hidden", "BringIn", "Shown", 0.5f);
		pocket.pocketPreviews = Previews("Pocket", bottomBar);
		// The pocket button is set to be disabled on PC.
		Button("PocketButton", bottomBar, placer.Pocket).AddComponent<PlatformDisabler>().disableOnPC = true;

		var timerCircle = Obj("TimerCircle", ui).AddComponent<TimerCircle>();
		timerCircle.fillImage = timerCircle.gameObject.AddComponent<Image>();
		timerCircle.comboText = Label("Combo", timerCircle.gameObject);

		var tutorial = Obj("Tutorial", ui).AddComponent<TutorialManager>();
		// The tutorial steps start inactive; only the pocket tutorial's first step begins shown,
		// and the locks step has no text.
		tutorial.stepIntroduction = Label("Introduction", tutorial.gameObject, "Fill rows and columns with pieces. Click to start.", false).gameObject;
		tutorial.stepPlacing = Label("Placing", tutorial.gameObject, "Click to place the piece.", false).gameObject;
		tutorial.stepRotating = Label("Rotating", tutorial.gameObject, "Right click or X rotates the piece.", false).gameObject;
		tutorial.stepGoal = Label("Goal", tutorial.gameObject, "Fill a whole row or column to clear it.", false).gameObject;
		tutorial.stepGameOver = Label("GameOver", tutorial.gameObject, "The game ends when no piece fits.", false).gameObject;
		tutorial.stepSpeedMode = Label("SpeedMode", tutorial.gameObject, "Place quickly to raise the multiplier. Click to start.", false).gameObject;
		tutorial.stepSurvivalMode = Label("SurvivalMode", tutorial.gameObject, "Place each piece before the timer runs out. Click to start.", false).gameObject;
		tutorial.stepLocks = Label("Locks", tutorial.gameObject, "", false).gameObject;

		var pocketTutorial = Obj("PocketTutorial", ui).AddComponent<PocketTutorial>();
		pocketTutorial.step1 = Label("Step1", pocketTutorial.gameObject, "Space puts the piece in your pocket.").gameObject;
		pocketTutorial.step2 = Label("Step2", pocketTutorial.gameObject, "Space again swaps it back out.", false).gameObject;
		pocket.tutorial = pocketTutorial;
		// Both of these messages start hidden.
		placer.lockTutorial = Label("LockTutorial", ui, "Locked cells refuse pieces. Clear a line beside one to unlock it. Click to go on.", false).gameObject;
		grid.noMoreMovesIndicator = Label("NoMoreMoves", ui, "No more moves! Use the pocket.", false).gameObject;

		var pauseMenu = Obj("PauseMenu", ui);
		var pauseManager = pauseMenu.AddComponent<PauseManager>();
		var pauseAnimator = Anim(pauseMenu, "Unpaused");
		pauseAnimator.AddTransition("Unpaused", "Pause", "Paused", 0.3f);
		pauseAnimator.AddTransition("Paused", "Unpause", "Unpaused", 0.3f);
		Button("ResumeButton", pauseMenu, pauseManager.TogglePause);
		Button("EndGameButton", pauseMenu, pauseManager.EndGame);
		Button("MainMenuButton", pauseMenu, pauseManager.GotoMainMenu);

		var gameOverObject = Obj("GameOver", ui);
		gameOverObject.tag = "GameOverManager";
		var gameOver = gameOverObject.AddComponent<GameOverManager>();
		gameOver.reasonText = Label("Reason", gameOverObject);
		// The animator waits in Playing for the GameOver trigger, then after one second sends
		// GameOverAnimationDone.
		Anim(gameOverObject, "Playing").AddTransition("Playing", "GameOver", "GameOver", 1, "GameOverAnimationDone");

		var music = Obj("Music");
		// The in-game music root and SFX root each carry their own mute component, which points
		// back at the root itself.
		music.AddComponent<MusicMuteButton>().musicRoot = music;
		var select = music.AddComponent<SelectGameplayMusic>();
		var tracks = new GameObject[3];
		string[] trackNames = { "NormalMusic", "MultiplierMusic", "SurvivalMusic" };
		// The tracks start inactive; indices 0, 1 and 2 are normal, multiplier and survival, both
		// for the selector fields and for allAudioFades.
		gameOver.allAudioFades = new FadeOutAudio[3];
		for (int i = 0; i < 3; i++)
		{
			tracks[i] = Sound(trackNames[i], music, false).gameObject;
			tracks[i].AddComponent<FadeInAudio>();
			gameOver.allAudioFades[i] = tracks[i].AddComponent<FadeOutAudio>();
		}
		// Only the multiplier track gets MultiplierMusicIntensity.
		tracks[1].AddComponent<MultiplierMusicIntensity>();
		select.normalMusic = tracks[0];
		select.multiplierMusic = tracks[1];
		select.survivalMusic = tracks[2];

		var sfx = Obj("SFX");
		sfx.AddComponent<SFXMuteButton>().sfxRoot = sfx;
		sfx.AddComponent<GameStartSFX>().gameStart = Sound("GameStart", sfx);
		// Each line-clear count has its own source; their names appear in Host's output when they
		// play.
		grid.clipLineClearSingle = Sound("LineClearSingle", sfx);
		grid.clipLineClearDouble = Sound("LineClearDouble", sfx);
		grid.clipLineClearTriple = Sound("LineClearTriple", sfx);
		grid.clipLineClearQuadruple = Sound("LineClearQuadruple", sfx);
		placer.clipPiecePlaced = Sound("PiecePlaced", sfx);
		placer.clipPiecePlacedInvalid = Sound("PiecePlacedInvalid", sfx);
		placer.clipPieceRotated = Sound("PieceRotated", sfx);
		gameOver.gameOverClip = Sound("GameOverClip", sfx);

		Background();
	}

	static void GameOverScene()
	{
		// Every object in this scene is a root, and the scene has no camera.
		Label("Reason", null).gameObject.AddComponent<SetGameOverReason>();
		Label("Mode", null).gameObject.AddComponent<SetGameModeText>();
		Label("Score", null).gameObject.AddComponent<SetTextFromPlayerPrefs>().playerPrefsKey = "CurScore";
		Label("Best", null).gameObject.AddComponent<SetHighscoreText>();
		// Label i shows the best score for (GameMode)i, with names in the same order as the
		// gameplay tracks.
		string[] bests = { "NormalBest", "MultiplierBest", "SurvivalBest" };
		for (int i = 0; i < 3; i++)
		{
			var best = Label(bests[i], null).gameObject.AddComponent<SetHighscoreText>();
			best.fromCurMode = false;
			best.fromGameMode = (GameMode)i;
		}
		foreach (var (name, scene) in new[] { ("RetryButton", "GameScene"), ("MenuButton", "MainMenuScene") })
		{
			// load is declared first so the click handler can capture it. It is assigned before
			// any click, and each pass gets its own variable. Retry loads GameScene and Menu loads
			// the main menu, both with 0.
			LoadScene load = null;
			load = Button(name, null, () => load.DoLoadScene(0)).AddComponent<LoadScene>();
			load.sceneToLoad = scene;
		}
	}
}
