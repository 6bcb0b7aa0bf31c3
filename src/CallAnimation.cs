/*
 * Scales this object up with its TweenScale while it is pressed. On release it waits 0.2 seconds
 * and scales back only if CallsSelect is not active.
 */
using UnityEngine;
using System.Collections;

public class CallAnimation : MonoBehaviour 
{
	public TweenScale Ts;
	public GameObject CallsSelect;
	
	void Start () 
	{
	   Ts=this.transform.GetComponent<TweenScale>();
	}
	
	void Update () 
	{
	
	}
	
	
	void OnPress(bool press)
	{
	  if(press)
	  {
	     Ts.PlayForward();
	  }
	  else if(!press)
	  {
	     StartCoroutine(AniReverse());
	  }
	}
	
	IEnumerator AniReverse()
	 {
	   yield return new WaitForSeconds(0.2f);
	   if(!CallsSelect.activeSelf)
	     Ts.PlayReverse();
	 }
}
