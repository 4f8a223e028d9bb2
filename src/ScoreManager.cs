/*
 * Keeps score, move and line counts, shows the score in the Text on this object, and saves it to
 * PlayerPrefs with per-mode high scores and unlocks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
	public int		curScore;
	public int		curMoves;
	public int		curLinesCleared;
	public float	levelScoreMultiplier = 1f;

	GameModeManager gameModeManager;
	TimerCircle 	timerCircle;
	Text 			text;


	void Start ()
	{
		text 			= gameObject.GetComponent<Text>();
		timerCircle 	= FindObjectOfType<TimerCircle>();
		PlayerPrefs.SetInt("CurScore", 0);

		gameModeManager = FindObjectOfType<GameModeManager>();
	}


	void AddScore (int amount)
	{
		// In Speed mode the combo multiplies the points before the level multiplier, and the int
		// cast truncates: combo 3, multiplier 1.5 and 400 points give 1800.
		if (gameModeManager.curGameMode == GameMode.Speed)
		{
			amount *= timerCircle.curCombo;
		}

		amount  	= (int)(amount * levelScoreMultiplier);
		curScore	+= amount;
		SetScoreText();
	}


	public void PlacedPiece ()
	{
		AddScore(25);
		curMoves    += 1;
	}


	public void ClearedLines (int lineCount)
	{
		curLinesCleared += lineCount;
		// Points grow with the square of the count: 100, 400 and 900 for one to three lines.
		AddScore(lineCount * lineCount * 100);
	}


	void SetScoreText ()
	{
		text.text = curScore.ToString();
		PlayerPrefs.SetInt("CurScore", curScore);

		// save high score
		string prefString 	= "HighScore" + ((int)gameModeManager.curGameMode).ToString();
		int currentHighScore = PlayerPrefs.GetInt(prefString, 0);
		if (currentHighScore < curScore)
		{
			PlayerPrefs.SetInt(prefString, curScore);
		}

		// unlock new modes
		if (curScore >= 7500 && gameModeManager.curGameMode == GameMode.Normal)
		{
			PlayerPrefs.SetInt("GameModeUnlocked" + ((int)GameMode.Speed).ToString(), 1);
		}
		if (curScore >= 50000 && gameModeManager.curGameMode == GameMode.Speed)
		{
			PlayerPrefs.SetInt("GameModeUnlocked" + ((int)GameMode.Survival).ToString(), 1);
		}
	}
}
