/*
 * Animates a vignette material: each frame the scale pulses with a sine wave around
 * vignetteScaleNormal, and every noiseUpdateFrequency seconds the noise UV offset jumps to random
 * values up to 100.
 */
using UnityEngine;

public class VignetteAnimator : MonoBehaviour {

	public Material vignetteMaterial;
	public float vignetteScaleNormal;
	public SineWaveSettings vignettePulseWave;

	public float noiseUpdateFrequency = 0.1f;
	private float timeSinceNoiseUpdate;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		vignetteMaterial.SetFloat("VignetteScaler", vignetteScaleNormal + vignettePulseWave.GetValue());


		timeSinceNoiseUpdate += Time.deltaTime;

		if (timeSinceNoiseUpdate >= noiseUpdateFrequency) {
			// Subtracting keeps leftover time, so updates stay on schedule instead of drifting.
			timeSinceNoiseUpdate -= noiseUpdateFrequency;


			vignetteMaterial.SetVector("NoiseUVOffset", new Vector4(Random.value * 100, Random.value * 100));
		}

	}
}
