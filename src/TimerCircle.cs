/*
 * Shows a countdown ring that follows the held piece on screen and restarts at each placement.
 * Normal mode switches it off. In Speed mode the ring is a combo window, and the shown multiplier
 * is curCombo+1. Survival makes the window 25% longer and ends the game when it runs out after the
 * first placement.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerCircle : MonoBehaviour {

	public Text comboText;
	public Image fillImage;
	public float speedComboTime = 2.0f;
	public int curCombo = 0;
	
	PauseManager pauseManager;
	
	float comboCountdown;
	
	GameMode gamemode;

	bool placedPiece;
	bool gameOver;
	
	TetronimoPlacer tetronimoPlacer;
	void Start () {
		tetronimoPlacer = FindObjectOfType<TetronimoPlacer>();
		tetronimoPlacer.piecePlaced += HandlePiecePlaced;
		
		gamemode = FindObjectOfType<GameModeManager>().curGameMode;
		pauseManager = FindObjectOfType<PauseManager>();
		
		if (gamemode == GameMode.Normal){
			gameObject.SetActive(false);
		} 
		
		if (gamemode == GameMode.Survival){
			comboText.gameObject.SetActive(false);
			// For example, 2.0 s becomes 2.5 s.
			speedComboTime *= 1.25f;
		}
	}
	
	public void HandlePiecePlaced(){
		//Speed Mode
		if (gamemode == GameMode.Speed){
			// The first placement starts a combo at 1, and later ones raise it only while the
			// window is still open; the countdown is checked here before it is reset below.
			if (curCombo == 0){
				curCombo = 1;
			} else if (comboCountdown > 0){
				curCombo++;
			}
		}
	
		placedPiece = true;
		comboCountdown = speedComboTime;
	}
	
	void Update () {
		if (pauseManager.isPaused){ return; }
	
		comboCountdown -= Time.deltaTime;
		
		// The fill is the fraction of the window left, from 1 just after a placement down to 0.
		fillImage.fillAmount = Mathf.Clamp01(comboCountdown/speedComboTime);
		
		if (comboCountdown <= 0){	
			// placedPiece stops the timer from ending the game before the first placement, and
			// gameOver makes this fire only once.
			if (gamemode == GameMode.Survival && placedPiece && !gameOver){
				FindObjectOfType<GameOverManager>().GameOver("Time ran out!");
				FindObjectOfType<TetronimoPlacer>().placeLocked = true;
				gameOver = true;
			}
		
			if (gamemode == GameMode.Speed){
				// In Speed mode expiry resets the combo, so the text goes back to x1.
				comboCountdown = 0;
				curCombo = 0;
			}
		}

		if (gamemode == GameMode.Speed){
			comboText.text = "x" + (curCombo + 1);
		}
		
		if (tetronimoPlacer.curPiece == null){ return; }
		
		// The ring is centred on the mean local position of the piece's blocks, turned into world
		// and then screen coordinates.
		Vector3 pos =  new Vector3();
		foreach (Transform child in tetronimoPlacer.curPiece.transform){
			pos += child.localPosition;
		}
		pos /= tetronimoPlacer.curPiece.transform.childCount;
		pos = tetronimoPlacer.curPiece.transform.TransformPoint(pos);
		transform.position = Camera.main.WorldToScreenPoint(pos);
	}
}
