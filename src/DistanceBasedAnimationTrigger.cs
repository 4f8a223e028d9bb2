/*
 * Triggers a TriggerableAnimation every delayBetween seconds. The first trigger is delayed in
 * proportion to the object's distance from the origin, so objects farther out start later.
 */
using UnityEngine;

public class DistanceBasedAnimationTrigger : MonoBehaviour {

    public float distanceMultiplier = 1.0f;
    public float delayBetween = 1.0f;
    public float initialDelay = 0.0f;

    public bool basedOnParent = true;

    private float nextAnimationTime;

    public TriggerableAnimation animationToTrigger;

    void Start()
    {

        float distanceFromCenter = 0.0f;

        if (basedOnParent)
        {
            // localPosition measures from the parent's origin; position measures from the world
            // origin.
            distanceFromCenter = this.transform.localPosition.magnitude;
        }
        else
        {
            distanceFromCenter = this.transform.position.magnitude;
        }

        // Example: distance 2, multiplier 0.5, delayBetween 1 and initialDelay 0 give a first
        // trigger 2 seconds after Start.
        nextAnimationTime = Time.time + delayBetween + (distanceFromCenter * distanceMultiplier) + initialDelay;

        if (animationToTrigger == null)
            animationToTrigger = this.gameObject.GetComponent<TriggerableAnimation>();
    }

    void Update()
    {

        if (Time.time >= nextAnimationTime)
        {

            animationToTrigger.TriggerAnimation();

            nextAnimationTime = Time.time + delayBetween;

        }

    }
}
