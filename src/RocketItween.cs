/*
 * Loops a head and a tail object along the iTween path named Rockets. The head starts first and
 * the tail follows half a second later over the same 15-second linear path, while Update keeps the
 * tail facing the head.
 */
using UnityEngine;
using System.Collections;

public class RocketItween : MonoBehaviour
{
    //乌贼
    public GameObject tou;
    //尾巴
    public GameObject wei;


    // Use this for initialization
    void Start()
    {
        StartCoroutine(Itween());
    }

    // Update is called once per frame
    void Update()
    {
        wei.transform.LookAt(tou.transform.position);
    }
    IEnumerator Itween()
    {
        while (true)
        {
            iTween.MoveTo(tou, iTween.Hash("path", iTweenPath.GetPath("Rockets"), "easetype", iTween.EaseType.linear, "time", 15));
            yield return new WaitForSeconds(0.5f);
            iTween.MoveTo(wei, iTween.Hash("path", iTweenPath.GetPath("Rockets"), "easetype", iTween.EaseType.linear, "time", 15));
            // Each loop lasts 15.5 s, so the tail finishes its run just as the head starts again.
            yield return new WaitForSeconds(15.0f);
        }
    }
}
