// Stand-in for the FingerGestures plug-in: pinch and swipe recognizers that read Input's touches and send their gesture as a message.
using UnityEngine;

public class FingerGestures
{
    public enum SwipeDirection { Right, Left, Up, Down }
}

public class TapGesture { }

public class DragGesture { }

public class PinchGesture
{
    // Change of the gap between the two fingers, in pixels (positive when they spread).
    public float Delta;
}

public class SwipeGesture
{
    public FingerGestures.SwipeDirection Direction;
}

public abstract class GestureRecognizer : MonoBehaviour
{
    public int RequiredFingerCount = 1;
    public string EventMessageName;

    protected void Raise(object gesture)
    {
        gameObject.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
    }

    protected Vector2 Centroid()
    {
        var c = Vector2.zero;
        for (int i = 0; i < Input.touchCount; i++) c += Input.GetTouch(i).position;
        return c / Input.touchCount;
    }
}

// Two fingers: a gesture each frame their gap changes.
public class PinchRecognizer : GestureRecognizer
{
    float lastGap = -1;

    public PinchRecognizer() { EventMessageName = "OnPinch"; }

    void Update()
    {
        if (Input.touchCount != 2) { lastGap = -1; return; }
        float gap = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
        if (lastGap >= 0 && gap != lastGap) Raise(new PinchGesture { Delta = gap - lastGap });
        lastGap = gap;
    }
}

// RequiredFingerCount fingers moving at least MinDistance pixels before they lift.
public class SwipeRecognizer : GestureRecognizer
{
    public float MinDistance = 50;
    bool tracking;
    Vector2 start, last;

    public SwipeRecognizer() { EventMessageName = "OnSwipe"; }

    void Update()
    {
        int n = Input.touchCount;
        if (!tracking && n == RequiredFingerCount) { tracking = true; start = last = Centroid(); }
        if (!tracking) return;
        bool lifted = n != RequiredFingerCount;
        if (!lifted) last = Centroid();
        for (int i = 0; i < n; i++)
            lifted |= Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled;
        if (!lifted) return;
        tracking = false;
        var d = last - start;
        if (d.magnitude < MinDistance) return;
        Raise(new SwipeGesture
        {
            Direction = Mathf.Abs(d.x) > Mathf.Abs(d.y)
                ? (d.x > 0 ? FingerGestures.SwipeDirection.Right : FingerGestures.SwipeDirection.Left)
                : (d.y > 0 ? FingerGestures.SwipeDirection.Up : FingerGestures.SwipeDirection.Down)
        });
    }
}
