/*
 * Keeps the colored background on or off across sessions. Start loads the ColoredBGOff preference,
 * ToggleBG flips and saves it, and DoBGToggle shows or hides bgGameObject and sets the toggle to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColoredBGToggle : MonoBehaviour {

    public GameObject bgGameObject;

    public Toggle toggle;

    private bool bgOff;

    void Start()
    {

        // A missing key reads as 0, so the background starts shown.
        bgOff = PlayerPrefs.GetInt("ColoredBGOff", 0) == 1;

        DoBGToggle();
    }

    public void ToggleBG()
    {
        bgOff = !bgOff;

        if (bgOff)
        {
            PlayerPrefs.SetInt("ColoredBGOff", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ColoredBGOff", 0);
        }

        DoBGToggle();

    }

    void DoBGToggle()
    {
        if (bgOff)
        {
            bgGameObject.SetActive(false);
            toggle.isOn = false;
        }
        else
        {
            bgGameObject.SetActive(true);
            toggle.isOn = true;
        }
    }
}
