/*
 * GameOver stops play, sets placeLocked on the TetronimoPlacer, saves and shows the reason, and
 * fades each listed FadeOutAudio whose object is active. It also plays the game-over clip and
 * fires the GameOver animation trigger half a second later. GameOverAnimationDone loads
 * GameOverScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameOverManager : MonoBehaviour {

    public Text reasonText;

    public FadeOutAudio[] allAudioFades;

    public AudioSource gameOverClip;

    public bool isGamePlaying = true;

    public void GameOverAnimationDone()
    {
        Application.LoadLevel("GameOverScene");
    }

    public void GameOver(string reason)
    {
        isGamePlaying = false;

        FindObjectOfType<TetronimoPlacer>().placeLocked = true;

        // The saved reason is what SetGameOverReason displays in the next scene.
        PlayerPrefs.SetString("GameOverReason", reason);
        reasonText.text = reason;

        StartCoroutine(DelayedGameOver());

        foreach (FadeOutAudio fadeOut in allAudioFades)
        {
            if(fadeOut.gameObject.activeInHierarchy)
                fadeOut.FadeOut();
        }

        if(gameOverClip.isActiveAndEnabled)
            gameOverClip.Play();
    }

    IEnumerator DelayedGameOver()
    {
        yield return new WaitForSeconds(0.5f);

        this.gameObject.GetComponent<Animator>().SetTrigger("GameOver");

    }
}
