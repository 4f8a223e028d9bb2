/*
 * Starts its AudioSource silent and raises the volume by fadeInSpeed per second, so 0.5 reaches
 * full volume in 2 seconds. The component then disables itself.
 */
using UnityEngine;

public class FadeInAudio : MonoBehaviour {

    public float fadeInSpeed = 0.5f;

    private AudioSource audioSource;

	void Start () {

        audioSource = this.gameObject.GetComponent<AudioSource>();
        audioSource.volume = 0.0f;
	}
	
	void Update () {

        audioSource.volume = Mathf.Clamp01(audioSource.volume + Time.deltaTime * fadeInSpeed);

        if(audioSource.volume >= 1.0f)
            this.enabled = false;
	}
}
