/*
 * Works as one entry of a picker list. PressShow is visible only while the entry is pressed. A
 * click sends this entry's sprite name or label text to PersonalInfoAniManager, hides the list and
 * refreshes the personal info.
 */
using UnityEngine;

public class ChangeClick : MonoBehaviour {

	public GameObject PressShow;
	public TweenScale TsCallsSelect;
	
	void Start () 
	{
	}
 
	
	void OnPress(bool press)
	{
	 if(press)
	   PressShow.SetActive(true);
	 else 
	   PressShow.SetActive(false);
	}
	
	void OnClick()
	{
	   if(this.transform.GetComponent<UISprite>())
	   {
	    PersonalInfoAniManager.Instacne.UpdateConstellation(this.transform.GetComponent<UISprite>().spriteName);
	    PersonalInfoAniManager.Instacne.Star.GetComponent<UIButton>().normalSprite=this.transform.GetComponent<UISprite>().spriteName;
	   }
	   
	   if(this.transform.GetComponent<UILabel>())
	     PersonalInfoAniManager.Instacne.UpdateCall(this.transform.GetComponent<UILabel>().text);
	   
	   // Deactivates the object three parents up, so this entry must stay at exactly that depth in
	   // the hierarchy.
	   this.transform.parent.parent.parent.gameObject.SetActive(false);
       PersonalInfoManager.Instance.UpdateInfo();
	}
	
	public void CallsReverse()
	{
	   GameObject.Find("Call").GetComponent<TweenScale>().PlayReverse();
	}
}
