/*
 * Holds the widgets of one winner row, which LotteryResultUIComponent.SetResult fills in.
 */
using UnityEngine;

public class LotteryResultItem : MonoBehaviour
{
    public UISprite Bg;
    public UITexture avatar;
    public UILabel Name;
    public UILabel Mobile;

    void Start()
    {

    }

}
