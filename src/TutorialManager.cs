/*
 * Runs the first-play tutorial for each mode, saved in PlayerPrefs as 'DidTutorial' plus the mode
 * number. When the tutorial is already done, the bars come in, the game starts at once and this
 * object turns itself off. Otherwise Normal mode goes through five panels, moved on by a click,
 * the first move, a rotation, a cleared line and a 10-second wait, while Speed and Survival show
 * one panel that a click closes. CurTutorialStep returns -1 once this object is inactive.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public GameObject stepIntroduction;
	public GameObject stepPlacing;
	public GameObject stepRotating;
	public GameObject stepGoal;
	public GameObject stepGameOver;
	
	public GameObject stepSpeedMode;
	public GameObject stepSurvivalMode;
	
	public GameObject stepLocks;
	
	/// <summary>
	/// Only Normal mode moves past 0; it runs from 0 to 4.
	/// </summary>
	int curStep;
	
	ScoreManager scoreManager;
	TetronimoPlacer tetronimoPlacer;

	/// <summary>
	/// The time step 4 began; the last panel closes 10 seconds later.
	/// </summary>
	float step4Time;
	
	GameModeManager gameModeManager;
	
	//Input
	float lastTapTime = -1;
	
	float lastDownTime = -1;
	Vector3 tapFarDownPos = Vector3.zero;

	void Start () {
		tetronimoPlacer = FindObjectOfType<TetronimoPlacer>();
		gameModeManager = FindObjectOfType<GameModeManager>();
	
		if (PlayerPrefs.GetInt("DidTutorial"+(int)gameModeManager.curGameMode, 0) != 0){
			GameObject.FindGameObjectWithTag("BottomBar").SendMessage("DoBringIn");
			GameObject.FindGameObjectWithTag("TopBar").SendMessage("DoBringIn");
			// SendMessage reaches every component on the Grid-tagged object that has a StartGame
			// method.
			GameObject.FindGameObjectWithTag("Grid").SendMessage("StartGame");
			gameObject.SetActive(false);
		} else {
			if (gameModeManager.curGameMode == GameMode.Normal){
				stepIntroduction.SetActive(true);
			} else if (gameModeManager.curGameMode == GameMode.Speed){
				stepSpeedMode.SetActive(true);
			} else if (gameModeManager.curGameMode == GameMode.Survival){
				stepSurvivalMode.SetActive(true);
			}
			curStep = 0;
			// Only looked up on this path, where the Normal steps read moves and cleared lines.
			scoreManager = FindObjectOfType<ScoreManager>();
		}
	}
	
	public int CurTutorialStep {
		get {
			if (!gameObject.activeSelf){ return -1; }
			return curStep;
		}
	}
	
	void Update () {
		if (gameModeManager.curGameMode == GameMode.Normal){
			if (curStep == 0){
				if (Input.GetMouseButtonDown(0)){
					stepIntroduction.SetActive(false);
					stepPlacing.SetActive(true);
					// The game only starts at this click, so step 1 waits for the first move the
					// score manager counts.
					GameObject.FindGameObjectWithTag("Grid").SendMessage("StartGame");
					curStep = 1;
				}
			} else if (curStep == 1){
				if (scoreManager.curMoves >= 1){
					stepPlacing.SetActive(false);
					stepRotating.SetActive(true);
					// Placing is locked in step 2, so the player has to rotate to go on; step 3
					// unlocks it.
					FindObjectOfType<TetronimoPlacer>().placeLocked = true;
					curStep = 2;
				}
			} else if (curStep == 2){
				bool rotateInput = false;
				// Uses the same rotate test as TetronimoPlacer, so the gesture that turns the
				// piece also moves the step on.
				if (Application.isMobilePlatform){
					if (Input.GetMouseButtonDown(0)){
						if (Vector3.Distance(tetronimoPlacer.curPiece.transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition)) > 2.5f){
							lastDownTime = Time.time;
							tapFarDownPos = Input.mousePosition;
						}
					}
					if (Input.GetMouseButtonUp(0)){
						if (Time.time - lastDownTime <= tetronimoPlacer.doubleTapSpeed && 
								Vector3.Distance(tapFarDownPos, Input.mousePosition) < 10){
							rotateInput = true;
							lastTapTime = -1;
						}
					}
				} else {
					rotateInput = Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.X);
				}
				if (rotateInput){
					stepRotating.SetActive(false);
					stepGoal.SetActive(true);
					FindObjectOfType<TetronimoPlacer>().placeLocked = false;
					curStep = 3;
				}
			} else if (curStep == 3){
				if (scoreManager.curLinesCleared >= 1){
					stepGoal.SetActive(false);
					stepGameOver.SetActive(true);
					step4Time = Time.time;
					curStep = 4;
					// Saved as done once the first line clears, so leaving during the last panel
					// does not replay the tutorial.
					PlayerPrefs.SetInt("DidTutorial"+(int)gameModeManager.curGameMode, 1);
				}
			} else if (curStep == 4){
				// Only the bars come in here, since StartGame was already sent in step 0.
				if (Time.time - step4Time >= 10){
					GameObject.FindGameObjectWithTag("BottomBar").SendMessage("DoBringIn");
					GameObject.FindGameObjectWithTag("TopBar").SendMessage("DoBringIn");
					gameObject.SetActive(false);
				}
			}
		} else if (gameModeManager.curGameMode == GameMode.Speed){
			if (curStep == 0){
				if (Input.GetMouseButtonDown(0)){
					GameObject.FindGameObjectWithTag("BottomBar").SendMessage("DoBringIn");
					GameObject.FindGameObjectWithTag("TopBar").SendMessage("DoBringIn");
					GameObject.FindGameObjectWithTag("Grid").SendMessage("StartGame");
					gameObject.SetActive(false);
					// In Speed and Survival, the click that starts the game also saves the
					// tutorial as done.
					PlayerPrefs.SetInt("DidTutorial"+(int)gameModeManager.curGameMode, 1);
				}
			}
		} else if (gameModeManager.curGameMode == GameMode.Survival){
			if (curStep == 0){
				if (Input.GetMouseButtonDown(0)){
					GameObject.FindGameObjectWithTag("BottomBar").SendMessage("DoBringIn");
					GameObject.FindGameObjectWithTag("TopBar").SendMessage("DoBringIn");
					GameObject.FindGameObjectWithTag("Grid").SendMessage("StartGame");
					gameObject.SetActive(false);
					PlayerPrefs.SetInt("DidTutorial"+(int)gameModeManager.curGameMode, 1);
				}
			}
		}
	}
}
