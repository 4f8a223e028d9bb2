/*
 * Each frame sets this bar's width to maxWidth times the average streaming progress of all scenes.
 * It loads MainMenuScene once every scene can be loaded.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour {

    public float maxWidth;

    private RectTransform rectTransform;

	void Start () {

        rectTransform = this.gameObject.GetComponent<RectTransform>();
	}
	
	void Update () {

        float loadingProgress = 0.0f;

        for (int i = 0; i < Application.levelCount; i++)
        {
            loadingProgress += Application.GetStreamProgressForLevel(i);
        }

        // Example: three scenes at 1, 0.5 and 0 average 0.5, so a maxWidth of 400 gives a bar 200
        // wide.
        loadingProgress /= Application.levelCount;
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, loadingProgress * maxWidth);

        bool shouldLoadMainMenu = true;

        for (int i = 0; i < Application.levelCount; i++)
        {
            if (!Application.CanStreamedLevelBeLoaded(i))
            {
                shouldLoadMainMenu = false;
                break;
            }
        }

        if (shouldLoadMainMenu)
        {
            Application.LoadLevel("MainMenuScene");
        }
	}
}
