/*
 * Runs a swipeable row of child items under this transform, laid out along a rising diagonal. Drag
 * and Press are called from outside: Drag moves only the child at FirstPosChild, and AdjustPos
 * places every other child 400 units apart from it. Press(false) turns the last drag speed into a
 * short glide that Update plays. Update then springs the front child to x = 0, or flings it toward
 * (-400, -400) once it passes x = -80. The front child is drawn on top, and ObaObj drifts during
 * drags until ObaBackPos tweens it home.
 */
using UnityEngine;

public class Try : MonoBehaviour {
	private float lastmovetime;
	private bool isPress = false;
	public bool CanAutoMove;
	/// <summary>
	/// Signed speed: Drag sets it in units per second and Press(false) divides it by 128. Update
	/// then moves the row by it each frame while shrinking it by 100 per second.
	/// </summary>
	float velocity;
	Vector3 refpos =new Vector3 (1,1,1);
	/// <summary>
	/// Index of the child every other child is laid out from. Each scan over a window of x
	/// overwrites it, so the highest-index child in the window wins; if no child is inside, it
	/// keeps its old value.
	/// </summary>
	int FirstPosChild = 0;
	public GameObject ObaObj;
	public GameObject tryobj;
	public Transform[] path_1;
	public Transform[] psth_2;
	private float movedistance = 0.0f;
	bool dragleft=false;
	
	void Start ()
	{

		movedistance = Mathf.Sqrt(3200)/2;
	}

	void Update () {
		if (isPress == false) {
			// Worked example of the rightward glide: a 5-unit drag 0.02 s after the previous one
			// gives 250, and release makes that about 1.95. One 0.016 s frame moves the row 1.95
			// and cuts the speed to about 0.35, which ends the glide.
			if(velocity>=0.1){
				DragRight(new Vector2(velocity,0));
				velocity-=RealTime.deltaTime*100;
				if(velocity<=1){
					for(int i=0;i<this.transform.childCount;i++){
						if(this.transform.GetChild(i).localPosition.x>-80){
							if(this.transform.GetChild(i).localPosition.x<100){
								FirstPosChild= i;
							}
						}
					}
					CanAutoMove =true;
					velocity = 0;
				}
			}
			if(velocity<=-0.1){
				DragLeft(new Vector2(velocity,0));
				velocity+=RealTime.deltaTime*100;
				if(velocity>=-1){
					for(int i=0;i<this.transform.childCount;i++){
						if(this.transform.GetChild(i).localPosition.x>-80){
							if(this.transform.GetChild(i).localPosition.x<100){
								FirstPosChild= i;
							}
						}
					}
					CanAutoMove =true;
					velocity = 0;
				}
			}
						if (CanAutoMove) {
								// A front child at x = -80 or beyond is flung away, unless it is
								// the last child; the last child is snapped back instead, so the
								// row never runs out.
								if (this.transform.GetChild (FirstPosChild).localPosition.x <= -80 && FirstPosChild != this.transform.childCount - 1) {
												velocity = 0;
												this.transform.GetChild (FirstPosChild).localPosition = NGUIMath.SpringLerp (this.transform.GetChild (FirstPosChild).localPosition, new Vector3 (-400, -400, 0), 4, Time.deltaTime);
												AdjustPos ();
												for (int i=0; i<this.transform.childCount; i++) {
													if (this.transform.GetChild (i).localPosition.x > -150) {
														if (this.transform.GetChild (i).localPosition.x < 200) {
															FirstPosChild = i;
														}
													}
												}
												ScaleFristStar (FirstPosChild, false);
												if (FirstPosChild + 1 <= this.transform.childCount - 1)
														ScaleFristStar (FirstPosChild + 1, true);
								} else {
					for(int i=0;i<this.transform.childCount;i++){
						if(this.transform.GetChild(i).localPosition.x>-150){
							if(this.transform.GetChild(i).localPosition.x<200){
								FirstPosChild= i;
							}
						}
					}
										velocity = 0;
										this.transform.GetChild (FirstPosChild).localPosition = NGUIMath.SpringLerp (this.transform.GetChild (FirstPosChild).localPosition, Vector3.zero, 4, Time.deltaTime);
										AdjustPos ();
										ScaleFristStar (FirstPosChild, true);
										if (FirstPosChild + 1 <= this.transform.childCount - 1)
												ScaleFristStar (FirstPosChild + 1, false);
										if (this.transform.GetChild (FirstPosChild).localPosition.x < 20)
												if (this.transform.GetChild (FirstPosChild).localPosition.x > -20)
														if (this.transform.GetChild (FirstPosChild).localScale != Vector3.one)
																this.transform.GetChild (FirstPosChild).localScale = Vector3.Lerp (this.transform.GetChild (FirstPosChild).localScale, Vector3.one, Time.deltaTime);

										// Within 0.5 of the centre the row counts as settled: the
										// front child is picked again and snapping stops until the
										// next glide ends.
										if (this.transform.GetChild (FirstPosChild).localPosition.x < 0.5) {
												if (this.transform.GetChild (FirstPosChild).localPosition.x > -0.5) {
							for(int i=0;i<this.transform.childCount;i++){
								if(this.transform.GetChild(i).localPosition.x>-150){
									if(this.transform.GetChild(i).localPosition.x<100){
										FirstPosChild= i;
									}
								}
							}
														CanAutoMove = false;
												}		
										}
								}
						}
		}
		// Every child must carry a UIPanel; the front child gets depth 6 and the rest get 3, so it
		// draws over its neighbours.
		for(int i=0;i<this.transform.childCount;i++){
			if(i == FirstPosChild){
				this.transform.GetChild(i).GetComponent<UIPanel>().depth = 6;
			}else{
				this.transform.GetChild(i).GetComponent<UIPanel>().depth = 3;
			}
		
		}
	}
	public void ChangeFirstID(){
		for(int i=0;i<this.transform.childCount;i++){
						if(this.transform.GetChild(i).localPosition.x>-200){
							if(this.transform.GetChild(i).localPosition.x<200){
								FirstPosChild= i;
							}
						}
					}
	}

