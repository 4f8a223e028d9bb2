/*
 * At Start, loads the saved CurGameMode number into curGameMode, defaulting to 0.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour {

    [HideInInspector]
    public GameMode curGameMode;

	// Use this for initialization
	void Start () {

        curGameMode = (GameMode)PlayerPrefs.GetInt("CurGameMode", 0);
	}
}
