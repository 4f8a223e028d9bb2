/*
 * Abstract base component; concrete subclasses implement TriggerAnimation, so callers can start
 * any animation through one shared type.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class TriggerableAnimation : MonoBehaviour{
	
	public abstract void TriggerAnimation ();
}
