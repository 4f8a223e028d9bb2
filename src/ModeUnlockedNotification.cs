/*
 * Stays visible only for a mode that is unlocked but whose DidTutorial key for that mode number is
 * still 0 or missing. Otherwise it deactivates itself at Start.
 */
using UnityEngine;

public class ModeUnlockedNotification : MonoBehaviour {

    public GameMode gameMode;

	void Start () {

        if (PlayerPrefs.GetInt("GameModeUnlocked" + (int)gameMode, 0) == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        if (PlayerPrefs.GetInt("DidTutorial" + (int)gameMode, 0) != 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
