/*
 * Drives the ranking panel: a tween slides its content open or shut and the open and close buttons
 * swap after each tween. While the panel is open, a loop started in Start asks the controller for
 * fresh rankings every RangingAutoFreshingDuration seconds. Closing goes through the Android back
 * handler, which plays the tween in reverse at half its duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExclusiveGoodsRangeComponent : MonoBehaviour {
    public static ExclusiveGoodsRangeComponent Instance = null;
    
	public TweenTransform ContentTweenTrans;
	public GameObject CloseBtn;
	public GameObject OpenBtn;
	public bool ContentIsOpen = true;
	/// <summary>
	/// Stored in Start so the full duration can be restored after the halved close.
	/// </summary>
	private float contentTpDuration;

    void Awake() {
        Instance = this;
    } 

	// Use this for initialization
	IEnumerator Start () {
		
		contentTpDuration = ContentTweenTrans.duration;
		Debug.Log("发反反复复==="+contentTpDuration);
		
        // The loop runs as long as the object lives; RangingFreshFlag, set on open and cleared on
        // close, decides whether a pass requests data.
        while(true){
			if(GlobalConst.RangingFreshFlag){
                Debug.Log("自动刷新排名信息");
                ExclusiveGoodsController.Instance.GetRangeInfo_v();
			}
            yield return new WaitForSeconds(GlobalConst.RangingAutoFreshingDuration);
        }
	}
	
	public void CloseRangUI(){
		Manager<AndroidBack>.Instance.OnBackEvt();
	}
	
	void OnAndroidBack(object[] args){
		AndroidBackRang();
	}
	
	private void AndroidBackRang() {
		if (ContentIsOpen) {
			Debug.Log("closeGoodsUI==="+ContentTweenTrans.duration);
			ContentTweenTrans.duration = contentTpDuration/2;
			
			var rankChanggeBgs = GetComponentsInChildren<RankChanggeBg>();
			foreach(var rankChanggeBg in rankChanggeBgs){
				rankChanggeBg.BackColor();
			}
			ContentTweenTrans.enabled = true;
			ContentTweenTrans.PlayReverse();
			ContentTweenTrans.duration = contentTpDuration;
			// ChangeBtn reads the duration after it has been restored, so the buttons come back
			// after the full duration, not the halved one.
			StartCoroutine(ChangeBtn());
			GlobalConst.RangingFreshFlag = false;
		}
	}
	
	public void OpenRangUI() {
		if (!ContentIsOpen) {
			// Registers the back handler so that CloseRangUI or the device back key later closes
			// this panel.
			Manager<AndroidBack>.Instance.AddBackEvt(GlobalConst.ExclusiveRangUIId, OnAndroidBack);
			GlobalConst.RangingFreshFlag = true;
			ContentTweenTrans.enabled = true;
			ContentTweenTrans.Play();
			StartCoroutine(ChangeBtn());
		}
	}

	/// <summary>
	/// Both buttons stay hidden while the tween runs, and ContentIsOpen flips only after the wait.
	/// </summary>
	IEnumerator ChangeBtn() {
		CloseBtn.SetActive(false);
		OpenBtn.SetActive(false);
		yield return new WaitForSeconds(ContentTweenTrans.duration);
		
		ContentIsOpen = !ContentIsOpen;
		if (ContentIsOpen) {
			CloseBtn.SetActive(true);
		}else{
			OpenBtn.SetActive(true);
		}
		
	}
}
