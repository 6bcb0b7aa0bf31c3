/*
 * Toggles a sprite between opaque white with a backdrop shown, and its starting color with the
 * backdrop hidden.
 */
using UnityEngine;

public class RankChanggeBg : MonoBehaviour {
    Color truecolor;
    public GameObject frontcolor;
    public GameObject bg;
	// Use this for initialization
	void Start () {
        // Captured here so that BackColor can restore it; a ToWhite call before Start would make
        // white the saved color.
        truecolor = frontcolor.GetComponent<UISprite>().color;
	}

    public void ToWhite()
    {
        frontcolor.GetComponent<UISprite>().color = new Color32(255,255,255,255);
        bg.SetActive(true);
    }
    public void BackColor()
    {
        frontcolor.GetComponent<UISprite>().color = truecolor;
        bg.SetActive(false);

    }
	
}
