/*
 * At Start, shows the saved HighScore for the current mode, or for fromGameMode when fromCurMode
 * is off. It then calls SubmitStats on a KongregateAPI if the scene has one.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SetHighscoreText : MonoBehaviour {

    public GameMode fromGameMode;

    public bool fromCurMode = true;

	void Start () {

        if (fromCurMode)
            fromGameMode = (GameMode)PlayerPrefs.GetInt("CurGameMode", 0);

        string key = "HighScore" + (int)fromGameMode;

        this.gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt(key, 0).ToString();

        KongregateAPI kongAPI = FindObjectOfType<KongregateAPI>();

        if(kongAPI)
            kongAPI.SubmitStats();
	}
	
	void Update () {	
	}
}
