/*
 * Hides this object at Start when a BrandingManager exists and its Google Play flag is off.
 */
using UnityEngine;

public class GooglePlayBranding : MonoBehaviour
{

    void Start()
    {

        BrandingManager bm = BrandingManager.instance;

        if (bm && !bm.showGooglePlayBranding) {

            this.gameObject.SetActive(false);
        }
    }

}
