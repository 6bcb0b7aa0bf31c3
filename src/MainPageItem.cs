/*
 * Forwards press and drag events from an item to its parent MainPageScroll; at drag end it calls
 * ObaBackPos and re-enables auto move.
 */
using UnityEngine;

public class MainPageItem : MonoBehaviour
{
    #region 脚本中的成员

    public MainPageScroll mainpagescroll;

    #endregion

    #region Unity回调
    // Use this for initialization
    void Start()
    {
        // An assigned value is kept; otherwise the nearest MainPageScroll up the hierarchy is
        // used.
        if (mainpagescroll == null)
        {
            mainpagescroll = GetComponentInParent<MainPageScroll>();
        }
    }
    #endregion

    #region 引擎事件回调
    void OnPress(bool isPressed)
    {
        mainpagescroll.Press(isPressed);
    }
    void OnDrag(Vector2 delta)
    {
        mainpagescroll.Drag(delta);
    }

    void OnDragEnd()
    {
        GetComponentInParent<MainPageScroll>().ObaBackPos();
        GetComponentInParent<MainPageScroll>().CanAutoMove = true;
    }
    #endregion


}
