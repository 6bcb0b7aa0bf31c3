/*
 * While A is held, enables light0 and sets the ambient sky colour to grey 0.25; while D is held,
 * it enables light1 with 0.72. If both are held, D's branch runs second and wins.
 */
using UnityEngine;

public class Lightqiehuan : MonoBehaviour {
    public GameObject light0, light1;
	// Use this for initialization
	void Start () {
        Debug.Log(RenderSettings.ambientSkyColor);
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.A))
        {
            light0.SetActive(true);
            light1.SetActive(false);
            RenderSettings.ambientSkyColor = new Color(0.25f,0.25f,0.25f);
        }
        if (Input.GetKey(KeyCode.D))
        {
            light0.SetActive(false);
            light1.SetActive(true);
            RenderSettings.ambientSkyColor = new Color(0.72f, 0.72f, 0.72f);
        }
    }
}
