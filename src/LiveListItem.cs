/*
 * Drives one tile of a live-stream list. SetInif sets the tile up as one of three kinds: a live
 * entry, a trailer/replay entry, or a non-live entry. It shows or hides the badge, labels and user
 * widgets to match, and stores one callback. OnSetUrl later runs that callback once. For live
 * tiles, the publisher's name and avatar arrive asynchronously through UserHttpComp. For
 * trailer/replay tiles, the cover comes from a per-tile cache or from a coroutine download. Update
 * fades the cover in whenever it lies inside the parent panel's view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using iBoxDB.LocalServer;
using System.Collections;


public class LiveListItem : MonoBehaviour
{
    //當你選擇直播
    private Action<string, string> OnLvie;
    //非直播Item回调
    private Action OnNontLvie;

    [SerializeField]
    public UITexture uiTexture;
    [SerializeField]
    public UITexture uiUser;

    [SerializeField]
    public UISprite uibox;
    [SerializeField]
    public UILabel tBoxText;
    [SerializeField]
    public UILabel tLiveName;
    [SerializeField]
    public UILabel tUserName;
    [SerializeField]
    public UILabel tUserNum;
    [SerializeField]
    public Transform User;
    [SerializeField]
    public Transform Bg;


    //直播id
    private string mVideoId;
    //封面
    private string mThumbnail;
    //直播Url
    private string mUrl;
    //直播标题
    private string mTitle;
    //直播发起者id
    private string mUserId;
    //是否预告/重播
    private bool mIsTrailer;
    //封面缓存
    private Dictionary<string, Texture2D> mThumbnailDic = new Dictionary<string,Texture2D>();
    private UIPanel uiPanel;
    private UIWidget uiWidget;
    private UITexture uiCover;
    /// <summary>
    /// Grey level applied to the cover, from 0 (black) to 1 (full colour), written by Start and
    /// Update.
    /// </summary>
    private float color = 0;

    void Start()
    {
        uiPanel = GetComponentInParent<UIPanel>();
        // Both fields point at the same child: the widget is used for the panel visibility test,
        // the texture for tinting.
        uiWidget = transform.Find("Texture").GetComponent<UIWidget>();
        uiCover = transform.Find("Texture").GetComponent<UITexture>();
        this.uiCover.color = new Color(color, color, color);
    }

    void Update()
    {
        // Fades at one unit per second: at 60 fps color grows by about 0.0167 per frame and
        // reaches 1 after roughly a second. Leaving the view resets it to 0, so the cover fades in
        // again on return.
        if (uiPanel.IsVisible(uiWidget)) {
            if (color < 1) {
                color += Time.deltaTime;
            }
            else
            {
                color = 1;
            }
        }
        else {
            color = 0;
        }
        this.uiCover.color = new Color(color,color,color);
    }

    /// <summary>
    /// 初始化视频列表Item
    /// </summary>
    /// <param name="videoId">直播id</param>
    /// <param name="thumbnail">直播封面</param>
    /// <param name="url">直播链接</param>
    /// <param name="title">直播标题</param>
    /// <param name="userId">直播发起者id</param>
    /// <param name="isTrailer">是否预告/重播</param>
    public void SetInif(string videoId, string thumbnail, string url, string title, string userId, bool isTrailer, Action<string, string> onLvie)
    {
        this.mIsTrailer = isTrailer;
        this.mVideoId = videoId;
        this.mThumbnail = thumbnail;
        this.mUrl = url;
        this.mTitle = title;
        this.mUserId = userId;
        this.OnLvie = onLvie;
        this.OnNontLvie = null;

        // Live tile: every element is shown and user info is requested. The name, avatar and
        // viewer count keep their old contents until FetchUserInfoSuccess runs.
        if (!mIsTrailer)
        {
            uiTexture.mainTexture = Resources.Load<Texture2D>("MainPage/zhibo");
            uiTexture.gameObject.SetActive(true);
            uiUser.gameObject.SetActive(true);

            uibox.gameObject.SetActive(true);
            tBoxText.gameObject.SetActive(true);
            tLiveName.gameObject.SetActive(true);
            tUserName.gameObject.SetActive(true);
            tUserNum.gameObject.SetActive(true);
            User.gameObject.SetActive(true);
            Bg.gameObject.SetActive(true);
            Manager<UserHttpComp>.Instance.FetchUserInfo(mUserId, this.FetchUserInfoSuccess, this.FetchUserInfoFail);

            this.uibox.color = new Color(0.8980392f, 0, 0.30980393f);
            this.uibox.width = 156;
            this.uibox.height = 70;
            this.tBoxText.text = "正在直播";
            this.tLiveName.text = mTitle;

        }
        else
        {
            // Trailer or replay tile: the cover comes from cache or download, and the badge text
            // depends on the URL, with empty meaning trailer and non-empty meaning replay.
            SetTexture("MainPage/yugao");
            uibox.gameObject.SetActive(true);
            tBoxText.gameObject.SetActive(true);
            this.uibox.color = new Color(0.7176471f, 0.67058825f, 0.003921569f);
            this.uibox.width = 120;
            this.uibox.height = 60;

            if (string.IsNullOrEmpty(url))
            {
                this.tBoxText.text = "预告";
                
            }
            else
            {
                this.tBoxText.text = "重播";
                

            }
            Bg.gameObject.SetActive(false);
            uiUser.gameObject.SetActive(false);
            tLiveName.gameObject.SetActive(false);
            tUserName.gameObject.SetActive(false);
            tUserNum.gameObject.SetActive(false);
            User.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 非直播Item
    /// </summary>
    public void SetInif(Action onNontLvie)
    {
        // Non-live entry: only the cover and background stay visible, and a tap runs onNontLvie
        // instead of a video callback.
        uiTexture.mainTexture = Resources.Load<Texture2D>("MainPage/qiangpindao");
        this.OnNontLvie = onNontLvie;
        this.OnLvie = null;

        uibox.gameObject.SetActive(false);
        tBoxText.gameObject.SetActive(false);
        Bg.gameObject.SetActive(true);
        tLiveName.gameObject.SetActive(false);
        tUserName.gameObject.SetActive(false);
        tUserNum.gameObject.SetActive(false);
        User.gameObject.SetActive(false);
        uiUser.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// 封面图片缓存
    /// </summary>
    /// <param name="path"></param>
    private void SetTexture(string path)
    {
        // On a cache miss, the fixed placeholder is shown at once and is replaced when
        // LaodThumbnail finishes. An empty thumbnail keeps the placeholder.
        if (!string.IsNullOrEmpty(mThumbnail) && mThumbnailDic.ContainsKey(mThumbnail))
        {
            uiTexture.mainTexture = mThumbnailDic[mThumbnail];
        }
        else
        {
            uiTexture.mainTexture = Resources.Load<Texture2D>(path);
            if (!string.IsNullOrEmpty(mThumbnail))
            {
                StartCoroutine(LaodThumbnail(mThumbnail));
            }


            


        }
        

        
    }

    private void FetchUserInfoFail(string msg)
    {
        Debug.LogError(msg);
    }

    private void FetchUserInfoSuccess(User user)
    {
        tUserName.text = user.UserInfo.Nickname;
        LoadImage.CreateSingleton().SetAsyncImage(user.UserInfo.AvatarUrl, uiUser, false);
        // The viewer count is random rather than taken from the user data; Range with int
        // arguments yields 5000 to 99999.
        tUserNum.text = UnityEngine.Random.Range(5000, 100000).ToString();
    }

    /// <summary>
    /// 开启直播
    /// </summary>
    public void OnSetUrl()
    {
        // Each callback is cleared after it runs, so repeated taps do nothing until SetInif is
        // called again.
        if (OnLvie != null)
        {
            // A trailer without a URL has nothing to play, so only a dialog showing the title
            // opens, and OnLvie is kept for later taps.
            if (mIsTrailer && string.IsNullOrEmpty(mUrl))
            {
                
                    dialogmanager.Instance.OpenCommonBox(mTitle, () =>
                    {

                    },
                          () =>
                          {

                          }, "退出", "确定", true,
                          true, null);
                
               
            }
            else
            {
                OnLvie(mVideoId, mUrl);
                OnLvie = null;
            }
        }
        else if (OnNontLvie != null)
        {
            OnNontLvie();
            OnNontLvie = null;
        }
        
    }

    /// <summary>
    /// 图片缓存
    /// </summary>
    /// <param name="thumbnail"></param>
    /// <returns></returns>
    IEnumerator LaodThumbnail(string thumbnail)
    {
        Debug.LogError("LaodThumbnail: " + thumbnail);

        WWW www = new WWW(thumbnail);
        yield return www;
        Texture2D texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
        if (texture != null)
        {
            Debug.LogError("www.text: " + www.error);
            // A tile set up again for another cover while this one downloaded keeps the new one.
            if (thumbnail == mThumbnail)
            {
                uiTexture.mainTexture = texture;
            }
            // Cached even if the tile has since been set up for another cover, so a later
            // SetTexture on this tile for the same URL skips the download.
            mThumbnailDic[thumbnail] = texture;
        }
        else
        {
            Debug.LogError("www.error:" + www.error);
        }
        
        yield break;
    }
}
