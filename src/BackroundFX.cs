using UnityEngine;

public class BackroundFX : MonoBehaviour
{
	public Gradient mainGradient;	// Main Gradient Used for shader/material
	public float animationSpeedA;	// Speed at which top color changes
	public float animationSpeedB;	// Speed at which middle color changes
	public float animationSpeedC = 1f;	// Speed at which bottom color changes
	public Material bgMaterial;	// Background Material that has gradient values applied

	// Some local Time values to keep track of current colors for the 3 options
	private float curTA;
	private float curTB = 0.2f;
	private float curTC = 0.4f;

	void Update ()
	{
		// Updates the 3 time values based on repeats at the time. Can repeat at different speeds to give more or less randomness
		curTA = Mathf.Repeat(curTA + Time.deltaTime * animationSpeedA, 1f);
		curTB = Mathf.Repeat(curTB + Time.deltaTime * animationSpeedB, 1f);
		curTC = Mathf.Repeat(curTC + Time.deltaTime * animationSpeedC, 1f);

		// passes the 3 different colors at their corresponding color wavelength to the shader we're using
		bgMaterial.SetColor ("_ColorA", mainGradient.Evaluate (curTA));
		bgMaterial.SetColor ("_ColorB", mainGradient.Evaluate (curTB));
		bgMaterial.SetColor ("_ColorC", mainGradient.Evaluate (curTC));
	}
}
