/*
 * Drives the login screens' visual state through a static Instance. Its parts are a 60-second SMS
 * countdown run from Update, a shade overlay shown after a page's show delay and faded out with
 * TweenAlpha, confirmation and terms dialogs, tweens that move a star object, and the open and
 * close animation of the third-party login panel. The countdown runs only while CanDown is true;
 * it resets when it reaches zero and when InitCaptchPage runs. Several methods look up scene
 * objects by name on every call (SendAgain, LoginPage, PasswordPage), so those objects must be
 * active for GameObject.Find to return them.
 */
using UnityEngine;
using System.Collections;

public class LoginAniManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. If a second instance wakes, it replaces the first.
	/// </summary>
	public static LoginAniManager Instance;

	/// <summary>
	/// CanDown starts the countdown, goTime accumulates elapsed seconds and countTime is its
	/// length. All three are reset together when it ends.
	/// </summary>
	[Header ("短信界面")]
	//短信界面使用
	public UILabel CountDownLabel;
	//开始计时
	public bool CanDown;
	//计时
	public float goTime;
	//倒计时变量
	public float countTime=60;

	//阴影界面
	public GameObject ShadePage;
	//取消确认界面
	public GameObject SureAndCancelPage;
	//电话号码输入框-界面打开使用
	public UIInput Phone;
	//重新获取验证码
	public GameObject SendCaptchAgainPage;

	//阴影界面消失的时间
	public float HideShadePageTime =1f;

	/// <summary>
	/// Moved by StarMoveUp and StarMoveDown, each of which destroys the previous TweenPosition
	/// before adding a new one.
	/// </summary>
	public GameObject Star;
	//进入的界面？-回退按钮使用
	public RegisterOrBackPw IntoPage=RegisterOrBackPw.no;

	[Header ("密码界面")]
	//服务条款
	public GameObject DealPage;


	/// <summary>
	/// ThirdPages[0] is the panel whose height is tweened, and ThirdPages[1] is the content
	/// switched on and off. UpDownBtns[0] is the open button and UpDownBtns[1] the close button.
	/// </summary>
	[Header ("第三方登陆打开关闭动画使用")]
	//第三方界面动画
	public GameObject[] ThirdPages;
	//第三方登陆界面展示
	public GameObject[] ThirdPageObjs;
	//向上向下的两个按钮
	public GameObject[] UpDownBtns;
	//自身打开和关闭状态判断
	bool isopen = true;
	//等待中的阴影展示
	Coroutine showShade;
	void  Awake ()
	{
		Instance = this;
	}


	// Use this for initialization
	void Start ()
	{
		
	}

    //短信倒计时
    void Update ()
	{
		if (!CanDown)
			return;
		goTime += Time.deltaTime;
		
		// Remaining whole seconds, truncated. For example, goTime 12.7 with countTime 60 gives
		// 47.3, shown as 47.
		var surplusTime = (int)(countTime - goTime);

		CountDownLabel.text = surplusTime + "秒";
		// At zero the label clears and the SendAgain collider is re-enabled so the resend button
		// works again. The timer is then reset for the next run.
		if (surplusTime <= 0) {
			CountDownLabel.text = string.Empty;
			GameObject.Find("SendAgain").GetComponent<BoxCollider>().enabled = true;
			CanDown = false;
			countTime = 60;
			goTime = 0;
		}
	}

    #region 阴影部分
    //展示阴影
	public void ShowShadePage ()
	{
		showShade = StartCoroutine (Show ());
	}
	/// <summary>
	/// Waits for the LoginPage's show duration so the shade appears after the page animation.
	/// HideShadePage can stop it before it fires.
	/// </summary>
	IEnumerator Show ()
	{
		yield return new WaitForSeconds (GameObject.Find ("LoginPage").GetComponent<PageAnimation> ().LoginShowDuration);
		ShadePage.SetActive (true);
	}
	//关闭阴影
	public void HideShadePage ()
	{
		// A show still waiting is dropped, and a shade not shown has nothing to fade. Otherwise each
		// call adds another TweenAlpha. When the fade finishes, the sprite's alpha is restored to 1
		// before hiding, so the next show starts opaque.
		if (showShade != null)
			StopCoroutine (showShade);
		if (!ShadePage.activeSelf)
			return;
		TweenAlpha hidetweener = ShadePage.AddComponent<TweenAlpha> ();
		hidetweener.from = 1;
		hidetweener.to = 0;
		hidetweener.duration = HideShadePageTime;
		hidetweener.AddOnFinished (delegate {	
			Color cl = Color.white;
			cl.a = 1;
			ShadePage.GetComponent<UISprite> ().color = cl;
			ShadePage.SetActive (false);});
	}
    #endregion

    #region 发送确认框
    //取消发送界面
    public void ShowSurePage()
    {
        // An empty phone number shows a fading message instead of the confirm dialog.
        if (string.IsNullOrEmpty(Phone.value))
            dialogmanager.Instance.PopupFadeOutMessage("请输入手机号码", 0, 2);
        else
        SureAndCancelPage.SetActive(true);
    }
    //隐藏短信发送
    public void HideSurePage ()
	{
		SureAndCancelPage.SetActive (false);
	}
	//从短信重新获取验证码
	public void SendCaptchAgain ()
	{
		// Starts the countdown and disables SendAgain until Update re-enables it at zero.
		SendCaptchAgainPage.SetActive (false);
		CanDown = true;
		GameObject.Find ("SendAgain").GetComponent<BoxCollider> ().enabled = false;
	}
	//不发送验证码
	public void NoSendCaptchAgain ()
	{
		SendCaptchAgainPage.SetActive (false);
	}

	#endregion

	#region 界面切换回退按钮使用

	//进入注册界面
	public void IntoRegisterPage ()
	{
		IntoPage = RegisterOrBackPw.Register;
	}

	//进入找回密码界面
	public void IntoBackPwPage ()
	{
		IntoPage = RegisterOrBackPw.BackPw;
	}

	//进入密码设置界面
	public void IntoPasswordPage ()
	{
		//初始化手机验证码界面UI
		InitCaptchPage ();
	}

	//初始化手机验证码界面UI
	void InitCaptchPage ()
	{
		// Puts the countdown in its idle state: no label, resend disabled, and the timer stopped
		// and reset to 60 seconds.
		CountDownLabel.text = string.Empty;
		GameObject.Find ("SendAgain").GetComponent<BoxCollider> ().enabled = false;
		CanDown = false;
		countTime = 60;
		goTime = 0;
	}
	#endregion


		#region 星星动画

	//驱散星星向上移动
	public void StarMoveUp ()
	{
		// The new tween starts from wherever the star is now, so an interrupted move continues
		// from its current position. The delay comes from whichever active PageAnimation
		// FindObjectOfType returns.
		Destroy (Star.GetComponent<TweenPosition> ());
		var starMove = Star.AddComponent<TweenPosition> ();
		starMove.from = Star.transform.localPosition;
		starMove.to = Vector3.zero;
		starMove.delay = FindObjectOfType<PageAnimation> ().LoginShowDuration;
		starMove.duration = 1.5f;
	}
	//驱散星星向下移动
	public void StarMoveDown ()
	{
		Destroy (Star.GetComponent<TweenPosition> ());
		var starMove = Star.AddComponent<TweenPosition> ();
		starMove.from = Star.transform.localPosition;
		// Down moves to y -500 over 1.5 seconds, and up returns to the origin.
		starMove.to = new Vector3 (0, -500, 0);
		starMove.delay = FindObjectOfType<PageAnimation> ().LoginShowDuration;
		starMove.duration = 1.5f;

	}

	#endregion

	#region 密码界面小界面对话框
	//显示服务条款
	public void ShowDealPage ()
	{
		// The password page's show duration is set to 0.6, and all of its children are deactivated
		// before the terms page is shown.
		GameObject.Find ("PasswordPage").GetComponent<PageAnimation> ().LoginShowDuration = 0.6f;
		for (int i=GameObject.Find ("PasswordPage").transform.childCount - 1; i>=0; i--) {
			GameObject.Find ("PasswordPage").transform.GetChild (i).gameObject.SetActive (false);
		}
		DealPage.SetActive (true);
	}

	//隐藏服务条款
	public void HideDealPage ()
	{
		DealPage.SetActive (false);
	}

	//设置对话框弹出
	public void ShowPage (GameObject go)
	{
		go.SetActive (true);
	}
	#endregion



	#region 第三方登陆打开关闭动画
	//打开下边的内容
	public void OpenThirdPage ()
	{
		AddAnimation (true);
	}
	//关闭下边的内容
	public void HideThirdPage ()
	{
		AddAnimation (false);
		// After the close animation starts, each content object's local y is set to 0 at once. The
		// position tween has already captured its start point.
		for (int i=0; i<ThirdPageObjs.Length; i++) {
			var PageObj = ThirdPageObjs [i];
			var pos = PageObj.transform.localPosition;
			pos.y = 0;
			PageObj.transform.localPosition = pos;
		}
	}

		//打开或者关闭第三方登陆界面
	void AddAnimation (bool up)
	{
		for (int i=0; i<ThirdPageObjs.Length; i++) {
			var PageObj = ThirdPageObjs [i];
			Destroy (PageObj.GetComponent<TweenPosition> ());
			Destroy (ThirdPages [0].GetComponent<TweenHeight> ());
			BtnMove (up);   
			if (up) {
				ThirdPages [1].SetActive (true);
				var pageHeight = ThirdPages [0].AddComponent<TweenHeight> ();
				pageHeight.from = 80;
				pageHeight.to = 238;
				pageHeight.duration = 0.8f;
				pageHeight.method = UITweener.Method.BounceIn;

				// Opening slides each object from 50 units below y 0 up to y 0 in 0.3 s. Meanwhile
				// the panel grows from height 80 to 238 in 0.8 s.
				var end = PageObj.transform.localPosition;
				end.y = 0;
				var begin = end;
				begin.y -= 50;

				var tw = PageObj.AddComponent<TweenPosition> ();
				tw.from = begin;
				tw.to = end;
				tw.duration = 0.3f;
				tw.method = UITweener.Method.EaseIn;
			} else if (!up) {
				var pageHeight = ThirdPages [0].AddComponent<TweenHeight> ();
				pageHeight.from = 238;
				pageHeight.to = 80;
				pageHeight.duration = 0.6f;
				pageHeight.method = UITweener.Method.BounceIn;

				// Closing slides each object 50 units down from where it is and shrinks the panel
				// from 238 to 80. The content object is hidden when the slide finishes.
				var end = PageObj.transform.localPosition;
				end.y -= 50;
				var tw = PageObj.AddComponent<TweenPosition> ();
				tw.from = PageObj.transform.localPosition;
				tw.to = end;
				tw.duration = 0.2f;
				tw.method = UITweener.Method.EaseIn;
				tw.AddOnFinished (delegate {
					ThirdPages [1].SetActive (false);
				});
			}

		}

		isopen = !isopen;
	}

		//按钮的位置变化
	void BtnMove (bool up)
	{  
		if (up) {

			// The collider is off during the tween, so the button can't be pressed again mid-move.
			// On finish, the button is hidden and put back at its start position, and the other
			// button is shown.
			var box = UpDownBtns [0].GetComponent<BoxCollider> ();
			box.enabled = false;
			var btnpos = UpDownBtns [0].AddComponent<TweenPosition> ();
			btnpos.from = UpDownBtns [0].transform.localPosition;
			// The open button rises 155 units in 0.8 s, and the close button drops 145 units in
			// 0.6 s.
			btnpos.to = btnpos.from + new Vector3 (0, 155, 0);
			btnpos.duration = 0.8f;
			btnpos.method = UITweener.Method.BounceIn;

			btnpos.AddOnFinished (delegate {
				box.enabled = true;
				Destroy (UpDownBtns [0].GetComponent<TweenPosition> ());
				UpDownBtns [0].SetActive (false);
				UpDownBtns [1].SetActive (true);
				UpDownBtns [0].transform.localPosition = btnpos.from;
			});
		} else if (!up) {

			var box = UpDownBtns [1].GetComponent<BoxCollider> ();
			box.enabled = false;
			var btnpos = UpDownBtns [1].AddComponent<TweenPosition> ();
			btnpos.from = UpDownBtns [1].transform.localPosition;
			btnpos.to = btnpos.from + new Vector3 (0, -145, 0);
			btnpos.duration = 0.6f;
			btnpos.method = UITweener.Method.BounceIn;

			btnpos.AddOnFinished (delegate {
				box.enabled = true;
				UpDownBtns [1].SetActive (false);
				UpDownBtns [0].SetActive (true);
				Destroy (UpDownBtns [1].GetComponent<TweenPosition> ());
				// The close button's start position is restored 0.2 s after it is hidden, through
				// ThirdPageVisable.
				StartCoroutine (ThirdPageVisable (btnpos.from));
			});
		}
	}
	//协同调整UI
	IEnumerator ThirdPageVisable (Vector3 pos)
	{
		yield return new WaitForSeconds (0.2f);
		UpDownBtns [1].transform.localPosition = pos;
	}

	#endregion
}
