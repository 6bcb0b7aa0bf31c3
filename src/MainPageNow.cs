/*
 * Swipes between two children placed on a diagonal. Drag moves child 0 along the diagonal, and
 * AdjustPos keeps child 1 exactly 400 units right of and above it. Once the finger is up and the
 * leftover velocity has decayed, Update springs child 0 either to the origin or to (-400, -400),
 * so one child sits centred. ScaleFristStar grows the centred child toward full size and shrinks
 * the other toward 0.3. velocity here only times the snap; it never moves a child.
 */
using UnityEngine;

public class MainPageNow : MonoBehaviour
{
	private float lastmovetime = 0;
	private bool isPress = false;
	/// <summary>
	/// Set when a drag hits a limit or when the leftover velocity dies out; each Drag clears it.
	/// </summary>
	public bool CanAutoMove = false;
	private float velocity = 0.0f;
	private int FirstPosChild = 0;
	public Vector3[] paths;
	public AnimationCurve cave = new AnimationCurve();
	private float movedistance;
	private Camera mcamera;
	Vector3 refpos = new Vector3(1, 1, 1);

	// Use this for initialization
	void Start()
	{
		movedistance = Mathf.Sqrt(3200) / 2;
	}

	// Update is called once per frame
	void Update()
	{
		if (!isPress)
		{
			// Example: a -20 px drag 0.02 s after the previous one gives -1000, Press divides it
			// to about -7.8, and at 100 per second it passes -1 after roughly 0.07 s, enabling the
			// snap.
			if (velocity > 30)
			{
				velocity = 30;
			}
			else if (velocity < -30)
			{
				velocity = -30;
			}
			if (velocity >= 0.1)
			{
				velocity -= RealTime.deltaTime * 100;
				if (velocity <= 1)
				{
					CanAutoMove = true;
					velocity = 0;
				}
			}
			if (velocity <= -0.1)
			{
				velocity += RealTime.deltaTime * 100;
				if (velocity >= -1)
				{
					CanAutoMove = true;
					velocity = 0;
				}
			}
			if (CanAutoMove)
			{
				// -80 is the switch point: once child 0 has been pushed 80 units left, child 1 is
				// the one centred.
				if (transform.GetChild(0).localPosition.x <= -80)
				{
					velocity = 0;
					transform.GetChild(0).localPosition = NGUIMath.SpringLerp(transform.GetChild(0).localPosition, new Vector3(-400, -400, 0), 4f, Time.deltaTime);
					AdjustPos();
					ScaleFristStar(1, true);
					ScaleFristStar(0, false);
				}
				else
				{
					velocity = 0;
					transform.GetChild(0).localPosition = NGUIMath.SpringLerp(transform.GetChild(0).localPosition, Vector3.zero, 4f, Time.deltaTime);
					AdjustPos();
					ScaleFristStar(0, true);
					ScaleFristStar(1, false);
				}

			}
		}
	}

	public void Drag(Vector2 delta)
	{
		CanAutoMove = false;
		float TimeOffset = RealTime.time - lastmovetime;
		// Per-second speed from the time since the previous Drag or Press.
		velocity = delta.x / TimeOffset;
		lastmovetime = RealTime.time;
		if (delta.x < 0)
		{
			DragLeft(delta);
		}
		else if (delta.x > 0)
		{
			DragRight(delta);
		}
	}

	/// <summary>
	/// 左拖
	/// </summary>
	/// <param name="delta"></param>
	private void DragLeft(Vector2 delta)
	{
		// Leftward travel stops once child 1 is more than 100 units left of centre.
		if (transform.GetChild(1).localPosition.x < -100)
		{
			velocity = 0;
			CanAutoMove = true;
			return;
		}
		Vector3 vect = transform.GetChild(0).localPosition;
		vect.x += delta.x;
		// Both x and y take delta.x, so the pair slides along the 45-degree diagonal.
		vect.y += delta.x;
		if (transform.GetChild(1).localPosition.x > 0)
		{
			ScaleFristStar(0, false);
			ScaleFristStar(1, true);
		}
		else
		{
			ScaleFristStar(0, true);
			ScaleFristStar(1, false);
		}
		transform.GetChild(FirstPosChild).localPosition = vect;
		AdjustPos();
	}

	/// <summary>
	/// 右拖
	/// </summary>
	/// <param name="delta"></param>
	private void DragRight(Vector2 delta)
	{
		// Rightward travel stops once child 0 is more than 100 units right of centre.
		if (transform.GetChild(0).localPosition.x > 100)
		{
			velocity = 0;
			return;
		}
		if (transform.GetChild(0).localPosition.x < 0)
		{
			ScaleFristStar(1, false);
			ScaleFristStar(0, true);
		}
		else
		{
			ScaleFristStar(1, false);
			ScaleFristStar(0, true);
		}
		Vector3 vect = transform.GetChild(0).localPosition;
		vect.x += delta.x;
		vect.y += delta.x;
		transform.GetChild(0).localPosition = vect;
		AdjustPos();
	}

	private void ScaleFristStar(int childid, bool big)
	{
		// Lerping by 4 * deltaTime each frame approaches the target asymptotically, so the scale
		// eases toward 1 or 0.3 over several frames.
		if (big)
		{
			float precents = Mathf.Abs(transform.GetChild(childid).localPosition.x / 400);
			transform.GetChild(childid).localScale = Vector3.Lerp(transform.GetChild(childid).localScale, Vector3.one , Time.deltaTime * 4);
		}
		else
		{
			float precents = Mathf.Abs(transform.GetChild(childid).localPosition.x / 400);
			transform.GetChild(childid).localScale = Vector3.Lerp(transform.GetChild(childid).localScale, new Vector3(0.3f, 0.3f, 0.3f), Time.deltaTime * 4);
		}
	}

	public void Press(bool ispress)
	{
		isPress = ispress;
		if (ispress)
		{
			// Picks the last child whose x lies in (-80, 100) as FirstPosChild, which DragLeft
			// writes to.
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).localPosition.x > -80)
				{
					if (transform.GetChild(i).localPosition.x < 100)
					{
						FirstPosChild = i;
					}
				}
			}
			lastmovetime = RealTime.time;
		}
		else
		{
			// Any drag speed smaller than 12.8 in size lands inside ±0.1 after this division.
			velocity = velocity / 128;
			// Inside ±0.1 there is no fling for Update to end, so the snap starts here.
			if (velocity > -0.1 && velocity < 0.1)
			{
				CanAutoMove = true;
			}
		}
	}
	private void AdjustPos()
	{
		// Child 1 is derived from child 0, so only child 0 needs to be moved or snapped.
		Vector3 vect = transform.GetChild(0).localPosition;
		vect.x += 400;
		vect.y += 400;
		transform.GetChild(1).transform.localPosition = vect;
	}
}
