/*
 * DoNextScene checks every frame until the next scene in build order can be loaded from the
 * stream, then loads it and ends the coroutine.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenLoadScene : MonoBehaviour {
	
    public void DoNextScene()
    {
        StartCoroutine(LoadNextScene());
    }

    IEnumerator LoadNextScene()
    {
        while (true)
        {
            if (Application.CanStreamedLevelBeLoaded(Application.loadedLevel+1))
            {
                Application.LoadLevel(Application.loadedLevel+1);
                break;
            }

            yield return null;
        }
    }
}
