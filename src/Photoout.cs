using UnityEngine;

public class Photoout : MonoBehaviour {
    public TweenPosition photo;

    Ray ray;//从相机发出的经过屏幕某一点的射线  
    RaycastHit hit;//使用上面的射线进行碰撞检测时的与之相碰撞物体的相关信息    
    Vector2 ps1, ps2;
    float distance;
    ReplacementOfFurniture ReplacementOfFurniture;
    // Use this for initialization
    void Start () {
        ReplacementOfFurniture = Camera.main.GetComponent<ReplacementOfFurniture>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnClick()
    {
        photo.PlayReverse();
        // Lets scene taps through again now that the photo panel is closing.
        ReplacementOfFurniture.isclick = true;
    }
}
