/*
 * Plays NGUI tween animations that bring a dialog, or its children, on and off screen, with the
 * kind picked by DialogMethod. Awake puts the object in its hidden starting pose, Start plays the
 * matching open animation, and ChooseCloseAnimation plays the matching close one. Most animations
 * hold the anchors of every UIRect under the object at OnStart while they tween. The tween's
 * finish callback then puts the anchors back to OnUpdate and destroys the tween component it
 * added. The four close animations ChooseCloseAnimation can pick destroy the GameObject when they
 * end, and Login and LoginHide stagger one tween per child 0.2 s apart.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
public class PageAnimation : MonoBehaviour
{

	/// <summary>
	/// Start only collapses the children for LISTBOUNICE, and lOGIN has no case in Start or
	/// ChooseCloseAnimation, so Login and LoginHide are called on their own.
	/// </summary>
	public enum OpenDialogMethod{NORMAL,FLY,FADE,LISTBOUNICE,lOGIN,ALPHA,NULL}

	/// <summary>
	/// Picks both the open animation run in Start and the close animation run by
	/// ChooseCloseAnimation.
	/// </summary>
	public OpenDialogMethod DialogMethod;
	/// <summary>
	/// True means the next ListBounceClick spreads the children out, and each click flips it.
	/// </summary>
	private bool islistclick = true;

	public enum FlyDirect{ LEFT,RIGHT}	

	/// <summary>
	/// With RIGHT the object flies in from x = 720 and out to x = 1280; LEFT uses the negated
	/// values.
	/// </summary>
	public FlyDirect flydirection = FlyDirect.RIGHT;
	public float InOutTime = 0.5f;
	public float LoginShowDuration = 0.8f;
	/// <summary>
	/// Added to each child's y for its start pose in LoginShow, so with -200 each child rises 200
	/// units into its own place.
	/// </summary>
	public float LoginStartPosYOffest = -200f;
	public float LoginShowDelay = 0.8f;
	public float Alphatime = 0.5f;
	/// <summary>
	/// Child i ends (i + 1) * ListDistance from the origin, so with 70 the third child (i = 2)
	/// lands at 210.
	/// </summary>
	public float ListDistance=70;
	public Directions Direction = Directions.UP;

	void Awake ()
	{
		// Sets the pose the matching Start animation begins from, so the object is not seen at
		// full size or in place for a frame before its tween starts.
		switch (DialogMethod) {
		case OpenDialogMethod.FADE:
			transform.localScale=Vector3.zero;
			break;
		case OpenDialogMethod.ALPHA:
			if(transform.GetComponent<UIPanel>() !=null)
			{
				transform.GetComponent<UIPanel>().alpha=0;
				
			}
			break;
		case OpenDialogMethod.FLY:
			// Same x as the FLY RIGHT start point; with LEFT the tween starts from -720 instead.
			transform.localPosition = new Vector3(720,0,0);
			if(transform.GetComponent<UIPanel>() !=null)
			{
				transform.GetComponent<UIPanel>().alpha=0;
				
			}
			break;
		}

	}
	
	void Start ()
	{
		switch (DialogMethod) {
		case OpenDialogMethod.NORMAL:
			OpenDialogAnimation ();
			break;
		case OpenDialogMethod.FLY:
			FlyeInAnimation();
			break;
		case OpenDialogMethod.FADE:
			FadeInAnimation ();
			break;
		case OpenDialogMethod.ALPHA:
			AlphaInAnimation ();
			break;
		// Children are collapsed onto the origin at zero scale and stay hidden until
		// ListBounceClick spreads them out.
		case OpenDialogMethod.LISTBOUNICE:
			for(int i=0;i<transform.childCount;i++)
			{
				transform.GetChild(i).localPosition = Vector3.zero;
				transform.GetChild(i).localScale=Vector3.zero;
			}
			break;
		case OpenDialogMethod.NULL:
			break;
		}
		
	}
	
	
	/// <summary>
	/// LISTBOUNICE, lOGIN and NULL have no case here, so for them this does nothing.
	/// </summary>
	public void ChooseCloseAnimation ()
	{
		switch (DialogMethod) {
		case OpenDialogMethod.NORMAL:
			CloseDialogAnimation ();
			break;
		case OpenDialogMethod.FLY:
			FlyOutAnimation ();
			break;
		case OpenDialogMethod.FADE:
			FadeOutAnimation();
			break;
		case OpenDialogMethod.ALPHA:
			AlphaOutAnimation();
			break;
		}
	}
	

	/// <summary>
	/// Runs LoginShow as a coroutine, so the children begin to appear LoginShowDelay seconds after
	/// the call.
	/// </summary>
	public void Login(){
		StartCoroutine(LoginShow()) ;
	}

	IEnumerator LoginShow(){

		yield return new WaitForSeconds(LoginShowDelay);
		// Anchors are held at OnStart, those of the still hidden children too, so NGUI does not pull
		// anchored widgets back while they tween. They return to OnUpdate when the last child's
		// tween ends.
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>(true);
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnStart;
			
		}
		for(int i=0;i<transform.childCount;i++)
		{
			GameObject start = transform.GetChild(i).gameObject;
			// Each direct child needs a UIWidget; its alpha is zeroed before SetActive so it does
			// not show fully opaque for a frame.
			start.GetComponent<UIWidget>().alpha=0;
			start.SetActive(true); 
			TweenAlpha alpha = TweenAlpha.Begin(start,LoginShowDuration,1);
			alpha.from = 0;
			// With 4 children the last begins 0.6 s after the first and, with LoginShowDuration
			// 0.8, ends 1.4 s after the first one started.
			alpha.delay = i * 0.2f;
			alpha.method = UITweener.Method.EaseIn;
			Vector3 startPos = start.transform.localPosition + new Vector3(0,LoginStartPosYOffest,0);
			Vector3 endPos = start.transform.localPosition;
			// The child is moved to the offset pose first, and the tween carries it back to the
			// position it had when LoginShow ran.
			start.transform.localPosition=startPos;
			TweenPosition tp = TweenPosition.Begin(start,  LoginShowDuration, endPos);
			tp.from = startPos;
			tp.delay = i * 0.2f;
			tp.method = UITweener.Method.EaseIn;
			// Only the last child, which has the largest delay and so ends last, gets the cleanup.
			if(i ==transform.childCount-1)
			tp.AddOnFinished(new EventDelegate(() => {
				UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
				
				foreach(UIRect nrect in rect)
				{
					nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
					
				}
				// Only the TweenPosition is removed; each child keeps its TweenAlpha.
				for(int j=0;j<transform.childCount;j++)
					Destroy(transform.GetChild(j).GetComponent<TweenPosition>());
			}));
		}
 
	}
	
	/// <summary>
	/// Reverses LoginShow with no initial wait: each child slides 700 units left while fading out
	/// over 1 s, staggered 0.2 s per child. GetComponentsInChildren is called without true here, so
	/// only active children's rects are held at OnStart.
	/// </summary>
	public void LoginHide(){
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnStart;
			
		}
		for(int i=0;i<transform.childCount;i++)
		{
			GameObject start = transform.GetChild(i).gameObject;
			Vector3 startPos = start.transform.localPosition ;
			Vector3 endPos = start.transform.localPosition  + new Vector3(-700,0,0);
			start.transform.localPosition=startPos;
			TweenPosition tp = TweenPosition.Begin(start, 1, endPos);
			tp.from = startPos;
			tp.delay = i * 0.2f;
			tp.method = UITweener.Method.EaseIn;
			
			// Uses the same 1 s duration and delay as the position tween, so each child's fade and
			// slide end together.
			TweenAlpha alpha = start.AddComponent<TweenAlpha>();
			alpha.from = 1;
			alpha.to=0;
			alpha.duration = 1;
			alpha.delay = i * 0.2f;
			alpha.method = UITweener.Method.EaseOut;
			// The last child has the largest delay, so this callback runs after every other child
			// has finished.
			if(i ==transform.childCount-1)
			tp.AddOnFinished(new EventDelegate(() => {
				UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
				
				foreach(UIRect nrect in rect)
				{
					nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
					
				}
				for(int j=0;j<transform.childCount;j++)
				{
					Vector3 Pos = transform.GetChild(j).localPosition;
				// Each child is put back at x = 0 and hidden, so the next LoginShow can reactivate
				// it and tween it up again.
				Pos.x = 0;
					transform.GetChild(j).localPosition = Pos;
					Destroy(transform.GetChild(j).GetComponent<TweenPosition>());
					Destroy(transform.GetChild(j).GetComponent<TweenAlpha>());
					transform.GetChild(j).gameObject.SetActive(false);
				}
			}));
		}
		
	}

	/// <summary>
	/// Fades the object from 0 to 1 over Alphatime; for ALPHA, Awake already set the UIPanel alpha
	/// to 0, so nothing shows before this.
	/// </summary>
	public void AlphaInAnimation()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnStart;
			
		}
		TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
		alpha.method =UITweener.Method.EaseIn; 
		alpha.from = 0;
		alpha.to = 1;
		alpha.duration =Alphatime;
		alpha.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenAlpha>());
		}));
	}

	/// <summary>
	/// Same fade in reverse, with no easing method set, and the object is destroyed once alpha
	/// reaches 0.
	/// </summary>
	public void AlphaOutAnimation()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnStart;
			
		}
		TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
		alpha.from = 1;
		alpha.to = 0 ;
		alpha.duration =Alphatime;
		alpha.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenAlpha>());
			Destroy(gameObject);
		}));
	}
	public void ListBounceClick()
	{
		ListBounceout();
	}

	/// <summary>
	/// Builds a fresh TweenPosition and TweenScale on every child for each click. The old ones are
	/// destroyed first so that, after this frame, each child has only one of each.
	/// </summary>
	void ListBounceout()
	{
		for(int i=0;i<transform.childCount;i++)
		{
			Vector3 bounceVector= new Vector3();
			switch(Direction)
			{
			case Directions.DOWN:
				bounceVector = new Vector3(0,-ListDistance*(i+1),0);
				break;
			case Directions.UP:
				bounceVector = new Vector3(0,ListDistance*(i+1),0);
				break;
			case Directions.LEFT:
				bounceVector = new Vector3(-ListDistance*(i+1),0,0);
				break;
			case Directions.RIGHT:
				bounceVector = new Vector3(ListDistance*(i+1),0,0);
				break;
			}
			Destroy(transform.GetChild(i).GetComponent<TweenPosition>());
			Destroy(transform.GetChild(i).GetComponent<TweenScale>());
			TweenPosition position = transform.GetChild(i).gameObject.AddComponent<TweenPosition>();
			TweenScale scale = transform.GetChild(i).gameObject.AddComponent<TweenScale>();
			// On expand, scale pops up in 0.1 s while position bounces out over 0.8 s. On
			// collapse, position eases back in 0.6 s while scale shrinks from 0.5 s to 1.0 s, so
			// items vanish as they reach the origin.
			if(islistclick)
			{
				scale.from = Vector3.zero;
				scale.to = Vector3.one;
				
				scale.duration = 0.1f;
				position.from = new Vector3(0,0,0);

	                        position.to = bounceVector;
				position.duration =0.8f;
				position.method= UITweener.Method.BounceIn;
			}
			else
			{

	            scale.from = Vector3.one;
	            scale.to = Vector3.zero;
				scale.delay=0.5f;
				scale.duration = 0.5f;
				position.from = bounceVector;

	                        position.to = new Vector3(0,0,0);
				position.duration =0.6f;
				position.method = UITweener.Method.EaseOut;
			}
		}
		islistclick=!islistclick;
	}

	/// <summary>
	/// Fades the object in over 1 s while it slides from ±720 to the origin over InOutTime. Anchors
	/// are not held at OnStart here, yet they are still set to OnUpdate at the end, and only the
	/// position tween is removed.
	/// </summary>
	public void FlyeInAnimation()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();

		TweenAlpha alpha = TweenAlpha.Begin(gameObject, 1, 1);
		alpha.from = 0;
		alpha.method = UITweener.Method.EaseIn;
		
		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		tp.method =UITweener.Method.BounceIn;
		switch (flydirection) {
		case FlyDirect.RIGHT:
			tp.from = new Vector3 (720, 0, 0);
			tp.to = new Vector3 (0, 0, 0);
			break;
		case FlyDirect.LEFT:
			tp.from = new Vector3 (-720, 0, 0);
			tp.to = new Vector3 (0, 0, 0);
			break;
		}

		tp.duration = InOutTime;


		tp.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenPosition>());
		}));

	}

	/// <summary>
	/// Slides to ±1280 over InOutTime. The alpha tween lasts 3 s, but the object is destroyed when
	/// the position tween ends, so with InOutTime 0.5 the fade only gets part of the way.
	/// </summary>
	public void FlyOutAnimation ()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		
		TweenPosition tp = gameObject.AddComponent<TweenPosition>();
		tp.method =UITweener.Method.EaseOut;
		switch (flydirection) {
		case FlyDirect.RIGHT:
			tp.from = new Vector3 (0, 0, 0);
			tp.to = new Vector3 (1280, 0, 0);
			break;
		case FlyDirect.LEFT:
			tp.from = new Vector3 (0, 0, 0);
			tp.to = new Vector3 (-1280, 0, 0);
			break;
		}

		tp.duration = InOutTime;

		TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
		alpha.from = 1;
		alpha.to = 0;
		alpha.duration= 3f;
		alpha.method = UITweener.Method.EaseOut;
		tp.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenPosition>());
			Destroy(gameObject);
		}));
		
	}

	/// <summary>
	/// Grows from zero scale and fades from 0 to 1 together over InOutTime; the object needs a
	/// UIPanel, whose alpha is zeroed so the fade starts from hidden.
	/// </summary>
	public void FadeInAnimation ()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnStart;
			
		}
	
		TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
		TweenScale scale = gameObject.AddComponent<TweenScale>();
		scale.from = new Vector3(0,0,0);
		scale.to = Vector3.one;
		scale.duration = InOutTime;
		
		gameObject.GetComponent<UIPanel>().alpha = 0;
		alpha.from = 0;
		alpha.to = 1;
		alpha.duration = InOutTime;
		alpha.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenAlpha>());
			Destroy(gameObject.GetComponent<TweenScale>());
			// Switching each child off and on again runs its OnDisable and OnEnable after the
			// panel has reached its final scale and alpha.
			for(int i=0;i<gameObject.transform.childCount;i++)
			{
				gameObject.transform.GetChild(i).gameObject.SetActive(false);
				gameObject.transform.GetChild(i).gameObject.SetActive(true);
			}
		}));
	}
	
	/// <summary>
	/// Mirror of FadeInAnimation: it shrinks to zero and fades to 0 over InOutTime, then destroys
	/// the object.
	/// </summary>
	public void FadeOutAnimation ()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnStart;
			
		}
		
		TweenAlpha alpha = gameObject.AddComponent<TweenAlpha>();
		TweenScale scale = gameObject.AddComponent<TweenScale>();
		scale.from = Vector3.one;
		scale.to = new Vector3(0,0,0);
		scale.duration = InOutTime;
		
		alpha.method = UITweener.Method.EaseInOut;
		alpha.from = 1;
		alpha.to = 0;
		alpha.duration = InOutTime;
		alpha.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenAlpha>());
			Destroy(gameObject);
		}));
	}
	
	
	/// <summary>
	/// Slides the object in from x = 720 to the origin over InOutTime.
	/// </summary>
	public void OpenDialogAnimation ()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnStart;
			
		}
		TweenPosition tp = gameObject.AddComponent<TweenPosition>();

		tp.from = new Vector3(720,0,0);
		tp.to = new Vector3(0,0,0);

		tp.duration = InOutTime;
		tp.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenPosition>());
		}));
	}
	
	/// <summary>
	/// Slides the given object, not this one, from the origin to x = -720; PageChange uses it on
	/// its own page when the next page opens. Anchors are set to OnEnable, and the finish callback
	/// only removes the tween, so they stay OnEnable afterwards.
	/// </summary>
	public void OpenDialogMoveLeft (GameObject go)
	{
		UIRect[] rects = go.GetComponentsInChildren<UIRect>();
		
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnEnable;
			
		}
		TweenPosition tp = go.AddComponent<TweenPosition>();

		tp.from = new Vector3(0,0,0);
		tp.to = new Vector3(-720,0,0);

		tp.duration = InOutTime;
		tp.AddOnFinished(new EventDelegate(() => {
			UIRect[] Rect = go.GetComponentsInChildren<UIRect>();
			
			Destroy(go.GetComponent<TweenPosition>());
		}));
	}
	
	/// <summary>
	/// Reverses OpenDialogAnimation: it slides to x = 720, then destroys the object.
	/// </summary>
	public void CloseDialogAnimation ()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnStart;
			
		}

		TweenPosition tp = gameObject.AddComponent<TweenPosition>();

		tp.from = new Vector3(0,0,0);
		tp.to = new Vector3(720,0,0);

		tp.duration = InOutTime;
		tp.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenPosition>());
			Destroy(gameObject);
		}));
	}
	
	/// <summary>
	/// Brings an object that sits at x = -720, as OpenDialogMoveLeft leaves it, back to the origin
	/// and keeps the object alive.
	/// </summary>
	public void CloseDialogMoveRight ()
	{
		UIRect[] rects = gameObject.GetComponentsInChildren<UIRect>();
		
		foreach(UIRect rect in rects)
		{
			rect.updateAnchors=UIRect.AnchorUpdate.OnEnable;
			
		}
		
		TweenPosition tp = gameObject.AddComponent<TweenPosition>();

		tp.from = new Vector3(-720,0,0);
		tp.to = new Vector3(0,0,0);

		tp.duration = InOutTime;
		tp.AddOnFinished(new EventDelegate(() => {
			
			UIRect[] rect = gameObject.GetComponentsInChildren<UIRect>();
			
			foreach(UIRect nrect in rect)
			{
				nrect.updateAnchors=UIRect.AnchorUpdate.OnUpdate;
				
			}
			Destroy(gameObject.GetComponent<TweenPosition>());
			
		}));
	}
	
}
