/*
 * At Start, deactivates this object on mobile platforms when disableOnMobile is set, and on all
 * other platforms when disableOnPC is set.
 */
using UnityEngine;

public class PlatformDisabler : MonoBehaviour {

    public bool disableOnMobile;
    public bool disableOnPC;

	// Use this for initialization
	void Start () {

        if (Application.isMobilePlatform) {

            if (disableOnMobile)
                this.gameObject.SetActive(false);
        }
        else
        {
            if(disableOnPC)
                this.gameObject.SetActive(false);
        }
	}
}
