/*
 * Animates the bglong menu background. Show alternates between collapsing its height from 520 to
 * 110 and then hiding Menu, and showing Menu while expanding from 110 to 520. ShortClick grows
 * bglong back to full scale and hides bgshort; longclick shrinks bglong vertically to 0.2 and then
 * swaps to bgshort.
 */
using UnityEngine;
using System.Collections;

public class MainPageList : MonoBehaviour
{
    public GameObject bglong;
    public GameObject bgshort;
    public GameObject Menu;
    /// <summary>
    /// True means the next Show collapses; it flips after every call, so calls alternate.
    /// </summary>
    bool isclick = true;
    #region Unity回调
    // Use this for initialization
    void Start()
    {

    }

#endregion
 
    public void Show()
    {
        // The previous height tween is removed before a new one is added, so repeated taps start
        // fresh; the scale methods do the same with TweenScale.
        Destroy(bglong.GetComponent<TweenHeight>());
        if (isclick)
        {
            TweenHeight th = bglong.AddComponent<TweenHeight>();
            th.from = 520;
            th.to = 110;
            th.duration = 0.8f;
            th.method = UITweener.Method.EaseIn;
            // Menu is hidden only when the collapse finishes, so it stays visible while the
            // background shrinks.
            th.AddOnFinished(() =>
            {
                Menu.SetActive(false);
            });

        }
        else
        {
            Menu.SetActive(true);
            TweenHeight th = bglong.AddComponent<TweenHeight>();
            th.from = 110;
            th.to = 520;
            th.duration = 0.5f;
            th.method = UITweener.Method.BounceIn;
        }
        isclick = !isclick;

    }
    public void ShortClick() 
    {
            Destroy(bglong.GetComponent<TweenScale>());
            TweenScale ts = bglong.AddComponent<TweenScale>();
            ts.from = new Vector3(1, 0.2f, 1);
            ts.to = Vector3.one;
            ts.duration = 0.5f;
            ts.method = UITweener.Method.BounceIn;
            bglong.SetActive(true);
            bgshort.SetActive(false);
    }
    public void longclick()
    {
        Destroy(bglong.GetComponent<TweenScale>());
        TweenScale ts = bglong.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = new Vector3(1, 0.2f, 1);
        ts.duration = 0.6f;
        ts.method = UITweener.Method.BounceIn;
        // bglong is hidden after 0.5 seconds, before its 0.6 second shrink tween has finished.
        StartCoroutine(latershow());
    }
    IEnumerator latershow()
    {
        yield return new WaitForSeconds(0.5f);
        bglong.SetActive(false);
        bgshort.SetActive(true);
    }

}
