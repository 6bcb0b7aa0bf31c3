/*
 * Cross-fades two star objects forever. Each half of the cycle fades one star out and the other in
 * over flashtime, then waits waittime before swapping them back.
 */
using UnityEngine;
using System.Collections;

public class Starlightshine : MonoBehaviour
{
    public GameObject star0;

    public GameObject star1;
    /// <summary>
    /// With flashtime 1, each two-second wait leaves a one-second hold after each fade finishes.
    /// </summary>
    float waittime = 2f;
    float flashtime = 1f;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Star());
    }

    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator Star()
    {
        while (true)
        {
            iTween.FadeTo(star0, iTween.Hash("alpha",0,"time",flashtime));
            iTween.FadeTo(star1, iTween.Hash("alpha", 1, "time",flashtime));
            yield return new WaitForSeconds(waittime);

            iTween.FadeTo(star0, iTween.Hash("alpha",1, "time",flashtime));
            iTween.FadeTo(star1, iTween.Hash("alpha", 0, "time", flashtime));
            yield return new WaitForSeconds(waittime);
            
        
        }
       
    }
}
