using UnityEngine;

public class NewJiaJU : MonoBehaviour {
    public GameObject olds, news;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Swaps to the new furniture model; clicking again does nothing more.
    /// </summary>
    void OnClick()
    {
        olds.SetActive(false);
        news.SetActive(true);
    }
}
