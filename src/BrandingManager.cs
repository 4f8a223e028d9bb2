/*
 * Keeps a single BrandingManager alive across scene loads. A later duplicate destroys its own
 * object, and the branding scripts read its two flags in Start.
 */
using UnityEngine;

public class BrandingManager : MonoBehaviour
{

    public bool showPrimarySponsorBranding = true;
    public bool showGooglePlayBranding = true;
    public static BrandingManager instance { get; private set; }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