	/// <summary>
	/// Stops snapping, estimates speed from this delta and the time since the last call, and moves
	/// the row by delta.x. A zero delta updates only the timing and the speed.
	/// </summary>
	public void Drag(Vector2 delta)
	{
		CanAutoMove =false;
		float TimeOffset = RealTime.time - lastmovetime;
		velocity = delta.x / TimeOffset;
		lastmovetime = RealTime.time;
				if (delta.x < 0) {
						DragLeft (delta);
				} else if (delta.x > 0) {
						DragRight (delta);
				}
		
	}
	private void DragLeft(Vector2 delta )
	{
		// A child at exactly x = 0 passes both checks and gets both the grow and the shrink call
		// in the same frame.
		ObaChangePos(false);
		dragleft = true;
		for(int i=0;i<this.transform.childCount;i++){
			if(this.transform.GetChild(i).localPosition.x>=0){
				if(this.transform.GetChild(i).localPosition.x<=400){
					ScaleFristStar(i,true);
				}
			}
			if(this.transform.GetChild(i).localPosition.x<=0){
				if(this.transform.GetChild(i).localPosition.x>=-400){
					ScaleFristStar(i,false);
				}
			}
		}
		Vector3 pos =new Vector3(0,0,0);
		pos = this.transform.GetChild(FirstPosChild).localPosition;
		pos.x+=delta.x;
		this.transform.GetChild(FirstPosChild).localPosition= pos;
		AdjustPos();
	}
	private void DragRight(Vector2 delta)
	{
		ObaChangePos(true);
		dragleft = false;
		for(int i=0;i<this.transform.childCount;i++){
			if(this.transform.GetChild(i).localPosition.x>=0){
				if(this.transform.GetChild(i).localPosition.x<=400){
					ScaleFristStar(i,false);
				}
			}
			if(this.transform.GetChild(i).localPosition.x<=0){
				if(this.transform.GetChild(i).localPosition.x>=-400){
					ScaleFristStar(i,true);
				}
			}
		}
		Vector3 pos =new Vector3(0,0,0);
		pos = this.transform.GetChild(FirstPosChild).localPosition;
		pos.x+=delta.x;
		this.transform.GetChild(FirstPosChild).localPosition= pos;
		AdjustPos();
	}
	/// <summary>
	/// Eases one child's scale part of the way each call: toward 1 by deltaTime/3, or toward 0.3 by
	/// deltaTime*4. At 0.02 s that closes about 0.7% or 8% of the gap, so shrinking is twelve times
	/// faster.
	/// </summary>
	void ScaleFristStar(int childid,bool big){
		if(big){
			float posx = Mathf.Abs(this.transform.GetChild(childid).localPosition.x/400f);
			this.transform.GetChild(childid).localScale = Vector3.Lerp(this.transform.GetChild(childid).localScale, Vector3.one,Time.deltaTime/3.0f);
		}else{
			float posx = Mathf.Abs(this.transform.GetChild(childid).localPosition.x/400f);
			this.transform.GetChild(childid).localScale = Vector3.Lerp(this.transform.GetChild(childid).localScale, new Vector3(0.3f,0.3f,0.3f),Time.deltaTime*4);
		}
	}
	/// <summary>
	/// Pressing picks the front child from (-200, 200) and restarts the clock, so the first Drag
	/// measures its time from the press.
	/// </summary>
	public void Press(bool ispress)
	{
		this.isPress = ispress;
		if(ispress)
		{
			for(int i=0;i<this.transform.childCount;i++){
						if(this.transform.GetChild(i).localPosition.x>-200){
							if(this.transform.GetChild(i).localPosition.x<200){
								FirstPosChild= i;
							}
						}
					}
			lastmovetime = RealTime.time;
		}
		else
		{
			velocity = velocity / 128;
		}
	}
	/// <summary>
	/// Sets y = x * tan(angle). Left of zero the angle is 45° - |400 + x| * 0.05°; from zero on it
	/// is 45° + |400 - x| * 0.05°. So x = 400 gives y = 400, x = 200 about 286, x = 0 gives 0, x =
	/// -200 about -140, and x = -400 gives -400.
	/// </summary>
	void AdjustPos ()
	{
		for(int i=0;i<this.transform.childCount;i++){
			Vector3 pos =new Vector3(0,0,0);
			pos = this.transform.GetChild(FirstPosChild).localPosition;
			pos.x +=400*(i-FirstPosChild);
			if(dragleft){
				if(pos.x<0){
					float ARG = (float)(45-(Mathf.Abs(400+pos.x))*0.05)*Mathf.Deg2Rad;

					pos.y = pos.x*Mathf.Tan(ARG);

				}else{
					float ARG = (float)(45+(Mathf.Abs(400-pos.x))*0.05)*Mathf.Deg2Rad;

					pos.y = pos.x*Mathf.Tan(ARG);
				}
			}else {
				if(!dragleft){
					if(pos.x<0){
						float ARG = (float)(45-(Mathf.Abs(400+pos.x))*0.05)*Mathf.Deg2Rad;
						pos.y = pos.x*Mathf.Tan(ARG);
					}else{
						float ARG = (float)(45+(Mathf.Abs(400-pos.x))*0.05)*Mathf.Deg2Rad;
						pos.y = pos.x*Mathf.Tan(ARG);
					}
				}
			}
			
			// Each child left of centre must have a child named "pos", which gets the mirrored x
			// with the same y; FindChild returns null when there is none.
			if(pos.x<0){
				Vector3 temppos = pos;
				temppos.x = -temppos.x;
				temppos.y = pos.y;
				this.transform.GetChild(i).FindChild("pos").localPosition = temppos;
			}
			
				this.transform.GetChild(i).transform.localPosition = pos;
			
		}
	}
	
	/// <summary>
	/// Lerp from p to p + 100 with t = deltaTime lands at p + 100 * deltaTime, so at 0.02 s each
	/// call moves ObaObj about 2 units.
	/// </summary>
	void ObaChangePos(bool up){
		if(up){
			ObaObj.transform.localPosition = Vector3.Lerp(ObaObj.transform.localPosition,ObaObj.transform.localPosition + new Vector3(0,100,0),Time.deltaTime);
		}else{
			ObaObj.transform.localPosition = Vector3.Lerp(ObaObj.transform.localPosition,ObaObj.transform.localPosition + new Vector3(0,-100,0),Time.deltaTime);
		}
	}

	public void ObaBackPos(){
		Destroy(ObaObj.GetComponent<TweenPosition>());
		TweenPosition tp = ObaObj.AddComponent<TweenPosition>();
		tp.from = ObaObj.transform.localPosition;
		tp.to = new Vector3(147f,-470f,0);
		tp.duration = 0.5f;
		tp.method = UITweener.Method.EaseOut;
	}
}
