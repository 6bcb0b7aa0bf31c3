/*
 * Flickers a light by setting its intensity each frame to the mean of the last 20 random values,
 * so the flicker is smoothed instead of jumping.
 */
using UnityEngine;

public class Ambiance : MonoBehaviour {
 
    public Light light;
    private float[]  smoothing = new float[20]; 

	// Use this for initialization
	void Start () {
		for (int i = 0; i < smoothing.Length; i++ ){
            smoothing[i] = 0;
        }
    }
	
	// Update is called once per frame
	void Update () {
        float sum = 0;
        for (int i =1 ; i < smoothing.Length; i++ ) {
            smoothing[i - 1] = smoothing[i];
            sum += smoothing[i - 1];

        }
        smoothing[smoothing.Length - 1] = UnityEngine.Random.value;
        sum += smoothing[smoothing.Length - 1];
        // All 20 slots are averaged, so the zeros from Start hold the intensity below its usual
        // level of about 0.5 for the first 19 frames.
        light.intensity = sum / smoothing.Length; ;
	
	}
}
