/*
 * Drives the main page. A coroutine started in Start raises a shared visitor count in GameData
 * every 240 seconds and shows it three ways: as label text, as a slider fraction of 200 and as a
 * label color. The button handlers either load the hut scene after a fade, load the live scene, or
 * pop a fading message; both scene paths destroy MainRoot. The static instance is only set in
 * Start, so it is null before this component's first frame.
 */
using UnityEngine;
using System.Collections;

public class MainPageManager : MonoBehaviour
{
	//服务器人数及状态
	private const int Allpeople = 200;
	public GameObject MainRoot;
	public UITexture miantex;
	public UILive uiLvie;
	public static MainPageManager instance;
	public UISlider peopleslider;
	public UILabel precentname;
	/// <summary>
	/// Nine label colors, one per band of the fill fraction chosen in Changgecolor.
	/// </summary>
	private Color[] colors = new Color[]{new Color32(22, 141, 70, 255) , new Color32(26, 162, 132, 255) , new Color32(31, 175, 179, 255),
		new Color32(42, 173, 213, 255) , new Color32(75, 126, 202, 255) , new Color32(140, 70, 186, 255) , new Color32(191,31,164,255) , 
		new Color32(207, 33, 137, 255) , new Color32(227, 99, 35, 255) };

	void Start()
	{
		instance = this;
		StartCoroutine(PersonalNumber());
	}


	/// <summary>
	///服务器人数
	/// </summary>
	/// <returns></returns>
	private IEnumerator PersonalNumber()
	{
		while (true)
		{
			// Random.Range with int arguments excludes the upper bound, so each tick adds 1 to 9.
			int addnum = UnityEngine.Random.Range(1, 10);
			Manager<GameData>.Instance.Totalpeople += addnum;
			float precents = (float)Manager<GameData>.Instance.Totalpeople / Allpeople;
			precentname.text = Manager<GameData>.Instance.Totalpeople.ToString();
			peopleslider.value = precents;
			// Passes the slider value rather than precents, so the color follows whatever range
			// the slider itself keeps.
			Changgecolor(peopleslider.value);
			yield return new WaitForSeconds(240f);
		}
	}

	private void Changgecolor(float precent)
	{
		// Bands are tenths above 0.2: 0.65 falls in [0.6, 0.7) and gets colors[5]; at 1 or above
		// no branch matches and the label keeps its last color.
		if (precent <= 0.2f)
			precentname.color = colors[0];
		else if (precent > 0.2f && precent < 0.3f)
			precentname.color = colors[1];
		else if (precent >= 0.3f && precent < 0.4f)
			precentname.color = colors[2];
		else if (precent >= 0.4f && precent < 0.5f)
			precentname.color = colors[3];
		else if (precent >= 0.5f && precent < 0.6f)
			precentname.color = colors[4];
		else if (precent >= 0.6f && precent < 0.7f)
			precentname.color = colors[5];
		else if (precent >= 0.7f && precent < 0.8f)
			precentname.color = colors[6];
		else if (precent >= 0.8f && precent < 0.9f)
			precentname.color = colors[7];
		else if (precent >= 0.9f && precent < 1f)
			precentname.color = colors[8];
	}

	#region 进入小屋
	public void IntoHut()
	{
		// Reports the button click before the delayed transition starts.
		Manager<UmengStat>.Instance.HutStarBtnClick();
		StartCoroutine(Into());
	}

	private IEnumerator Into()
	{
		yield return new WaitForSeconds(1.5f);
		TweenAlpha alpha = miantex.gameObject.AddComponent<TweenAlpha>();
		alpha.from = 0.0f;
		alpha.to = 1.0f;
		alpha.duration = 1.0f;

		// The hut scene is not loaded here; it loads when the delegate stored under "Loading" is
		// invoked.
		Universe.SetTypeDelegate("Loading", delegate(string type)
		{
			SceneManager.LoadScene(SceneManager.SceneType.HutDynamicBase);
		});

		// DestroyImmediate removes MainRoot within this call rather than at the end of the frame.
		DestroyImmediate(MainRoot);
	}
	#endregion
	#region 打开直播页面
	public void OpenLive()
	{
		SceneManager.LoadScene(SceneManager.SceneType.Live);
		DestroyImmediate(MainRoot);
	}
	#endregion

	#region 新星球
	public void NewStar()
	{
		dialogmanager.Instance.PopupFadeOutMessage("此星球正在建设中", 0, 2f);
	}

	#endregion
}
