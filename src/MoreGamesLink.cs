/*
 * GotoLink opens moreGamesURL in a browser window named More Games by evaluating JavaScript on the
 * hosting page.
 */
using UnityEngine;

public class MoreGamesLink : MonoBehaviour
{

    public string moreGamesURL = "http://www.flasharcadegamessite.com/";

    public void GotoLink()
    {

        Application.ExternalEval("window.open('" + moreGamesURL + "', 'More Games')");
    }
}
