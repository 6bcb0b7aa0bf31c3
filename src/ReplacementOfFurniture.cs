/*
 * Shows a furniture replacement panel when a piece of furniture is clicked without horizontal
 * drag, found by the hit object's name. Both naming schemes below map onto the same seven panel
 * indices. The public isclick flag gates every click here and in ChangeThePhoto. Showing a panel
 * clears it, and Photoout's OnClick sets it back to true.
 */
using UnityEngine;
using System.Collections;

public class ReplacementOfFurniture : MonoBehaviour {
    public GameObject[] olds, news;
    public TweenPosition[] tweenposition;
    public bool isclick = true;
    private Ray ray;
    private RaycastHit hit;
    private Vector2 oldposition, newposition;
    private float gap;

    // Use this for initialization
    void Start () {
        isclick = true;
    }

    // Update is called once per frame
    void Update () {
        ChangeFurniture();
	}
    /// <summary>
    /// 移动摄像机视角触发
    /// </summary>
    private void ChangeFurniture()
    {
        if (Input.GetMouseButtonDown(0))
        {
            oldposition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (Input.GetMouseButton(0))
        {
            newposition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // Measured from the press to the latest held position, and the release check needs it
            // to be exactly zero.
            gap = newposition.x - oldposition.x;
        }

        if (Input.GetMouseButtonUp(0) && isclick && gap == 0)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
                switch (hit.transform.name)
                {
                    case "chaji":
                        StartCoroutine(Others(0)); break;
                    case "yizi_b":
                        StartCoroutine(Others(1)); break;
                    case "chuang":
                        StartCoroutine(Others(2)); break;
                    case "shuzhuo":
                        StartCoroutine(Others(3)); break;
                    case "zhuozi":
                        StartCoroutine(Others(4)); break;
                    case "yizi_a":
                        StartCoroutine(Others(5)); break;
                    case "dianshigui":
                        StartCoroutine(Others(6)); break;

                    // Second name set for the same pieces: ChaJi_01 opens panel 0 like chaji,
                    // ZhuoZi_01 opens panel 3 and ZhuoZi_02 opens panel 4.
                    case "ChaJi_01":
                        StartCoroutine(Others(0)); break;
                    case "Chuang_01":
                        StartCoroutine(Others(2)); break;
                    case "DianShiGui_01":
                        StartCoroutine(Others(6)); break;
                    case "YiZi_01a":
                        StartCoroutine(Others(5)); break;
                    case "ZhuoZi_01":
                        StartCoroutine(Others(3)); break;
                    case "ZhuoZi_02":
                        StartCoroutine(Others(4)); break;
                    case "YiZi_01b":
                        StartCoroutine(Others(1)); break;
                    default: break;
                }
            }
        }
    }
    /// <summary>
    /// Reverses every other panel, waits half a second, then shows panel x and clears isclick, so
    /// no further click opens another panel until the flag is set again.
    /// </summary>
    IEnumerator Others(int x)
    {
        for (int i = 0; i < tweenposition.Length; i++)
        {
            if (i != x)
            {
                tweenposition[i].PlayReverse();
            }
        }
        yield return new WaitForSeconds(0.5f);
        tweenposition[x].PlayForward();//显示相应ui
        isclick = false;
    }
}
