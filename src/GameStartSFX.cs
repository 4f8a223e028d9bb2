/*
 * Plays the gameStart source once at Start if its object is active.
 */
using UnityEngine;

public class GameStartSFX : MonoBehaviour {

    public AudioSource gameStart;

	void Start () {

        if(gameStart.gameObject.activeInHierarchy)
            gameStart.Play();
	
	}

}
