/*
 * DoLoadScene waits delay seconds in a coroutine, then loads sceneToLoad by name, so a UI event
 * can delay a scene change.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour {

    // The scene that should be loaded
    public string sceneToLoad;

    public void DoLoadScene(float delay)
    {
        StartCoroutine(DelayedLoadScene(delay));
    }

    IEnumerator DelayedLoadScene(float delay)
    {
        yield return new WaitForSeconds(delay);

        Application.LoadLevel(sceneToLoad);
    }
}
