/*
 * At Start, reads CurGameMode (a missing key means 0) and writes the mode's display name into this
 * Text. Speed is shown as Multiplier Mode.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SetGameModeText : MonoBehaviour {

	void Start () {

        GameMode curGameMode = (GameMode)PlayerPrefs.GetInt("CurGameMode", 0);

        string gameModeText = string.Empty;

        if (curGameMode == GameMode.Normal)
        {
            gameModeText = "Normal Mode";
        }
        else if (curGameMode == GameMode.Speed)
        {
            gameModeText = "Multiplier Mode";
        }
        else if (curGameMode == GameMode.Survival)
        {
            gameModeText = "Survival Mode";
        }

        // A value that matches no listed mode leaves the text empty.
        this.gameObject.GetComponent<Text>().text = gameModeText;
	}
}
