using UnityEngine;

/// <summary>
/// Survives scene loads and resumes the session once at start.
/// </summary>
public class UmengManager : MonoBehaviour {

    /// <summary>
    /// Starts true because Start already resumed, so the first pause callback calls onPause.
    /// </summary>
    bool isPause = true;
	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}
	/// <summary>
	/// Ignores Unity's pause flag and alternates on each call.
	/// </summary>
	void OnApplicationPause()
	{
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
