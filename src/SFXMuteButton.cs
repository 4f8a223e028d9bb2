/*
 * Persists sound-effect muting in the MuteSFX preference. Start applies the saved value,
 * ToggleMute flips and saves it, and DoSFXMuting deactivates or activates sfxRoot and sets the
 * toggle to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFXMuteButton : MonoBehaviour {

    public GameObject sfxRoot;

    public Toggle toggle;

    private bool muteSFX;

    void Start()
    {
        muteSFX = PlayerPrefs.GetInt("MuteSFX", 0) == 1;

        DoSFXMuting();
    }

    public void ToggleMute()
    {
        muteSFX = !muteSFX;

        if (muteSFX)
        {
            PlayerPrefs.SetInt("MuteSFX", 1);
        }
        else
        {
            PlayerPrefs.SetInt("MuteSFX", 0);
        }

        DoSFXMuting();

    }

    void DoSFXMuting()
    {
        if (muteSFX)
        {
            sfxRoot.SetActive(false);
            // toggle may be left unassigned, in which case only sfxRoot changes.
            if (toggle)
                toggle.isOn = false;
        }
        else
        {
            sfxRoot.SetActive(true);
            if (toggle)
                toggle.isOn = true;
        }
    }
}
