/*
 * FadeOut lowers this object's AudioSource volume linearly from 1 to 0 over fadeTime seconds in a
 * coroutine. GameOverManager calls it for each fade at game over.
 */
using UnityEngine;
using System.Collections;

public class FadeOutAudio : MonoBehaviour {

    public float fadeTime = 1.0f;

    private AudioSource audioSource;

    public void FadeOut()
    {
        audioSource = this.gameObject.GetComponent<AudioSource>();

        if(this.gameObject.activeInHierarchy)
            StartCoroutine(DoFadeOut());
    }

    IEnumerator DoFadeOut()
    {
        float startTime = Time.time;

        while(Time.time < startTime + fadeTime)
        {
            audioSource.volume = ((startTime + fadeTime) - Time.time) / fadeTime;
            yield return 0;
        }

        audioSource.volume = 0.0f;
    }
}
