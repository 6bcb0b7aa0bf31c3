/*
 * Draws this panel one depth level above the UIPanel found three parents up.
 */
using UnityEngine;

public class MusicPanel : MonoBehaviour {

	void Start () {
		transform.GetComponent<UIPanel> ().depth = transform.parent.parent.parent.GetComponent<UIPanel> ().depth + 1;
	}

	void Update () {
	
	}
}
