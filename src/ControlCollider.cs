using UnityEngine;

/// <summary>
/// The button responds only in portrait, checked every frame.
/// </summary>
public class ControlCollider : MonoBehaviour {
    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
       if(Screen.orientation==ScreenOrientation.Portrait)
       {
           this.transform.GetComponent<UIButton>().enabled=true;
       }
       else
       {
           this.transform.GetComponent<UIButton>().enabled = false;
       }
	}
}
