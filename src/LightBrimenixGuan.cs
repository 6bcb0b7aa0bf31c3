/*
 * Switches between two light setups. LightBrimenix enables light0, hides lightbuttonkai and shows
 * lightbuttonguan; LightGuan does the reverse, each undoing the other.
 */
using UnityEngine;

public class LightBrimenixGuan : MonoBehaviour {
    public GameObject light0, light1,lightbuttonkai,lightbuttonguan;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void LightBrimenix()
    {
        light0.SetActive(true);
        light1.SetActive(false);
        lightbuttonkai.SetActive(false);
        lightbuttonguan.SetActive(true);
    }
    public void LightGuan()
    {
        light0.SetActive(false);
        light1.SetActive(true);
        lightbuttonkai.SetActive(true);
        lightbuttonguan.SetActive(false);
    }
}
