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

        GameModeManager gme = FindObjectOfType<GameModeManager>();

        if (gme.curGameMode == GameMode.Normal)
        {
            normalMusic.SetActive(true);
        }

        if (gme.curGameMode == GameMode.Speed)
        {
            multiplierMusic.SetActive(true);
        }

        if (gme.curGameMode == GameMode.Survival)
        {
            survivalMusic.SetActive(true);
        }
	}
}
