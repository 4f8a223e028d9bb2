/*
 * Plays audioSource when it is active and enabled; MainMenuSubStateManager reaches this through
 * SendMessage.
 */
using UnityEngine;

public class TriggerAudio : MonoBehaviour {

    public AudioSource audioSource;

    public void DoTriggerAudio()
    {
        if (audioSource.isActiveAndEnabled)
            audioSource.Play();
	}
}
