using UnityEngine;

public class UserFB : MonoBehaviour {
    AndroidJavaClass FB;
    AndroidJavaObject FBobj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// NGUI sends OnClick when this object's collider is clicked. Android only.
	/// </summary>
	void OnClick()
	{
		FB = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		FBobj = FB.GetStatic<AndroidJavaObject>("currentActivity");
		// The activity reference is passed into FeedbackAgent's constructor before FBobj is
		// overwritten.
		FBobj = new AndroidJavaObject("com.umeng.fb.FeedbackAgent", FBobj);
		FBobj.Call("startFeedbackActivity");
	}
}
