using UnityEngine;

/// <summary>
/// Survives scene loads and resumes the session once at start.
/// </summary>
public class UmengManager : MonoBehaviour {

    /// <summary>
    /// True while running. Starts true because Start already resumed, so the first paused callback
    /// calls onPause.
    /// </summary>
    bool isPause = true;
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}
	/// <summary>
	/// Follows Unity's pause flag: a call that would not change the state (e.g. not-paused at
	/// startup) reports nothing, so pause and resume still alternate.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus != isPause)
		{
			return;
		}
		if (isPause)
		{
			Umeng.Analytics.onPause();
		}
		else
		{
			 Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
		}
		
		isPause = !isPause;
	}

	void OnApplicationQuit()
	{
		Umeng.Analytics.onKillProcess();
	}
}
