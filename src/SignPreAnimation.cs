/*
 * Two chained fill animations. AddProcess raises the progress sprite's fill by 0.02 every 0.03
 * seconds until it reaches 0.97, then starts AddRound, which fills the Sign sprite the same way
 * until it reaches 0.99. When that ends, an object named 3 or 7 shows BigCard at its own fixed
 * position.
 */
using UnityEngine;
using System.Collections;

public class SignPreAnimation : MonoBehaviour {
    public GameObject Sign;
    public GameObject progress;
    public bool isshowani = true;
    public GameObject BigCard;
    float Dis = 0.1f;
	// Use this for initialization
    void OnEnable()
    {
    }

    IEnumerator AddProcess()
    {
        while (true)
        {
            // The check comes before each step, so the fill can pass the limit: starting at 0,
            // step 49 brings it to 0.98 and the loop stops.
            if (progress.GetComponent<UISprite>().fillAmount >= 0.97)
            {
                StartCoroutine(AddRound());
                break;
            }
            yield return new WaitForSeconds(0.03f);
            progress.GetComponent<UISprite>().fillAmount += 0.02f;
        }
    }

    IEnumerator AddRound()
    {
        while (true)
        {
            if (Sign.GetComponent<UISprite>().fillAmount >= 0.99)
            {
                if (transform.name == "3")
                {
                    BigCard.SetActive(true);
                    BigCard.transform.localPosition = new Vector3(-110, 44, 0);
                }
                if (transform.name == "7")
                {
                    BigCard.SetActive(true);
                    BigCard.transform.localPosition = new Vector3(300, 44, 0);
                }
                break;
            }
            yield return new WaitForSeconds(0.03f);
            Sign.GetComponent<UISprite>().fillAmount += 0.02f;
        }
    }
}
