/*
 * Displays one music entry as a list row. SetInie fills the labels, shows or hides the background,
 * and stores the id and callback. SelectMysuc passes the stored id back to that callback.
 */
using UnityEngine;

public class MusicListItem : MonoBehaviour {

	public delegate void OnSelectMysuc(string id);

	public UILabel tName;
	public UILabel tStarName;
	public UILabel tTime;
	public UISprite Bg;

	OnSelectMysuc onSelect;

	private bool Showbg;
	void Start () {
	
	}

	void Update () {
	
	}

	private string mID;
	public string ID{
		get {
			return mID;
		}

	}
	public void SetInie(string id,string name,string starname,string time,OnSelectMysuc on,bool showbg)
	{
		if(showbg)
		{
			Bg.enabled=true;
		}else{
			Bg.enabled=false;
		}
		onSelect=on;
		mID=id;
		tName.text=name;
		// Narrows the star-name label by the name label's width plus 10 on every call; for
		// example, widths of 300 and 120 give 170, and a second call on the same row narrows it
		// again.
		tStarName.width=tStarName.width-tName.width-10;
		tStarName.text=starname;
		tTime.text=time;
	}

	public void SelectMysuc()
	{
		if(onSelect!=null)
		{
			onSelect(mID);
		}
	}
}
