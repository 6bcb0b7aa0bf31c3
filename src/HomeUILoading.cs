/*
 * Plays a frame animation as the loading screen. A coroutine loads aimMaxCont textures named path
 * plus index from Resources; Update then shows one frame each 1/Sotp seconds. Until SetLoadOver is
 * called it loops over the loopRect range, and afterwards it plays on to the last frame, fires the
 * stored callback once and stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeUILoading : UILoading
{
    public delegate void OnLoadSceneOver();

    /// <summary>
    /// Number of frames loaded, and the index at which the animation finishes once loading is over.
    /// </summary>
    public int aimMaxCont;

    int index;

    UITexture image;
    private List<Texture2D> homeSprites = new List<Texture2D>();
    /// <summary>
    /// 播放速度 1秒/二 
    /// </summary>
    public int Sotp = 1;

    //动画播放区间
    public string path = string.Empty;
    /// <summary>
    /// x is the first frame of the loop and y the exclusive end, used until SetLoadOver is called.
    /// </summary>
    public Vector2 loopRect = new Vector2(0, 0);
    private bool over = false;
    public override void Awake()
    {
        base.Awake();
        StartCoroutine(DownLaod());
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        if (!createOver || over) return;
        // time is accumulated by base.Update and reset at each frame change; with Sotp 2 a frame
        // changes every 0.5 s.
        if (time >= 1f / Sotp)
        {
            //访问结束，设置目标区间
            if (loadOver)
            {
                // The over flag and the cleared delegate make the finish callback run only once.
                if (index >= aimMaxCont)
                {
                    if (loadSceneOver != null)
                        loadSceneOver();
                    over = true;
                    loadSceneOver = null;
                    return;
                }
            }
            else if (index >= loopRect.y)
                index = (int)loopRect.x;

            image.mainTexture = homeSprites[index];
            index++;
            time = 0;

            // When the seventh frame has been shown the screen turns landscape at 1280×720;
            // UIStartLoading only advances its bar for the room scene once the orientation is
            // landscape.
            if (index == 6)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                UIManager.Instance.uiRoot.manualWidth = 1280;
                UIManager.Instance.uiRoot.manualHeight = 720;
            }
        }
        base.Update();
    }
    /// <summary>
    /// 结束加载
    /// </summary>
    /// <param name="over"></param>
    public override void SetLoadOver(Loading.OnLoadSceneOver over)
    {
        base.SetLoadOver(over);
    }



    IEnumerator DownLaod()
    {

        // The parent object survives scene loads, so the animation keeps running during the scene
        // switch.
        DontDestroyOnLoad(gameObject.transform.parent);
        for (int i = 0; i < aimMaxCont; i++)
        {
            Texture2D sp = Resources.Load<Texture2D>(path + i);
            // A missing texture is logged but null is still added, keeping list indices equal to
            // frame numbers.
            if (sp == null)
            {
                Debug.LogError("Error: not find <" + path + i + ">");
            }
            yield return sp;
            RectTransform rect = gameObject.GetComponent<RectTransform>();
            homeSprites.Add(sp);
        }
        image = gameObject.transform.GetComponent<UITexture>();
        image.mainTexture = homeSprites[0];
        // Set last so Update does not touch image or homeSprites before they are ready.
        createOver = true;
    }
}
