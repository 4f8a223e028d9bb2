/*
 * Connects the web-player build to the Kongregate page script. A single persistent instance asks
 * the page to start the API, gets the user info back through SendMessage, and then submits the
 * three saved high scores as stats. The public static flag and user name can be read anywhere, and
 * stats are sent only after the API callback has set the flag.
 */
using UnityEngine;
using System;

public class KongregateAPI : MonoBehaviour {
	public static bool isKongregate = false;
	public static String userName = "Guest";
	
	void Start() {
		// Keeps one instance alive across scenes, and only in the web player, because the page
		// callbacks address an object called '_KongAPI'.
		if(FindObjectsOfType(typeof(KongregateAPI)).Length > 1 || !Application.isWebPlayer) {
			Destroy(this.gameObject);
		} else {
			DontDestroyOnLoad(this.gameObject);
			
			// Attempt to init API and tell it what to call OnKongregateAPILoaded() function on this gameObject
			Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){"+
				" kongregateUnitySupport.initAPI('_KongAPI', 'OnKongregateAPILoaded');" +
				"};");
		}
	}
	
	public void OnKongregateAPILoaded(string userInfo) {
		// API Loaded
		isKongregate = true;
		
		// "|"[0] gives the char separator; index 1 is taken as the user name, so input with no '|'
		// would throw.
		string[] userInfoParams = userInfo.Split("|"[0]);
		userName = userInfoParams[1];

		SubmitStats();

		// Adds a page-side login listener that joins id, username and token with '|' and sends
		// them to OnKongregateUserSignedIn, so a later sign-in updates the name and resubmits
		// stats.
		Application.ExternalEval(
			"kongregate.services.addEventListener('login', function(){" +
			"	var services = kongregate.services;" +
			"	var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
			"	kongregateUnitySupport.getUnityObject().SendMessage('_KongAPI', 'OnKongregateUserSignedIn', params);" +
			"});"
		);
	}
	
	public void OnKongregateUserSignedIn(string userInfo) {
		// User has changed
		string[] userInfoParams = userInfo.Split("|"[0]);
		userName = userInfoParams[1];

		SubmitStats();
	}	

	public void SubmitStats(){
		if (isKongregate){
			// Each key is 'HighScore' plus the mode number (Speed gives 'HighScore1') and defaults
			// to 0 when never saved; Speed is reported under the multiplier stat name.
			Application.ExternalCall("kongregate.stats.submit", "NormalHighscore", 			PlayerPrefs.GetInt("HighScore"+(int)GameMode.Normal,0));
			Application.ExternalCall("kongregate.stats.submit", "MultiplierHighscore", 		PlayerPrefs.GetInt("HighScore"+(int)GameMode.Speed,0));
			Application.ExternalCall("kongregate.stats.submit", "SurvivalHighscore", 		PlayerPrefs.GetInt("HighScore"+(int)GameMode.Survival,0));
		}
	}
}
