/*
 * At Start, reads the GameModeUnlocked key suffixed with the mode's integer value. A value of 0 or
 * a missing key disables the Button; otherwise the child named Lock is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GameModeButtonLock : MonoBehaviour {

    public GameMode gameMode;

	// Use this for initialization
	void Start () {

        if(PlayerPrefs.GetInt("GameModeUnlocked" + (int)gameMode, 0) == 0)
        {
            this.gameObject.GetComponent<Button>().enabled = false;
        }
        else
        {
            this.transform.Find("Lock").gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
