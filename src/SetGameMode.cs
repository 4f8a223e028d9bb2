/*
 * Saves the chosen mode number under CurGameMode for later scenes to read.
 */
using UnityEngine;

public class SetGameMode : MonoBehaviour {

    public void DoSetGameMode(int mode)
    {
        PlayerPrefs.SetInt("CurGameMode", mode);
    }
}
