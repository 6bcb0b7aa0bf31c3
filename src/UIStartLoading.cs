/*
 * Runs the persistent loading screen. open resets the state and starts a fade-in. Update moves the
 * bar toward the target at 30 units per second. When the bar reaches TargetProgress the download
 * callback runs once, after the animation has finished if one is registered. At 100 a fade-out
 * starts. SetTou drives a black overlay's alpha up and then down, running one callback at full
 * black and one when clear. After the fade-out, LoadSceneOver runs the scene callback and hides
 * the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStartLoading : MonoBehaviour
{
    public static UIStartLoading Instance;
    /// <summary>
    /// 道场加载界面
    /// </summary>
    private UILoading uiLoading;
    private GameObject go;
    private UITexture image;
    /// <summary>
    /// 渐渐消失
    /// </summary>
    private UITexture OnOut;
    private UITexture OnIn;
    public delegate void OnLoadSceneOver();
    public delegate void onOtu();
    /// <summary>
    /// Both are on a 0–100 scale: currentProgress is what the bar shows and targetProgress is what
    /// SetProgress asked for.
    /// </summary>
    private float currentProgress = 0;
    private float targetProgress = 0;
    private string text;
    private bool startOut = false;
    private bool startin = false;
    /// <summary>
    /// Makes the download callback fire only once per open; open resets it.
    /// </summary>
    private bool downOver;
    private Loading.OnLoadSceneOver loadSceneOver;
    public UIProgressBar LoadBar;
    public UISprite LoadBar2;
    private Loading.OnLoadSceneOver downSceneOver;
    public UILabel TiLabel;

    private int Index;
    /// <summary>
    /// 目标进度
    /// </summary>
    public int TargetProgress = 90;

    /// <summary>
    /// 刷新提示时间
    /// </summary>
    public float ChangeTime = 2;

    //房间加载界面图片
    public List<Texture2D> homeSprites = new List<Texture2D>();

    SceneManager.SceneType SceneType = SceneManager.SceneType.HutDynamicBase;

    void Awake()
    {
        Instance = this;
    }

    private bool fadingBack = false;
    // Use this for initialization
    public void OnEnable()
    {
        image = transform.GetComponent<UITexture>();
        OnOut = gameObject.transform.parent.Find("ParentPanel/out").GetComponent<UITexture>();
        OnOut.color = new Color(0, 0, 0, 0);

        // Random.Range with ints excludes the maximum, so the first tip index is 0–4 and LoadStr
        // needs at least five entries.
        Index = Random.Range(0, 5);
    }

    public void Update()
    {
        // For the room scene the bar only advances once the screen is landscape; for other scenes
        // the bar is shown low on screen and advances every frame.
        if (SceneType == SceneManager.SceneType.HutDynamicBase)
        {
            if (Screen.orientation == ScreenOrientation.LandscapeLeft)
            {
                TiLabel.gameObject.SetActive(true);
                LoadingProgressBar();
            }
        }
        else
        {
            LoadBar.gameObject.SetActive(true);
            LoadBar.gameObject.transform.localPosition = new Vector3(0, -600, 0);
            LoadingProgressBar();
        }
        // startOut is set when the bar hits 100. At full black the animation prefab is destroyed,
        // and once clear the scene callback runs.
        if (startOut)
        {
            SetTou(() =>
            {
                image.mainTexture = null;
                if (uiLoading != null)
                {
                    Destroy(go);
                    go = null;
                    uiLoading = null;
                }
            }, () =>
            {
                startOut = false;
                LoadSceneOver();
            });
        }

        // Fade-in started by open: the loading texture is re-enabled while the overlay is fully
        // black.
        if (startin)
        {
            SetTou(() =>
            {
                gameObject.GetComponent<UITexture>().enabled = true;
            }, () =>
            {
                startin = false;
            });
        }

    }

    /// <summary>
    /// 设置场景切换透明度
    /// </summary>
    /// <param name="onBlack">小于0时执行</param>
    /// <param name="onClear">大于1是执行</param>
    public void SetTou(onOtu onBlack, onOtu onClear)
    {
        // Example: alpha rises by deltaTime each frame, reaching 1 after about one second. onBlack
        // runs once because the next frame lowers alpha below 1, and onClear runs when alpha is
        // back at 0. fadingBack is shared by the in and out fades, and open resets it.
        if (OnOut.color.a >= 1)
        {
            fadingBack = true;
            onBlack();
        }
        if (fadingBack)
        {
            if (OnOut.color.a <= 0)
            {
                onClear();
                fadingBack = false;
            }
        }
        if (!fadingBack)
        {
            OnOut.color = new Color(0, 0, 0, OnOut.color.a + Time.deltaTime);
        }
        else
        {
            OnOut.color = new Color(0, 0, 0, OnOut.color.a - Time.deltaTime);
        }
    }

    /// <summary>
    /// 设置资源（房间模式，视频模式，资源确定）
    /// </summary>
    public void open(ScreenOrientation type, SceneManager.SceneType Scenetype)
    {

        SceneType = Scenetype;
        if (Screen.orientation != type)
        {
            Screen.orientation = type;
        }
        // homeSprites[0] is the portrait image and [1] the other, so the list needs at least two
        // entries.
        if (Screen.orientation == ScreenOrientation.Portrait)
            image.mainTexture = homeSprites[0];
        else
            image.mainTexture = homeSprites[1];
        fadingBack = false;

        startOut = false;
        downOver = false;

        startin = true;
        // The texture stays hidden until the fade-in reaches full black.
        gameObject.GetComponent<UITexture>().enabled = false;


        currentProgress = 0;
        targetProgress = TargetProgress;

        gameObject.SetActive(true);
    }

    public void SetUILoading(UILoading laod)
    {
        if (laod != null)
        {
            // A previous animation is destroyed before the new one is taken. The UILoading's
            // parent is moved under this object's parent, at the origin with unit scale.
            if (go != null)
            {
                Destroy(go);
            }
            go = laod.transform.parent.gameObject;
            go.transform.parent = gameObject.transform.parent;
            go.transform.localPosition = Vector3.zero;
            uiLoading = laod;
            go.transform.localScale = Vector3.one;
        }
    }

    public void SetInfo(string name)
    {
        text = name;
    }

    public void SetProgress(float i)
    {
        // Only the target changes; the shown bar climbs toward it gradually in LoadingProgressBar.
        targetProgress = i;
    }

    public void SetHint(string tishi)
    {
        text = tishi;
    }

    public void SetLoadSceneOver(Loading.OnLoadSceneOver over)
    {
        loadSceneOver = over;
    }

    public void SetDownSceneOver(Loading.OnLoadSceneOver over)
    {
        downSceneOver = over;
    }

    /// <summary>
    /// The callback is cleared so it runs once; hiding the object stops Update.
    /// </summary>
    protected void LoadSceneOver()
    {
        if (loadSceneOver != null)
        {
            loadSceneOver();
            loadSceneOver = null;
            startOut = false;
        }
        gameObject.SetActive(false);
    }

    public void OnDownSceneOver()
    {
        if (downSceneOver != null)
        {
            downSceneOver();
            downSceneOver = null;
        }
    }

    /// <summary>
    /// 进度条进度
    /// </summary>
    private void LoadingProgressBar()
    {
        // Compares against TargetProgress, not the current target. From 0 at 30 per second it
        // takes about 3 s to reach 90, then the animation, if any, is told to finish and calls
        // OnDownSceneOver.
        if (currentProgress >= TargetProgress && !downOver)
        {
            downOver = true;
            if (uiLoading != null)
            {
                uiLoading.SetLoadOver(delegate()
                {
                    OnDownSceneOver();
                });
            }
            else
            {
                OnDownSceneOver();
            }
        }
        else if (currentProgress == 100)
        {
            startOut = true;
            TiLabel.gameObject.SetActive(false);
            LoadBar.gameObject.SetActive(false);
            return;
        }

        if (currentProgress < targetProgress)
        {
            // Advances 30 units per second and can overshoot the target by up to one frame's step.
            currentProgress += Time.deltaTime * 30;
        }
        if (currentProgress > 100)
        {
            currentProgress = 100;
        }
        LoadBar.value = currentProgress / 100;
        LoadBar2.fillAmount = LoadBar.value;
        // Every two seconds a random tip from LoadStr is chosen; the label is refreshed every
        // frame.
        ChangeTime -= Time.deltaTime;
        if (ChangeTime <= 0)
        {
            Index = Random.Range(0, Manager<LoadManager>.Instance.LoadStr.Length);
            ChangeTime = 2;
        }

        TiLabel.text = Manager<LoadManager>.Instance.LoadStr[Index];
    }
}
