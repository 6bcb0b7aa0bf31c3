using UnityEngine;

public class InVideo : MonoBehaviour {
    public TweenPosition invideo;
    private float inORout;
    // Use this for initialization
    void Start () {
        // Starting at 4 makes the first click odd, so the first click slides the video panel in.
        inORout = 4.0f;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
        inORout++;
        if (inORout % 2 != 0)
        {
            invideo.PlayForward();
        }
        else {
            invideo.PlayReverse();
        }
    }
}
