/*
 * Drives one chat bubble. InitInfo fills it either from a plain label with the current user's
 * fetched profile or from a Message. Update sizes the board around the text, fades the bubble out
 * after a set time, and removes it once it rises above y = 500. Openuserinfo opens a profile panel
 * at a raised depth.
 */
using System;
using iBoxDB.LocalServer;
using UnityEngine;
using Random = UnityEngine.Random;

public class TalkDialog : MonoBehaviour {

	public int maxwith;
	public UILabel text;
	public UISprite board;
	private float times;
	private bool isFading;

	public Color[] colors = {new Color32(181, 186, 24, 255), new Color32(165, 130, 165, 255),
		new Color32(0, 97, 148, 255), new Color32(99, 155, 48, 255)};

	public UITexture Headtex;
	public UILabel Nickname;
	  
	public int Identid; // 1.为最好用户在线消息 2.为聊天消息
	public string uid;
	public GameObject bg;
   public GameObject PersonalInfoPanel;

	/// <summary>
	/// 新建一个消息泡泡时，会判断用户还在不在聊天区域没有，没有在聊天区域的，会自动消失。
	/// 1.对于系统消息就是按2个，4个，6个来的消息泡泡，系统消息消失自动消失。
	/// 2.而对于用户消息，飞的高度超过界面就会消失。
	///
	/// 所以，不在聊天场景里的话，界面是看不见了。
	///但是没有消失的在界面的泡泡，下一个场景会再create 出来，所以就会有看到被完全遮住的泡泡还显示为一个。
	/// </summary>
	public void InitInfo (string label =null,Message message =null ) {

		// Random.Range with ints excludes the upper bound, so the index runs from 0 to
		// colors.Length - 1.
		var yushu = Random.Range(0, colors.Length);
		bg.GetComponent<UISprite>().color = colors[yushu];
        bg.GetComponent<UISprite>().alpha = 1;//颜色加深，用以区分背景颜色。

        if (!string.IsNullOrEmpty(label))
		{
            Identid = 1;
		    text.text = label;

            // The label branch shows the profile of OpenPersonalInfo.Instance.userID and never
            // sets uid, so Openuserinfo on such a bubble opens the user's own info.
            Manager<UserHttpComp>.Instance.FetchUserInfo(OpenPersonalInfo.Instance.userID, res =>
			{
				LoadImage.CreateSingleton().SetAsyncImage(res.UserInfo.AvatarUrl, Headtex, false);
                Nickname.text = res.UserInfo.Nickname;
			}, error =>
			{
				dialogmanager.Instance.PopupFadeOutMessage(error, 0, 2f);
			});
		}
		else
		{
			// Without a label, message must be non-null, because text, avatar, nickname and user
			// id all come from it.
			Identid = 2;
			text.text = message.MessageContent;
			LoadImage.CreateSingleton().SetAsyncImage(message.UserInfo.AvatarUrl, Headtex, false);
			Nickname.text = message.UserInfo.Nickname;
			uid = message.UserInfo.UserId;
		}
    }
    // Update is called once per frame
    void Update () {
        times += Time.deltaTime;
        // isFading lets the fade start only once: after 6 s a 2 s fade runs and then destroys the
        // bubble, about 8 s after it appeared.
        if (times>6 && !isFading)
        {
            isFading = true;
            var tw = gameObject.AddComponent<TweenAlpha>();
            tw.from = 1;
            tw.to = 0;
            tw.duration = 2;
            tw.method = UITweener.Method.EaseIn;
            tw.AddOnFinished(new EventDelegate(()=> { Destroy(gameObject);}));
        }

        if (transform.localPosition.y > 500)
        {//聊天区域是  X轴：-315 - 330  Y轴： 0 - 500
            Destroy(gameObject);//this is bad result,because if a big text to show, it can't gone
        }

	    // Text 700 or more wide is clamped to maxwith and then grows in height instead.
	    if (text.localSize.x >= 700)
	    {
	        text.width = maxwith;
			text.overflowMethod =UILabel.Overflow.ResizeHeight;
          text.transform.localPosition = new Vector3(0,-5,0);
	    }

		    // The board pads the text by 50 in width and 40 in height, so a 300 x 30 label gives a
		    // 350 x 70 board.
		    board.width = (int) text.localSize.x + 50;

		    board.height = (int) text.localSize.y +40;

	}

public	void Openuserinfo()
	{
		var parentdalog =dialogmanager.Instance.OpenDialog(PersonalInfoPanel, false, 8, null, null);
		// Raises the opened panel's depth by 7, then sets each panel found under it to one above
		// the root's current depth.
		parentdalog.GetComponent<UIPanel>().depth += 7;
		var childUis = parentdalog.GetComponentsInChildren<UIPanel>(true);
		if (childUis != null)
		{
			foreach (var ui in childUis)
			{
                ui.depth = parentdalog.GetComponent<UIPanel>().depth + 1;
			}
		}

		// An empty uid loads the user's own info, and any other uid loads that user's info; both
		// need a child named ScriptsManager that has a PersonalInfoManager.
		if (string.IsNullOrEmpty(uid))
		{//自己的
			parentdalog.transform.FindChild("ScriptsManager").GetComponent<PersonalInfoManager>().FetchMyUserInfo(true);
		}
		else
		{//其他人的
            parentdalog.transform.FindChild("ScriptsManager").GetComponent<PersonalInfoManager>().FetchOtherUserInfo(uid, true);
		}

	}
}
