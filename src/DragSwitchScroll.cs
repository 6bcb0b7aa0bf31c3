using UnityEngine;

/// <summary>
/// Turns a mostly vertical drag into a stepped scroll. Every fifth frame the bar moves by
/// scrollSpeed in the drag's direction until it reaches exactly 0 or 1, and new drags are ignored
/// meanwhile.
/// </summary>
public class DragSwitchScroll : MonoBehaviour {
	public UIScrollBar scrollBar;
	
	private float dragDistanceY = 0;
	private float dragDistanceX = 0;
	private bool enableDragFlag = true;
	public float scrollSpeed = 0.2f;
	
	private bool moveFlag = false;
	
	// Update is called once per frame
	void Update () {
		if(moveFlag&Time.frameCount%5==0){
			// A zero or negative last vertical delta moves the value down.
			if(dragDistanceY>0){
				scrollBar.value += scrollSpeed;
			}else{
				scrollBar.value -= scrollSpeed;
			}
			if(scrollBar.value ==1||scrollBar.value ==0){
				enableDragFlag = true;
				moveFlag = false;
				dragDistanceY = 0;
				dragDistanceX = 0;
			}
		}
	}
	
	void OnDrag(Vector2 delta){
		if(enableDragFlag){
			dragDistanceY = delta.y;
			dragDistanceX = delta.x;
		}
	}
	
	void OnDragEnd(){
		if(Mathf.Abs(dragDistanceY)>0&& Mathf.Abs(dragDistanceY)>Mathf.Abs(dragDistanceX) && enableDragFlag){
			enableDragFlag = false;
			moveFlag = true;
		}
	}
}
