/*
 * A two-step tutorial: the first pocket swaps step 1 for step 2, and the second hides step 2 and
 * saves completion, which hides the tutorial on later starts.
 */
using UnityEngine;

public class PocketTutorial : MonoBehaviour
{
	public GameObject		step1;
	public GameObject		step2;

	// Use this for initialization
	void Start ()
	{
	    if (PlayerPrefs.GetInt("PlayerDidPocketTutorial", 0) != 0)
	    {
            gameObject.SetActive(false);
        }
    }


	public void DidPocket ()
	{
        if (!gameObject.activeSelf)
        {
	        return;
        }

        if (step1.activeSelf)
        {
            step1.SetActive(false);
            step2.SetActive(true);
        }
        else if (step2.activeSelf)
        {
            step2.SetActive(false);
            PlayerPrefs.SetInt("PlayerDidPocketTutorial", 1);
        }
    }
}
