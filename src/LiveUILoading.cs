using UnityEngine;

public class LiveUILoading : UILoading
{


	// Use this for initialization
	void Start () 
    {
        transform.position = new Vector3(-500, 0, 0);
	}
	
	// Update is called once per frame
	void Update () 
    {
        // No guard clears the callback, so once set it runs every frame.
        if (loadOver && loadSceneOver != null)
        {
            loadSceneOver();
        }

        if (time < 0.3)
        {
            // Slides right only during the first 0.3 seconds.
            transform.Translate(Vector3.right * (Time.deltaTime * 0.15f));
        }
        base.Update();
	}
}
