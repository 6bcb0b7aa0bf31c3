using UnityEngine;

public class UpdateAuto : Manager<UpdateAuto> {

    AndroidJavaClass Up;
    AndroidJavaObject UpObj;

	// Use this for initialization
	void Start () {
        // The current Android activity is needed as the argument to the update agent. Android
        // only.
        Up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        UpObj = Up.GetStatic<AndroidJavaObject>("currentActivity");
        // Up is reused for a second Java class.
        Up = new AndroidJavaClass("com.umeng.update.UmengUpdateAgent");
        Up.CallStatic("update", UpObj);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
