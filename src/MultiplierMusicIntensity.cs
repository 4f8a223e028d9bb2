/*
 * While the game is running, maps TimerCircle.curCombo linearly onto this AudioSource's volume. A
 * combo at or below minMultiplierVolume is silent, and one at or above maxMultiplierVolume is full
 * volume.
 */
using UnityEngine;

public class MultiplierMusicIntensity : MonoBehaviour {

    public int minMultiplierVolume = 5;
    public int maxMultiplierVolume = 25;

    private TimerCircle timerCircle;
    private GameOverManager gameOverManager;
    private AudioSource audioSource;

	// Use this for initialization
	void Start () {

        timerCircle = FindObjectOfType<TimerCircle>();
        gameOverManager = FindObjectOfType<GameOverManager>();
        audioSource = this.gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

        if (!gameOverManager.isGamePlaying)
            return;

        // With the defaults 5 and 25, a combo of 15 gives volume 0.5.
        audioSource.volume = Mathf.InverseLerp(minMultiplierVolume, maxMultiplierVolume, timerCircle.curCombo);
	}
}
