/*
 * Runs a curved carousel of any number of children. Press picks the focused child, and Drag moves
 * it and records a velocity. AdjustPos lays every other child out 300 units apart along x from the
 * focused one, with y bent by a tangent so the row follows a curve. After release, Update glides
 * by the leftover velocity, then springs the focused child to the origin, or past -200 toward
 * (-300, -300) so the next child takes the centre. Each frame the focused child's inner object is
 * hidden and every other child's is shown.
 */
using UnityEngine;

public class MainPageScroll : MonoBehaviour
{
	private float lastmovetime = 0;
	private bool isPress = false;
	public bool CanAutoMove = false;
	private float velocity = 0.0f;
	/// <summary>
	/// Index the others are laid out from; each scan keeps the last index whose x falls inside its
	/// window.
	/// </summary>
	private int FirstPosChild = 0;
	public GameObject ObaObj;
	public GameObject tryobj;
	public Transform[] path_1;
	public Transform[] psth_2;
	private float movedistance;
	/// <summary>
	/// Last drag direction; AdjustPos uses a different curve formula for each.
	/// </summary>
	private bool dragleft;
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
			if (velocity >= 0.1)
			{
				// Leftover velocity is fed back as a per-frame drag delta, so the carousel keeps
				// gliding after release.
				DragRight(new Vector2(velocity, 0));
				// Rightward glide decays at 30 per second, leftward at 100 per second.
				velocity -= RealTime.deltaTime * 30;
				if (velocity <= 1)
				{
					// The window (-250, 200) is wider on the left than the (-200, 200) used by
					// Press and ChangeFirstID.
					for (int i = 0; i < transform.childCount; i++)
					{

						if (transform.GetChild(i).localPosition.x > -250)
						{
							if (transform.GetChild(i).localPosition.x < 200)
							{

								FirstPosChild = i;

							}
						}
					}
					CanAutoMove = true;
					velocity = 0;
				}
			}
			if (velocity <= -0.1)
			{
				DragLeft(new Vector2(velocity, 0));
				velocity += RealTime.deltaTime * 100;
				if (velocity >= -1)
				{
					for (int i = 0; i < transform.childCount; i++)
					{

						if (transform.GetChild(i).localPosition.x > -250)
						{
							if (transform.GetChild(i).localPosition.x < 200)
							{

								FirstPosChild = i;

							}
						}
					}
					CanAutoMove = true;
					velocity = 0;
				}
			}
			if (CanAutoMove && velocity > -1 && velocity < 1)
			{
				// Past -200 the focused child springs toward x = -300, which brings the next
				// child, 300 to its right, to x = 0; the last child has no next, so it springs
				// back to the origin.
				if (transform.GetChild(FirstPosChild).localPosition.x <= -200 && FirstPosChild != transform.childCount - 1)
				{

					velocity = 0;
					transform.GetChild(FirstPosChild).localPosition = NGUIMath.SpringLerp(transform.GetChild(FirstPosChild).localPosition, new Vector3(-300, -300, 0), 4f, Time.deltaTime);

					AdjustPos();

					// Re-picks the focus after the move, since the spring can carry the next child
					// into the window.
					for (int i = 0; i < transform.childCount; i++)
					{

						if (transform.GetChild(i).localPosition.x > -250)
						{
							if (transform.GetChild(i).localPosition.x < 200)
							{

								FirstPosChild = i;

							}
						}
					}
					ScaleFristStar(FirstPosChild, false);

					if (FirstPosChild + 1 <= transform.childCount - 1)
						ScaleFristStar(FirstPosChild + 1, true);
				}

				else
				{
					for (int i = 0; i < transform.childCount; i++)
					{

						if (transform.GetChild(i).localPosition.x > -250)
						{
							if (transform.GetChild(i).localPosition.x < 200)
							{

								FirstPosChild = i;

							}
						}
						// Every child other than the focused one eases toward half size.
						if (FirstPosChild != i)
						{

							ScaleFristStar(i, false);
						}

					}

					velocity = 0;
					transform.GetChild(FirstPosChild).localPosition = NGUIMath.SpringLerp(transform.GetChild(FirstPosChild).localPosition, Vector3.zero, 4f, Time.deltaTime);

					AdjustPos();
					ScaleFristStar(FirstPosChild, true);

					if (FirstPosChild + 1 <= transform.childCount - 1)
						ScaleFristStar(FirstPosChild + 1, false);

					if (transform.GetChild(FirstPosChild).localPosition.x < 20 && transform.GetChild(FirstPosChild).localPosition.x > -20)
					{
						if (transform.GetChild(FirstPosChild).localScale != Vector3.one)
							transform.GetChild(FirstPosChild).localScale = Vector3.Lerp(transform.GetChild(FirstPosChild).localScale, Vector3.one, Time.deltaTime);
					}
					// The snap ends only once the child is within 0.5 units and its x scale
					// exceeds 0.98, so the spring keeps running until the growth catches up.
					if (transform.GetChild(FirstPosChild).localPosition.x < 0.5 && transform.GetChild(FirstPosChild).localPosition.x > -0.5)
					{
						for (int i = 0; i < transform.childCount; i++)
						{

							if (transform.GetChild(i).localPosition.x > -250)
							{
								if (transform.GetChild(i).localPosition.x < 200)
								{

									FirstPosChild = i;

								}
							}
						}
						if (transform.GetChild(FirstPosChild).localScale.x > 0.98)
						{
							CanAutoMove = false;
						}

					}
				}



			}
		}
		// Runs every frame, pressed or not, so the hidden inner object always follows the current
		// focus.
		for (int i = 0; i < transform.childCount; i++)
		{
			if (i == FirstPosChild)
			{

				transform.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(false);

			}
			else
			{

				transform.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
			}
		}

	}

	public void ChangeFirstID()
	{
		for (int i = 0; i < transform.childCount; i++)
		{

			if (transform.GetChild(i).localPosition.x > -200)
			{
				if (transform.GetChild(i).localPosition.x < 200)
				{

					FirstPosChild = i;
				}
			}
		}
	}

	public void Drag(Vector2 delta)
	{
		CanAutoMove = false;
		float TimeOffset = RealTime.time - lastmovetime;
		velocity = delta.x / TimeOffset;

		lastmovetime = RealTime.time;
		if (delta.x < 0)
		{
			// Leftward speed is clamped to -40, and rightward speed is doubled then clamped to 40.
			// After the release division by 128, the glide starts at most 0.3125 in size and stops
			// after its first frame in Update.
			velocity = velocity < -40 ? -40 : velocity;
			DragLeft(delta);
		}
		else if (delta.x > 0)
		{
			velocity = velocity * 2;
			velocity = velocity > 40 ? 40 : velocity;
			DragRight(delta);
		}
	}

	/// <summary>
	/// 左拖
	/// </summary>
	/// <param name="delta"></param>
	private void DragLeft(Vector2 delta)
	{
		dragleft = true;
		// Children in [0, 300] grow and those in [-300, 0] shrink; a child at exactly x = 0
		// matches both and gets the shrink last.
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).localPosition.x >= 0)
			{
				if (transform.GetChild(i).localPosition.x <= 300)
				{
					ScaleFristStar(i, true);
				}
			}
			if (transform.GetChild(i).localPosition.x <= 0)
			{
				if (transform.GetChild(i).localPosition.x >= -300)
				{
					ScaleFristStar(i, false);
				}
			}
		}

		// Only the focused child is moved; AdjustPos repositions the rest from it.
		Vector3 vect = transform.GetChild(FirstPosChild).localPosition;
		vect.x += delta.x;
		transform.GetChild(FirstPosChild).localPosition = vect;
		AdjustPos();
	}

	/// <summary>
	/// 右拖
	/// </summary>
	/// <param name="delta"></param>
	private void DragRight(Vector2 delta)
	{
		dragleft = false;

		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).localPosition.x >= 0)
			{
				if (transform.GetChild(i).localPosition.x <= 300)
				{
					ScaleFristStar(i, false);
				}
			}
			if (transform.GetChild(i).localPosition.x <= 0)
			{
				if (transform.GetChild(i).localPosition.x >= -300)
				{
					ScaleFristStar(i, true);
				}
			}
		}

		Vector3 vect = transform.GetChild(FirstPosChild).localPosition;
		vect.x += delta.x;
		transform.GetChild(FirstPosChild).localPosition = vect;

		AdjustPos();
	}

	private void ScaleFristStar(int childid, bool big)
	{
		// Growth lerps at deltaTime / 2 but shrinking at deltaTime * 7, so children shrink quickly
		// and regrow slowly.
		if (big)
		{
			float precents = Mathf.Abs(transform.GetChild(childid).localPosition.x / 300);
			transform.GetChild(childid).localScale = Vector3.Lerp(transform.GetChild(childid).localScale, Vector3.one, Time.deltaTime / 2);
		}
		else
		{
			float precents = Mathf.Abs(transform.GetChild(childid).localPosition.x / 300);
			transform.GetChild(childid).localScale = Vector3.Lerp(transform.GetChild(childid).localScale, new Vector3(0.5f, 0.5f, 0.5f), Time.deltaTime * 7);
		}
	}

	public void Press(bool ispress)
	{
		isPress = ispress;
		if (ispress)
		{

			for (int i = 0; i < transform.childCount; i++)
			{

				if (transform.GetChild(i).localPosition.x > -200)
				{
					if (transform.GetChild(i).localPosition.x < 200)
					{

						FirstPosChild = i;
					}
				}
			}
			lastmovetime = RealTime.time;
		}
		else
		{

			// The result is the per-frame glide delta that Update applies.
			velocity = velocity / 128;
		}
	}
	/// <summary>
	/// 调整图片位置
	/// </summary>
	private void AdjustPos()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (FirstPosChild == 0)
			{
				if (transform.GetChild(FirstPosChild).localPosition.x > 0)
				{
					transform.GetChild(i).FindChild("pos").localPosition = Vector3.zero;
				}
			}

			Vector3 vect = transform.GetChild(FirstPosChild).localPosition;
			// Example: with FirstPosChild 1 at x = 0, child 0 goes to -300, child 2 to 300 and
			// child 3 to 600.
			vect.x += 300 * (i - FirstPosChild);
			if (dragleft)
			{
				if (vect.x < 0 && vect.x > -500)
				{
					// The angle is 45 degrees at x = -300 and tilts 0.05 degree per unit away from
					// it, with y = x * tan(angle); x = -300 gives y = -300.
					float Degree = (45 - (Mathf.Abs(300 + vect.x) * 0.05f)) * Mathf.Deg2Rad;
					vect.y = vect.x * Mathf.Tan(Degree);
				}
				else
				{
					float Degree = (45 + (Mathf.Abs(300 - vect.x) * 0.05f)) * Mathf.Deg2Rad;
					vect.y = vect.x * Mathf.Tan(Degree);
				}
			}
			else if (!dragleft)
			{
				if (vect.x < 0)
				{
					float Degree = (45 - (Mathf.Abs(300 + vect.x) * 0.05f)) * Mathf.Deg2Rad;
					vect.y = vect.x * Mathf.Tan(Degree);
				}
				else if (vect.x < 300 && vect.x >= 0)
				{
					// For x = 150 the angle is 45 + 150 * 0.05 = 52.5 degrees and tan is about
					// 1.303, so y is about 195.5; the curve still passes through (0, 0) and (300,
					// 300).
					float Degree = (45 + (Mathf.Abs(300 - vect.x) * 0.05f)) * Mathf.Deg2Rad;
					vect.y = vect.x * Mathf.Tan(Degree);
				}
				else
				{
					float Degree = (45 - (Mathf.Abs(vect.x - 300) * 0.05f)) * Mathf.Deg2Rad;
					vect.y = vect.x * Mathf.Tan(Degree);
				}
			}
			// For children at or left of centre, the "pos" child takes the mirrored point (-x, y),
			// for example (300, -300) for a child at (-300, -300).
			if (vect.x <= 0.1f)
			{
				Vector3 pos = vect;
				pos.x = -pos.x;
				pos.y = vect.y;
				transform.GetChild(i).FindChild("pos").localPosition = pos;
			}
			transform.GetChild(i).transform.localPosition = vect;
		}
	}
	public void ObaBackPos()
	{
		// Any earlier position tween is destroyed so it stops competing with the new one.
		Destroy(ObaObj.GetComponent<TweenPosition>());
		TweenPosition pos = ObaObj.AddComponent<TweenPosition>();
		pos.from = ObaObj.transform.localPosition;
		pos.to = new Vector3(130, -380f, 0);
		pos.duration = 0.5f;
		pos.method = UITweener.Method.EaseOut;
		// After the 0.5 s return, a 2 s ping-pong tween replaces it and bobs ObaObj 15 units
		// between y = -380 and y = -395.
		pos.AddOnFinished(new EventDelegate.Callback(delegate()
		{
			Destroy(ObaObj.GetComponent<TweenPosition>());
			TweenPosition pos1 = ObaObj.AddComponent<TweenPosition>();
			pos1.from = new Vector3(130, -380f, 0);
			pos1.to = new Vector3(130, -395f, 0);
			pos1.duration = 2f;
			pos1.style = UITweener.Style.PingPong;
			pos1.method = UITweener.Method.EaseOut;
		}
		));

	}

	public void Requestarits() {
		// Either callback shows its text as a fading popup for 2 seconds: the mood text on
		// success, the given string on failure.
		Manager<ArtistHttpComp>.Instance.FetchArtistMood((ArtistMood) =>
			{
				dialogmanager.Instance.PopupFadeOutMessage(ArtistMood.Artistmood,0,2f);
			}, (Str) => { 
				dialogmanager.Instance.PopupFadeOutMessage(Str,0,2f);
			});
	}
}
