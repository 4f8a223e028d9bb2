/*
 * At Start, reads GameModeManager's mode and activates the matching music object: normalMusic for
 * Normal, multiplierMusic for Speed and survivalMusic for Survival. The other objects keep their
 * scene state.
 */
using UnityEngine;

public class SelectGameplayMusic : MonoBehaviour {

    public GameObject normalMusic;
    public GameObject multiplierMusic;
    public GameObject survivalMusic;

	void Start () {

        GameModeManager gameModeManager = FindObjectOfType<GameModeManager>();

        if (gameModeManager.curGameMode == GameMode.Normal)
        {
            normalMusic.SetActive(true);
        }

        if (gameModeManager.curGameMode == GameMode.Speed)
        {
            multiplierMusic.SetActive(true);
        }

        if (gameModeManager.curGameMode == GameMode.Survival)
        {
            survivalMusic.SetActive(true);
        }
	}
}
