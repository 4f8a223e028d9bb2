/*
 * Persists music muting in the MuteMusic preference. Start applies the saved value, ToggleMute
 * flips and saves it, and DoMusicMuting deactivates or activates musicRoot and sets the toggle to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicMuteButton : MonoBehaviour {

    public GameObject musicRoot;

    public Toggle toggle;

    private bool muteMusic;

    void Start()
    {
        muteMusic = PlayerPrefs.GetInt("MuteMusic", 0) == 1;

        DoMusicMuting();
    }

    public void ToggleMute()
    {
        muteMusic = !muteMusic;

        if (muteMusic)
        {
            PlayerPrefs.SetInt("MuteMusic", 1);
        }
        else
        {
            PlayerPrefs.SetInt("MuteMusic", 0);
        }

        DoMusicMuting();

    }

    void DoMusicMuting()
    {
        if (muteMusic)
        {
            musicRoot.SetActive(false);
            // toggle may be left unassigned, in which case only musicRoot changes.
            if(toggle)
                toggle.isOn = false;
        }
        else
        {
            musicRoot.SetActive(true);
            if(toggle)
                toggle.isOn = true;
        }
    }
}
