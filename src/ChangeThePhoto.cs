/*
 * Opens one photo detail panel when a tagged photo is clicked without horizontal dragging, and
 * toggles a video panel and player when the TV is clicked. Update polls the mouse each frame. A
 * release with zero horizontal travel casts a ray from the main camera and dispatches on the hit
 * object's tag. Clicks count only while isclick on the main camera's ReplacementOfFurniture is
 * true. Opening a panel here clears that flag, so later clicks stay blocked until something sets
 * it back, as Photoout's OnClick does.
 */
using UnityEngine;
using System.Collections;

public class ChangeThePhoto : MonoBehaviour {
    public Animator animator;
    public GameObject playbutton;
    public TweenPosition[] zhaopianliebiao;
    public TweenPosition moviein;
    private ReplacementOfFurniture ReplacementOfFurniture;
    public KplayerSampleGUI KplayerSampleGUI;
    /// <summary>
    /// Starts at 4, so the first TV click makes it 5 (odd, open the video panel) and the second
    /// makes it 6 (even, pause playback).
    /// </summary>
    private float showout;
    Ray ray;//从相机发出的经过屏幕某一点的射线  
    RaycastHit hit;//使用上面的射线进行碰撞检测时的与之相碰撞物体的相关信息    
    Vector2 ps1, ps2;
    float distance;
    // Use this for initialization
    void Start()
    {
        showout = 4.0f;
        ReplacementOfFurniture = Camera.main.GetComponent<ReplacementOfFurniture>();
    }

    // Update is called once per frame
    void Update()
    {
        SwitchUI();

    }

    /// <summary>
    /// 换照片触发UI
    /// </summary>
    private void SwitchUI()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ps1 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (Input.GetMouseButton(0))
        {
            ps2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // Only horizontal travel is measured, so a purely vertical drag still leaves zero and
            // counts as a click.
            distance = ps2.x - ps1.x;
        }

        if (Input.GetMouseButtonUp(0) && distance == 0)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit) && ReplacementOfFurniture.isclick)
            {
                switch (hit.transform.tag)
                {
                    // Tags ZP1 to ZP13 select photo panels 0 to 12, so zhaopianliebiao must hold
                    // an entry for every tag in use.
                    case "ZP1":
                        Debug.Log("chuui");
                        StartCoroutine(Others(0)); break;
                    case "ZP2":
                        StartCoroutine(Others(1)); break;
                    case "ZP3":
                        StartCoroutine(Others(2)); break;
                    case "ZP4":
                        StartCoroutine(Others(3)); break;
                    case "ZP5":
                        StartCoroutine(Others(4)); break;
                    case "ZP6":
                        StartCoroutine(Others(5)); break;
                    case "ZP7":
                        StartCoroutine(Others(6)); break;
                    case "ZP8":
                        StartCoroutine(Others(7)); break;
                    case "ZP9":
                        StartCoroutine(Others(8)); break;
                    case "ZP10":
                        StartCoroutine(Others(9)); break;
                    case "ZP11":
                        StartCoroutine(Others(10)); break;
                    case "ZP12":
                        StartCoroutine(Others(11)); break;
                    case "ZP13":
                        StartCoroutine(Others(12)); break;
                    case "TV":
                        HitTV(); break;
                    // Starts playback from the pause button and hides that button until the TV is
                    // clicked again while playing.
                    case "TvPause":
                        playbutton.gameObject.SetActive(false);
                        KplayerSampleGUI.Play();
                        KplayerSampleGUI.isshow = true;
                        break;
                    default: break;
                }
            }
        }
    }
    private void HitTV()
    {
        showout++;
        
        if (showout % 2 != 0)
        {
            animator.SetBool("Dropdown 0", true);
            animator.SetBool("DropUp 0", false);
            moviein.PlayForward();
            // Blocks furniture and photo clicks while the video panel is open, the same way Others
            // does for photo panels.
            ReplacementOfFurniture.isclick = false;
            for (var i = 0; i < zhaopianliebiao.Length; i++)
            {
                zhaopianliebiao[i].PlayReverse();
            }
        }
        else
        {
            if (KplayerSampleGUI.isshow)
            {
                playbutton.SetActive(true);
                KplayerSampleGUI.ZhanTing();
                KplayerSampleGUI.isshow = false;
            }
        }
    }
    /// <summary>
    /// Hides every other photo panel and the video panel first, then waits half a second for their
    /// tweens before showing panel x and blocking further clicks.
    /// </summary>
    IEnumerator Others(int x)
    {
        for (int i = 0; i < zhaopianliebiao.Length; i++)
        {
            if (i != x)
            {
                zhaopianliebiao[i].PlayReverse();
                moviein.PlayReverse();
            }
        }
        yield return new WaitForSeconds(0.5f);
        zhaopianliebiao[x].PlayForward();//显示相应ui
        ReplacementOfFurniture.isclick = false;
    }
}
