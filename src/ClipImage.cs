/*
 * Shows the current avatar, captures a square of the screen and uploads it as the new avatar.
 * Start uses the cached GameData.HeadImage, or downloads from CacheManager.HEAD when there is
 * none. Clip waits for the end of the frame, reads the square and posts it as a JPEG form while a
 * loading dialog is open. On success it caches the captured texture and calls Back, which goes
 * through the AndroidBack handler registered in Awake; that handler loads MainPage.
 */
using UnityEngine;
using System.Collections;

public class ClipImage : MonoBehaviour {

    public UITexture TextureImage;
	public float HeadWidth;
	public float HeadHeight;
	private Texture2D SelectedImage;


	void Awake()
	{
	  // Registers OnBacktoMain under the key "ClipImage"; Back depends on OnBackEvt reaching it.
	  Manager<AndroidBack>.Instance.AddBackEvt("ClipImage", OnBacktoMain);
	}

	void Start ()
	{
        if(Manager<GameData>.Instance.HeadImage!=null)
        {
            TextureImage.mainTexture=Manager<GameData>.Instance.HeadImage;
        }
        else
        {
          StartCoroutine(Load());
        }
	}
	
	IEnumerator Load()
	{
	   WWW hd=new WWW(Manager<CacheManager>.Instance.HEAD);
       yield return hd;
	   TextureImage.mainTexture=hd.texture;
	}
	
	void Update () 
	{
	
	}
	
	IEnumerator Show()
	{    
	  int height=(int)(720/HeadWidth*HeadHeight);
	  yield return new WaitForEndOfFrame();
	  Debug.Log("height"+height);
      TextureImage.width = 720;
	  TextureImage.height = height;
	  Debug.Log(TextureImage.width+"???"+TextureImage.height);
	}
	
	/// <summary>  
    /// 生成截屏方法  
    /// </summary>  
    /// <returns></returns>  
    private Texture2D CaptureScreenshot2(Rect rect)  //rect截取的矩形 ,false不需要创建mipmap
    {  
        //用Texture2D接受矩形内容
        Texture2D Screenshot = new Texture2D(Screen.width-6, Screen.width-6, TextureFormat.RGB24, false);  
        //按像素遍历矩形  
        Screenshot.ReadPixels(rect, 0, 0);  
        //执行更改  
        Screenshot.Apply();  
        return Screenshot;  
    }


    public void Clip()
    {
      StartCoroutine(PostImage());
    }
     
     IEnumerator PostImage()
     {
           // ReadPixels reads from the frame buffer, so the capture has to wait until the frame
           // has finished rendering.
           yield return new WaitForEndOfFrame(); 
           // The square has side Screen.width - 6 and starts 3 pixels in. The y offset scales 277
           // per 1280 of screen height: a 1280-high screen gives 277 + 3 = 280, and a 1920-high
           // screen gives 415 + 3 = 418 because of integer division.
           SelectedImage = CaptureScreenshot2(new Rect(3, Screen.height*277/1280+3, Screen.width -6, Screen.width -6));
	       byte[] bytes = SelectedImage.EncodeToJPG();
	       Debug.Log(bytes);
	       WWWForm form = new WWWForm();
	       form.AddField("userId", Manager<UserDao>.Instance.GetAutoUser().UserID);
	       form.AddField("token", Manager<UserDao>.Instance.GetAutoUser().UserToken);
	       form.AddField("type", 0); 
	       form.AddBinaryData("avatar",bytes,"avatar.jpg","image/jpeg");
           dialogmanager.Instance.OpenLoading(8);
	       Manager<HttpPoster>.Instance.PostImage("POST", ServerURL.PostImage, form, PostSuccess, PostFail);
     }
     void PostFail(string msg)
     {
         if (dialogmanager.Instance.QueueCount() > 0)
         {
             dialogmanager.Instance.CloseDialog(true);
         }
         
         dialogmanager.Instance.PopupFadeOutMessage(msg);
                          
     }
     
     void PostSuccess()
     {
         if (dialogmanager.Instance.QueueCount() > 0)
         {
             dialogmanager.Instance.CloseDialog(true);
         }
        Debug.Log("修改头像成功");
        // Caching the texture lets the next Start show it without downloading.
        Manager<GameData>.Instance.HeadImage=SelectedImage;
        dialogmanager.Instance.PopupFadeOutMessage("修改头像成功");
        Back();
     }


    public void Back()
    {
        Manager<AndroidBack>.Instance.OnBackEvt();
    }
     void OnBacktoMain(object[]obj)
     {
        Application.LoadLevel("MainPage");
     }
}
