/*
 * Button handlers for the phone login flow. The public methods swap PageAnimation pages by calling
 * LoginHide on one and Login on another. They also forward to LoginAniManager.Instance for the
 * shade, dialogs and star movement, and to LoginManager.Instance for captcha, password and QQ
 * checks. Entering registration or password recovery also records in LoginAniManager which of the
 * two flows was entered.
 */
using UnityEngine;

public class LoginAndroidback : MonoBehaviour
{
	public  PageAnimation Login;
	public  PageAnimation InputPhone;
	public  PageAnimation Captcha;
	public  PageAnimation Password;
	public  PageAnimation Service;

	/// <summary>
	/// Matches BackPassword except for the recorded flow. The shade appears after a page's show
	/// duration, and the star tween is delayed the same way.
	/// </summary>
	public void Reigster ()
	{
		Login.LoginHide ();
		InputPhone.Login ();
		LoginAniManager.Instance.ShowShadePage ();
		LoginAniManager.Instance.IntoRegisterPage ();
		LoginAniManager.Instance.StarMoveDown ();
	}

	private void OnRegister ()
	{
		
	}

	public void BackPassword ()
	{
		Login.LoginHide ();
		InputPhone.Login ();
		LoginAniManager.Instance.ShowShadePage ();
		LoginAniManager.Instance.IntoBackPwPage ();
		LoginAniManager.Instance.StarMoveDown ();
	}

	/// <summary>
	/// 手机号码界面则会登录界面
	/// </summary>
	public void InputPhoneBack ()
	{
		// Reverses Reigster and BackPassword: HideShadePage cancels a shade still waiting to
		// appear and fades a visible one, and StarMoveUp returns the star to the origin.
		InputPhone.LoginHide ();
		Login.Login ();
		LoginAniManager.Instance.HideShadePage ();
		LoginAniManager.Instance.StarMoveUp ();
	}

	/// <summary>
	/// 弹出验证码发送界面确认
	/// </summary>
	public void InputPhoneSend ()
	{
		LoginAniManager.Instance.ShowSurePage ();
	}


	/// <summary>
	/// 检验验证码界面返回到手机号码界面
	/// </summary>
	public void CaptchaBack ()
	{
		// Captcha, Service and Password move back and forth only among each other, so the shade
		// and star stay where they are.
		Captcha.LoginHide ();
		InputPhone.Login ();
	}

	/// <summary>
	/// 返回获取新的验证码界面
	/// </summary>
	public void NoCaptcha ()
	{
		Captcha.LoginHide ();
		Service.Login ();
	}

	/// <summary>
	/// 弹出发送验证码界面
	/// </summary>
	public void SendCaptchAgain (GameObject go)
	{
		// Shows whatever dialog object the button passes in.
		LoginAniManager.Instance.ShowPage (go);
	}

	/// <summary>
	/// 手机验证弹出对话框
	/// </summary>
	public void CheckCaptch ()
	{
		LoginManager.Instance.CheckCaptch ();
	}

	public void SureSendCaptch ()
	{
		LoginManager.Instance.SureSendCaptcha ();
	}

	/// <summary>
	/// 关闭发送对话框
	/// </summary>
	public void HideSurePage ()
	{
		LoginAniManager.Instance.HideSurePage ();
	}

	public void SureSendCaptchAgain ()
	{
		LoginManager.Instance.SendCapthaAgain ();
	}

	public void NoSendCaptchAgain ()
	{
		LoginAniManager.Instance.NoSendCaptchAgain ();
	}

	public void BackPassWord ()
	{
		Password.LoginHide ();
		Captcha.Login ();
	}

	public void CheckPassword ()
	{
		LoginManager.Instance.CheckPasswd ();
	}

	public void ShowDealPage ()
	{
		LoginAniManager.Instance.ShowDealPage ();
	}


	public void ServicePageBack ()
	{
		Service.LoginHide ();
		Captcha.Login ();
	}

	public void CommitQQ ()
	{
		LoginManager.Instance.CommitQQ ();
	}


	public void DealBack ()
	{
		LoginAniManager.Instance.HideDealPage ();
		Password.Login ();
	}
}
