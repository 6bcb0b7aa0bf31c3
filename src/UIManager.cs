/*
 * Gives access to the UI root object, which it finds lazily by the name "LoadPage" and keeps
 * across scene loads. It exposes the UIStartLoading screen and the NGUI UIRoot that other code
 * resizes.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public UIStartLoading uiStartLoading;
    private static UIManager uiManager;

    public KplayerCtrl MusicPlayerCtrl;

    public static UIManager Instance
    {
        get
        {
            if (uiManager == null)
            {
                // The result is cached after the first lookup, so an object named "LoadPage"
                // carrying this component must exist at that moment.
                uiManager = GameObject.Find("LoadPage").GetComponent<UIManager>();
            }
            return uiManager;
        }
    }

    private UIRoot uiRootMain;
    public UIRoot uiRoot
    {
        get
        {
            if (uiRootMain == null)
                uiRootMain = gameObject.GetComponent<UIRoot>();
            return uiRootMain;
        }
    }
	// Use this for initialization
	void Start () {
        
       // Kept across scene loads so the cached static instance still refers to a live object.
       DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
