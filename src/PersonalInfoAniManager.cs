/*
 * Handles the editable parts of the personal info panel. The nickname and signature inputs swap
 * places with their labels. The constellation and call pickers fill their grids from the fixed
 * name arrays and grow open with a temporary TweenHeight. Update writes an input back to its label
 * once it loses selection, and empties a picker's grid whenever that picker is hidden. ChangeClick
 * entries call UpdateConstellation and UpdateCall.
 */
using UnityEngine;

/// <summary>
/// 这里处理个人信息的一些点击事件
/// </summary>
public class PersonalInfoAniManager : MonoBehaviour {
   /// <summary>
   /// Set in Awake; ChangeClick reaches this component through it.
   /// </summary>
   public  static   PersonalInfoAniManager  Instacne;

   public UILabel NicknameLabel;
   public UIInput NicknameInput;
   public UILabel SignLabel;
   public UIInput SignInput;
   public GameObject StarSelect;
   public GameObject XzPrefab;
   public UIGrid StarGrid;
   public UISprite Star;
   public GameObject CallsSelect;
   public GameObject CallPrefab;
   public UIGrid CallGrid;
   public TweenScale Ts;
   public UILabel Call;
   
   string[] starName=new string[]{"水瓶座","双鱼座","白羊座","金牛座","双子座","巨蟹座","狮子座","处女座","天秤座","天蝎座","射手座","摩羯座"};
   string[] calls=new string[]{"萝莉","小鲜肉","萌妹子","暖男","白富美","高富帅","御姐","大叔","女汉子","怪蜀黍"};
	// Use this for initialization
	void Awake () 
	{
	  Instacne=this;
	  Manager<AndroidBack>.Instance.AddBackEvt("OpenPersonalInfo",HidePerson);
	}
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	   //基础信息的几个状态变化
	   if (NicknameInput.gameObject.activeSelf && !NicknameInput.isSelected)
	   {
		   NicknameLabel.gameObject.SetActive(true);
		   // An empty nickname keeps the previous label, while the signature below copies even an
		   // empty value.
		   if(!string.IsNullOrEmpty(NicknameInput.value))
				NicknameLabel.text=NicknameInput.value;
		   NicknameInput.gameObject.SetActive(false);
	   }
	   if (SignInput.gameObject.activeSelf && !SignInput.isSelected)
	   {
		   SignLabel.gameObject.SetActive(true);
		   SignLabel.text=SignInput.value;
		   SignInput.gameObject.SetActive(false);
	   } 
	   
	   // Rows are destroyed while the picker is hidden, so the next open rebuilds them. The scroll
	   // parent is reset to y = 37 here, and the call grid's parent to y = -26 below.
	   if(!StarSelect.gameObject.activeSelf)
	   {
	        for(int i=StarGrid.transform.childCount - 1; i>=0; i--)
	        {
	            Destroy(StarGrid.transform.GetChild(i).gameObject);
	            StarGrid.RemoveChild(StarGrid.transform.GetChild(i));
	            StarGrid.transform.parent.transform.localPosition=new Vector3(StarGrid.transform.parent.transform.localPosition.x,37,StarGrid.transform.parent.transform.localPosition.z);
	        }
	   }
	   
	   if(!CallsSelect.gameObject.activeSelf)
	   {
	       for(int i=CallGrid.transform.childCount - 1; i>=0; i--)
	        {
	            Destroy(CallGrid.transform.GetChild(i).gameObject);
	            CallGrid.RemoveChild(CallGrid.transform.GetChild(i));
	            CallGrid.transform.parent.transform.localPosition=new Vector3(CallGrid.transform.parent.transform.localPosition.x,-26,CallGrid.transform.parent.transform.localPosition.z);
	        }
	   }
	}
	
	#region nickname和signature的准备工作
	/// <summary>
	/// 修改昵称
	/// </summary>
	public void NicknameClick()
	{
    NicknameLabel.gameObject.SetActive(false);
    NicknameInput.gameObject.SetActive(true);
	NicknameInput.isSelected=true;
	}
	/// <summary>
	/// 修改签名
	/// </summary>
	public void SignClick()
	{
    SignLabel.gameObject.SetActive(false);
    SignInput.gameObject.SetActive(true);
	SignInput.isSelected=true; 
	}
	#endregion
	
	#region 修改星座的准备工作
	public void ConstellationPage()
	{
	    StarSelect.SetActive(true);
		StarGrid.repositionNow=true;
	    // Builds rows only when the grid is empty. Sprite "xz" + (i + 1) pairs with starName[i],
	    // so index 0 gives xz1 with the first name.
	    if(StarGrid.transform.childCount<=0)
	    {
		    for (int i = 0; i < 12; i++)
		    {
		    GameObject xz=NGUITools.AddChild(StarGrid.gameObject,XzPrefab);
		    xz.GetComponent<UISprite>().spriteName="xz"+(i+1);
		    xz.GetComponentInChildren<UILabel>().text=starName[i];
		    StarGrid.AddChild(xz.transform);
	        }
		}
		// The height grows from 73 to 300 over 0.5 seconds. The tween removes itself when
		// finished, so the next open adds a fresh one and they never stack.
		TweenHeight th=StarSelect.AddComponent<TweenHeight>();
		th.from=73;
		th.to=300;
		th.duration=0.5f;
		th.AddOnFinished(delegate()
		{
		  Destroy(StarSelect.GetComponent<TweenHeight>());
		});
	}
	/// <summary>
	/// 更新星座 直接更改spriteName就行
	/// </summary>
	public void UpdateConstellation(string conStr)
	{
	   Star.spriteName=conStr;
	}
	#endregion
	
	#region 修可爱称呼界面的准备工作
	public void CallPage()
	{
	   CallsSelect.gameObject.SetActive(true);
	   if(CallGrid.transform.childCount<=0)
	   {
		   for (int i = 0; i < calls.Length; i++)
		  {
		     GameObject call=NGUITools.AddChild(CallGrid.gameObject,CallPrefab);
		     call.GetComponent<UILabel>().text=calls[i];
		     CallGrid.AddChild(call.transform);
		  }
	   }
	   // Same self-removing tween as the constellation picker, growing from 36 to 218 over 0.2
	   // seconds.
	   TweenHeight th=CallsSelect.AddComponent<TweenHeight>();
		th.from=36;
		th.to=218;
		th.duration=0.2f;
		th.AddOnFinished(delegate()
		{
		  Destroy(CallsSelect.GetComponent<TweenHeight>());
		});
		if(!CallsSelect.activeSelf)
		{
		  Debug.Log("不显示");
		  Ts.PlayReverse();
		}
	}
	
	public void UpdateCall(string callStr)
	{
	  Call.text=callStr;
	}
	#endregion
	
	public void HidePage(GameObject go)
	{
	  go.SetActive(false);
	}
	
	/// <summary>
	/// Registered under "OpenPersonalInfo"; HidePersonalPage raises the back event, and this
	/// handler closes the top dialog.
	/// </summary>
	void  HidePerson(object []obj)         
	{  
	    dialogmanager.Instance.CloseDialog(true); 
	}
	
	//Anroid 返回按键
	public void HidePersonalPage()
	{
	  Manager<AndroidBack>.Instance.OnBackEvt();
	}
}
