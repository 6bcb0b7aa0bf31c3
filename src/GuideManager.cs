/*
 * Plays a 24-frame intro animation by swapping this object's UITexture image every 0.08 s. While
 * the frames run, it moves StarParent upward in two chained tweens, then starts the FontAni child.
 * The two tweens last 1.44 s + 0.48 s = 1.92 s, the same as 24 × 0.08 s of frames.
 */
using UnityEngine;
using System.Collections;

public class GuideManager : MonoBehaviour {

    public GameObject Star;

    public GameObject StarParent;

    // Use this for initialization
    void Start () {
        StartCoroutine(GuideAnimation());
    }
    IEnumerator GuideAnimation()
    {
        for (int i = 0; i < 24; i++)
        {
            yield return new WaitForSeconds(0.08f);
            // The first wait ends at 0.08 s, so the tweens start then and finish at 2.0 s, just
            // after the last frame.
            if (i == 0)
            {
                TweenPosition TpOne =  StarParent.AddComponent<TweenPosition>();
                TpOne.from = new Vector3(0,-310,0);
                TpOne.to = new Vector3(0,-102,0);
                TpOne.duration = 1.44f;
                TpOne.ignoreTimeScale = false;
                // The second leg starts only when the first finishes, so it picks up at y = -102,
                // where the first one stops.
                TpOne.AddOnFinished(() =>
                {
                    Destroy(StarParent.GetComponent<TweenPosition>());
                    TweenPosition Tp = StarParent.AddComponent<TweenPosition>();
                    Tp.from = new Vector3(0, -102, 0);
                    Tp.to = new Vector3(0, 0, 0);
                    Tp.duration = 0.48f;
                    Tp.ignoreTimeScale = false;
                    Tp.AddOnFinished(() => 
                    {
                        Destroy(StarParent.GetComponent<TweenPosition>());
                        // The text animation on a child FontAni starts only after the star reaches
                        // y = 0.
                        GetComponentInChildren<FontAni>().ClickFir();
                    });
                });
            }
            // The index is appended without padding: i = 5 loads "LoginAni/Login05" and i = 12
            // loads "LoginAni/Login012".
            transform.GetComponent<UITexture>().mainTexture = Resources.Load("LoginAni/Login0" + i) as Texture;
        }

    }
	// Update is called once per frame
	void Update () {
	
	}
}
