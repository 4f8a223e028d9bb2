/*
 * Plays the highlighted or pressed AudioSource for UI button events, but only while that source's
 * object is active in the hierarchy.
 */
using UnityEngine;

public class ButtonAudio : MonoBehaviour {

    public AudioSource highlighted;
    public AudioSource pressed;

    public void OnHighlighted()
    {
        // only play if active
        if(highlighted.gameObject.activeInHierarchy)
            highlighted.Play();
    }

    public void OnPressed()
    {
        // only play if active
        if (pressed.gameObject.activeInHierarchy)
            pressed.Play();
    }
}
