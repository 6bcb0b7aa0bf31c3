/*
 * Maps two-finger gestures to camera control. A pinch changes the camera's field of view. A swipe
 * in one of the four main directions calls the matching CameraSwitcher method through a table
 * built in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class TwoFingerController : MonoBehaviour {

	// Use this for initialization

	void Start () {

        InitMovingAction();
	}


	void OnTwoFingerTap(TapGesture gesture)
	{
		 
	}

	void OnDrag(DragGesture gesture)
	{		
		
	}

	/// <summary>
	/// The sign of Delta sets the direction: a positive value narrows the field of view and a
	/// negative one widens it.
	/// </summary>
	void OnPinch(PinchGesture gesture )
	{ 
        var scrollValue = gesture.Delta;
        if (scrollValue > 0)
        {
            CameraPinch(scrollValue);
            
        }
        else
        {
            CameraPinch(scrollValue);
            
        }	


	}

	void CameraPinch(float delta)
	{  
		// The clamp comes before the subtraction, so one step can go past the range. At 50 with
		// delta -40 the view becomes 52, and the next pinch clamps it back to 50.
		Camera.GetComponent<UnityEngine.Camera>().fieldOfView = Mathf.Clamp(Camera.GetComponent<UnityEngine.Camera>().fieldOfView, 30, 50);	
 	      Camera.GetComponent<UnityEngine.Camera>().fieldOfView -= delta * 0.05f;
	}



    void TwoFingerSwip(SwipeGesture gesture)
    {

        // Only these four directions are keys in MovingActions; the check keeps others out because
        // the indexer throws KeyNotFoundException for a missing key.
        if (gesture.Direction == FingerGestures.SwipeDirection.Right || gesture.Direction == FingerGestures.SwipeDirection.Left ||
            gesture.Direction == FingerGestures.SwipeDirection.Up || gesture.Direction == FingerGestures.SwipeDirection.Down)
        {
            MovingActions[gesture.Direction]();
        }
    }

	 Dictionary<FingerGestures.SwipeDirection ,  System.Action > MovingActions  = new  Dictionary<FingerGestures.SwipeDirection, System.Action>() ;
	 /// <summary>
	 /// CameraSwitcher.Instance must exist when Start runs. A left swipe calls SwitchNext and a
	 /// right swipe calls SwitchPreview.
	 /// </summary>
	 void InitMovingAction()
    { 
		MovingActions.Add(FingerGestures.SwipeDirection.Up, CameraSwitcher.Instance.SwitchUp);
        MovingActions.Add(FingerGestures.SwipeDirection.Down, CameraSwitcher.Instance.SwitchDown);
        MovingActions.Add(FingerGestures.SwipeDirection.Left, CameraSwitcher.Instance.SwitchNext);
        MovingActions.Add(FingerGestures.SwipeDirection.Right, CameraSwitcher.Instance.SwitchPreview); 
        
    }

    void TwoFingerPinch(PinchGesture gesture)
    { 
        Debug.Log("pingch!!!");
    }

    /// <summary>
    /// The GameObject whose Camera component CameraPinch changes.
    /// </summary>
    public GameObject Camera;
    public List<Vector3> CameraPoses;
    public List<Vector3> CameraRats; 
    public int CameraIndex;
	 
}
