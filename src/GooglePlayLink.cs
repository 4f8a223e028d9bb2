/*
 * GotoLink opens the store page in a new browser window by running JavaScript on the hosting page.
 */
using UnityEngine;

public class GooglePlayLink : MonoBehaviour
{

    public void GotoLink()
    {

        Application.ExternalEval("window.open('http://play.google.com/store/apps/details?id=com.examplestudio.planaris', '')");
    }
}
