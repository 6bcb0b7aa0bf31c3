/*
 * Plays a bouncing scale-in of MusicTS each time this object is enabled, except when no
 * "LotteryOut" key exists and the stored audio is "Hut.mp3". Update hides MusicTS on the first
 * frame the stored audio is anything else.
 */
using UnityEngine;

public class MusicTs : MonoBehaviour
{

	public static MusicTs instance;
	public GameObject MusicTS;
	bool changemusic = true;
	void Awake()
	{
		instance = this;
	}
	void OnEnable()
	{
		if (!PlayerPrefs.HasKey("LotteryOut") && PlayerPrefs.GetString("AudioURI") == "Hut.mp3")
			return;
		MusicTS.transform.localScale = Vector3.zero;
		TweenScale tscale = MusicTS.AddComponent<TweenScale>();
		tscale.from = new Vector3(0, 0, 0);
		tscale.to = new Vector3(1, 1, 1);
		tscale.duration = 0.5f;
		tscale.delay = 0.3f;
		tscale.method = UITweener.Method.BounceIn;
		tscale.AddOnFinished(new EventDelegate.Callback(delegate()
		{
			Destroy(MusicTS.GetComponent<TweenScale>());
		}));
	}
	// Use this for initialization
	void Start()
	{

	}
	void Update()
	{
		if (PlayerPrefs.GetString("AudioURI") != "Hut.mp3" && changemusic)
		{
			MusicTS.SetActive(false);
			// Cleared after the first hide, so Update stops deactivating it for this component's
			// life.
			changemusic = false;
		}
	}
}
