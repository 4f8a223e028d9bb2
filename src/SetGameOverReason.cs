/*
 * Shows the reason GameOverManager saved under GameOverReason, or nothing if none was saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetGameOverReason : MonoBehaviour {

	void Start () {

        this.gameObject.GetComponent<Text>().text = PlayerPrefs.GetString("GameOverReason", string.Empty);
	}
}
