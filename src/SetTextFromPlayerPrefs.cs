/*
 * At Start, writes the integer stored under playerPrefsKey into this Text, or defaultValue when
 * the key is absent.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SetTextFromPlayerPrefs : MonoBehaviour {

    public string playerPrefsKey = string.Empty;
    public int defaultValue = 0;

	void Start () {

        this.gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt(playerPrefsKey, defaultValue).ToString();

	}

	void Update () {
	}
}
