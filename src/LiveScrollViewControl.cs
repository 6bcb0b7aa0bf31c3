/*
 * Calls a refresh callback when the SpringPanel on this object starts springing back while the
 * object's local y position is below zero.
 */
using System;
using UnityEngine;


public class LiveScrollViewControl : MonoBehaviour {
    private SpringPanel spring;
    private bool IsRefresh = false;
    private Action OnRefresh;
	// Use this for initialization
	void Start () {
        spring = transform.GetComponent<SpringPanel>();
	}
	
	// Update is called once per frame
	void Update () {
        if (spring == null)
        {
            return;
        }
        // Acts only when the spring's enabled state changes, so the callback fires once per switch
        // to enabled rather than every frame.
        if (IsRefresh!= spring.enabled)
        {
            IsRefresh = spring.enabled;
            if (IsRefresh)
            {
                if (OnRefresh != null && transform.localPosition.y < 0)
                {
                    OnRefresh();
                }
            }
        }
	}

    public void SetRefresh(Action onRefresh)
    {
        OnRefresh = onRefresh;
    }
}
