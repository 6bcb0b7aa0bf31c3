/*
 * Shows or hides tutorial overlays, choosing what to do from the GameObject's own name and
 * PlayerPrefs keys. Start hides the main and hut guides once they have been passed, and reveals
 * LoginPoint for an unpassed login tutorial. Clicks, or a drag on the hut guide, hide the guide
 * and record its key. Only whether a key exists matters, not the string stored under it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialShower : MonoBehaviour {

	public GameObject LoginPoint;

	static Dictionary<string,int> dics;
	static Dictionary<string,int> dicData;

	void Start()
	{
		switch (this.gameObject.name) {
		case "MainGuide":
			if (PlayerPrefs.HasKey ("TutorialPassedmain")) {
				// The main guide hides its parent, not just itself.
				this.transform.parent.gameObject.SetActive (false);
			}
			break;
		case "HutGuide":
			if (PlayerPrefs.HasKey ("TutorialPassedhut")) {
				this.gameObject.SetActive (false);
			}
			break;
		case "LoginGuideFirst":
			if(!(PlayerPrefs.HasKey("TutorialPassedLogin")))
			{
				// LoginGuideFirst only reveals LoginPoint; the object named LoginGuideEnd records
				// the pass, so both need LoginPoint assigned.
				StartCoroutine (Show ());
			}

			break;
		}

	}

	IEnumerator Show()
	{
		// The 0.8-second wait delays the pointer after the scene starts.
		yield return new WaitForSeconds (0.8f);
		LoginPoint.SetActive (true);
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		switch (this.gameObject.name) {
		case "MainGuide":
			this.transform.parent.gameObject.SetActive (false);
			PlayerPrefs.SetString ("TutorialPassedmain","main");
			PlayerPrefs.Save ();
			break;
		case "HutGuide":
			this.gameObject.SetActive (false);
			PlayerPrefs.SetString ("TutorialPassedhut","hut");
			PlayerPrefs.Save ();
			break;
		case "LoginGuideEnd":
			LoginPoint.SetActive (false);
			PlayerPrefs.SetString ("TutorialPassedLogin", "login");
			PlayerPrefs.Save ();
			break;
		}
	}
		
		
	/// <summary>
	/// Dragging the hut guide counts as passing it, the same as clicking.
	/// </summary>
	void OnDrag(Vector2 vec)
	{
		if (this.gameObject.name == "HutGuide") {
			this.gameObject.SetActive (false);
			PlayerPrefs.SetString ("TutorialPassedhut","hut");
			PlayerPrefs.Save ();
		}
	}
}
