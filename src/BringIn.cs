/*
 * DoBringIn sets the BringIn trigger on this object's Animator.
 */
using UnityEngine;

public class BringIn : MonoBehaviour {

    public void DoBringIn()
    {
        this.gameObject.GetComponent<Animator>().SetTrigger("BringIn");
    }
}
