/*
 * DoDismiss sets the Dismiss trigger on this object's Animator.
 */
using UnityEngine;

public class Dismiss : MonoBehaviour {

    public void DoDismiss()
    {
        this.gameObject.GetComponent<Animator>().SetTrigger("Dismiss");
    }
}
