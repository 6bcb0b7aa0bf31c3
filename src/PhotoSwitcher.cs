using UnityEngine;

public class PhotoSwitcher : MonoBehaviour {

	public GameObject Target;
	public Material Photo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
		{
		// Assigning .material gives the renderer its own copy of the material.
		Target.GetComponent<MeshRenderer>().material = Photo;
		}
}
