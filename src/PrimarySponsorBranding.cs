/*
 * Hides this object at Start when a BrandingManager exists and its primary sponsor flag is off.
 */
using UnityEngine;

public class PrimarySponsorBranding : MonoBehaviour
{

	void Start()
    {

        BrandingManager bm = BrandingManager.instance;

        if (bm && !bm.showPrimarySponsorBranding) {

            this.gameObject.SetActive(false);
        }
    }

}
