/*
 * Flips between two pages when a mostly horizontal drag ends in the set direction. This page and
 * nextPage each run Play, which hides the page, plays its tween forward or back in turn and shows
 * the page again after the tween's duration. Further drags are ignored until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DragSwitchPage : MonoBehaviour {
	public UIScrollView ScrollV;
	public bool DirectRight = true;
	public TweenPosition selfTween;
	public DragSwitchPage nextPage;
	public GameObject page;
	
	private bool enableDragFlag = true;
	private bool ForwardFlag = true;
	
	private float dragDistanceX = 0;
	private float dragDistanceY = 0;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	/// <summary>
	/// Only the last drag delta is kept, so OnDragEnd judges the final movement and not the drag's
	/// total.
	/// </summary>
	void OnDrag(Vector2 delta){
		dragDistanceX = delta.x;
		dragDistanceY = delta.y;
	}
	
	void OnDragEnd(){
		if(enableDragFlag){
			// Example: with DirectRight true, a final delta of (5, 2) starts the flip, while (5,
			// 7) or (-5, 0) does not.
			if((DirectRight&&dragDistanceX>0&&Mathf.Abs(dragDistanceY)<Mathf.Abs(dragDistanceX)) || 
				(!DirectRight&&dragDistanceX<0&&Mathf.Abs(dragDistanceY)<Mathf.Abs(dragDistanceX))) {
				enableDragFlag = false;
				StartCoroutine(Play());
				StartCoroutine(nextPage.Play());
			}
		}
	}
	
	
	public IEnumerator Play(){
		page.SetActive(false);
		if(ForwardFlag){
			selfTween.enabled = true;
			selfTween.Play();
			ForwardFlag = false;
		}else{
			selfTween.PlayReverse();
			ForwardFlag = true;
		}
		if(null!=ScrollV){
			ScrollV.Scroll(0.001f);
		}
		yield return new WaitForSeconds(selfTween.duration);
		page.SetActive(true);
		enableDragFlag = true;
		dragDistanceX = 0;
		dragDistanceY = 0;
		if(null!=ScrollV){
			ScrollV.Scroll(-0.001f);
		}
	}
}
