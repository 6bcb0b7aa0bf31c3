// Stand-in for NGUI's UIRect.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    /// <summary>
    /// NGUI's AnchorPoint also carries offsets.
    /// </summary>
    public class AnchorPoint { public Transform target; }

    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }
}
