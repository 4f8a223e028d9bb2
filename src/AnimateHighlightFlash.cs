/*
 * Each TriggerAnimation call drives the _HighlightTime float on this renderer's material from 1
 * down to 0 over animationTime seconds, restarting any flash already running.
 */
using UnityEngine;
using System.Collections;

public class AnimateHighlightFlash : TriggerableAnimation {

    public float animationTime = 1.0f;

    private Material materialToAnimate;

    private int animationPropertyID;

    private IEnumerator highlightRoutine;

	void Start () {

        // the name of the shader property we need
        animationPropertyID = Shader.PropertyToID ("_HighlightTime");
        materialToAnimate = GetComponent<Renderer>().material;
	}
	
    public override void TriggerAnimation()
    {
        if (!Application.isPlaying)
            return;

        // Stopping the earlier routine keeps two flashes from writing the property at once.
        if(highlightRoutine != null)
            StopCoroutine(highlightRoutine);

        highlightRoutine = DoFlash();
        StartCoroutine(highlightRoutine);
    }

    IEnumerator DoFlash()
    {
        float endTime = Time.time + animationTime;

        while(Time.time < endTime)
        {
            // The value falls linearly: with animationTime 1 and 0.25 s elapsed, t is 0.75.
            float t = (endTime - Time.time) / animationTime;

            materialToAnimate.SetFloat(animationPropertyID, t);

            yield return 0;
        }        

        materialToAnimate.SetFloat(animationPropertyID, 0.0f);

        highlightRoutine = null;
    }
}
