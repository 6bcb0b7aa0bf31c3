/*
 * Scales this object to 1.3 while OnPress last reported a press, and back to 1.0 after release.
 * Update reapplies the scale every frame from the stored flag.
 */
using UnityEngine;

public class ButtonOutIn : MonoBehaviour {
    private bool isshow;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (isshow)
        {
            transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        }
        else {
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
	}

    public void OnPress(bool bpress)
    {
        if (bpress)
        {
            isshow = bpress;
        }
        else {
            isshow = bpress;
        }
    }
}
