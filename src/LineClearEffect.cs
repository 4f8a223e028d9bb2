/*
 * Slides the object right at distance/time units per second until it is distance away from its
 * start. It then schedules its own destruction dieTime seconds later.
 */
using UnityEngine;

public class LineClearEffect : MonoBehaviour {

    public float distance = 1.0f;
    public float time = 1.0f;
    public float dieTime = 1.0f;

    private Vector3 startPos;

    private bool didDie = false;

	void Start () {

        startPos = this.transform.position;
	}
	
	void Update () {

        if (Vector3.Distance(startPos, this.transform.position) < distance)
        {
            this.transform.Translate(Vector3.right * distance / time * Time.deltaTime);
        }
        else if(!didDie)
        {
            Destroy(this.gameObject, dieTime);
            // didDie keeps Destroy from being scheduled again on every later frame.
            didDie = true;
        }

	}
}
