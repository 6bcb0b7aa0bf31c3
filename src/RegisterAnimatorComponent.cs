/*
 * Moves a boy and a girl object toward their target markers at MoveSpeed units per second while
 * moveFlag is on, and opens the sign dialog when clicked. Start copies both start positions into
 * the origin markers and computes their midpoint, which RegisterController uses to place the
 * targets. When the pair come closer than GlobalConst.SignPersonMinDis, the targets are reset to
 * the origins so the pair walk back. Movement stops once both sit exactly on their targets.
 */
using UnityEngine;

public class RegisterAnimatorComponent : MonoBehaviour
{
    public float MoveSpeed = 0.5f;
    public GameObject BoyObj;
    public GameObject GirlObj;
    public GameObject BoyTarget;
    public GameObject GirlTarget;
    public GameObject BoyOrigin;
    public GameObject GirlOrigin;
    /// <summary>
    /// Public, but Start overwrites it whenever both objects are set.
    /// </summary>
    public Vector3 MiddlePoit = Vector3.zero;
    private bool moveFlag = false;

    public GameObject RegisterUI;


    // Use this for initialization
    void Start()
    {
        if (null != BoyObj && null != GirlObj)
        {
            BoyOrigin.transform.position = new Vector3(BoyObj.transform.position.x, BoyObj.transform.position.y, BoyObj.transform.position.z);
            GirlOrigin.transform.position = new Vector3(GirlObj.transform.position.x, GirlObj.transform.position.y, GirlObj.transform.position.z);
            // Component-wise average of the origins: (0,0,0) and (2,0,4) give (1,0,2).
            MiddlePoit = new Vector3(0.5f * (GirlOrigin.transform.position.x + BoyOrigin.transform.position.x), 0.5f * (GirlOrigin.transform.position.y + BoyOrigin.transform.position.y), 0.5f * (GirlOrigin.transform.position.z + BoyOrigin.transform.position.z));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (moveFlag && null != BoyObj && null != GirlObj && null != BoyTarget && null != GirlTarget)
        {
            // MoveTowards never overshoots, so each object lands exactly on its target and the
            // equality test below can become true.
            BoyObj.transform.position = Vector3.MoveTowards(BoyObj.transform.position, BoyTarget.transform.position, Time.deltaTime * MoveSpeed);
            GirlObj.transform.position = Vector3.MoveTowards(GirlObj.transform.position, GirlTarget.transform.position, Time.deltaTime * MoveSpeed);

            // Moving the targets back to the origins turns the approach into a return walk within
            // the same run.
            if (Vector3.Distance(BoyObj.transform.position, GirlObj.transform.position) < GlobalConst.SignPersonMinDis)
            {
                BoyTarget.transform.position = new Vector3(BoyOrigin.transform.position.x, BoyOrigin.transform.position.y, BoyOrigin.transform.position.z);
                GirlTarget.transform.position = new Vector3(GirlOrigin.transform.position.x, GirlOrigin.transform.position.y, GirlOrigin.transform.position.z);
            }

            // Both must be exactly on their targets, which MoveTowards guarantees after enough
            // frames.
            if (Vector3.Distance(BoyObj.transform.position, BoyTarget.transform.position) == 0 && Vector3.Distance(GirlObj.transform.position, GirlTarget.transform.position) == 0)
            {
                moveFlag = false;
                Debug.Log(moveFlag);
            }
        }
    }



    //播放动画
    public void PlayAnamitor()
    {
        moveFlag = true;
    }


    /// <summary>
    /// Unity calls this only for objects with a collider; it is ignored while dialogs are queued or
    /// a UI is shown.
    /// </summary>
    void OnMouseUp()
    {
        if (dialogmanager.Instance.QueueCount() > 0) return;
        if (GlobalConst.UIIsShow) return;
        HutManager.Instance.ShowSign();
    }


}
