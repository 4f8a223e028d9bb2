/*
 * Each frame ping-pongs the Text's alpha between 0 and 1, each one-way sweep taking 1/flashSpeed
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingText : MonoBehaviour {

    public float flashSpeed = 1.0f;

    private Text text;

	void Start () {

        text = this.gameObject.GetComponent<Text>();

	}
	
	void Update () {

        text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.PingPong(Time.time * flashSpeed, 1.0f));
	}
}
