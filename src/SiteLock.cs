/*
 * Runs once at Start. It can wipe saved preferences and unlock the two extra game modes. In a
 * browser build, it then destroys its own object unless the page's host ends with one of
 * allowedSites.
 */
using UnityEngine;

public class SiteLock : MonoBehaviour {

    public bool clearPlayerPrefs;
    public bool unlockGameModes;
    public string[] allowedSites;

	void Start () {

        // if this is a develop version clear playerprefs
        if(clearPlayerPrefs)
            PlayerPrefs.DeleteAll();

        if (unlockGameModes) {

            // These match the GameModeUnlocked keys, suffixed with the mode number, that
            // GameModeButtonLock and ModeUnlockedNotification read.
            PlayerPrefs.SetInt("GameModeUnlocked1", 1);
            PlayerPrefs.SetInt("GameModeUnlocked2", 1);
        }
	
        // if playing back in browser do a site lock
	    if(Application.isWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // After splitting on slashes, index 2 holds the host, which follows the scheme and the
            // double slash.
            string url = Application.absoluteURL.Split('/')[2];

            bool goodSite = false;

            for(int i=0; i < allowedSites.Length; i++)
            {
                // An entry matches when its first occurrence ends at the host's end: for a
                // 13-character host ending in an 8-character entry, IndexOf returns 5, which
                // equals 13 - 8.
                if(url.IndexOf(allowedSites[i]) >= 0 && url.IndexOf(allowedSites[i]) == url.Length - allowedSites[i].Length)
                {
                    goodSite = true;
                }
            }

            if(!goodSite)
                Destroy(this.gameObject);
        }
	}
}
