/*
 * Pinch-zooms this object's local scale with two touches and eases it back after release. With two
 * fingers, the collider and the parent scroll view are off, and each moving frame changes the
 * scale by 0.03 between the limits 0.5 and 2. With one finger, scrolling stays off while the scale
 * is below 1. With no touches, a scale below 1 lerps back to 1 and sets posn, so the parent's
 * local position also lerps back to zero.
 */
using UnityEngine;

public class ImageScale : MonoBehaviour 
{
  private  Camera mCamera;
  
  private Vector2 oldpos1;
  private Vector2 oldpos2;
  private bool multiptouch;
  
  private int Index;
  private bool change;
  private bool IsDoubuleClick;
   
   
   public UIPanel uipanel;
   
	// Use this for initialization
	void Start () 
	{
	 // Lets the parent NGUI camera handle more than one touch at a time.
	 GetComponentInParent<UICamera>().allowMultiTouch=true;
	}
	
   bool clickgift=true;
   float scare=0.1f;
   Vector3 pos=Vector3.one;

    private void ChangeGiftCount()
    {
        
    }
	// Update is called once per frame
	void Update () 
	{
      if(Input.touchCount==0)
      {
          if (transform.localScale.x < 1)
          {
              // Time.deltaTime * 10 moves about one sixth of the remaining gap per frame at 60
              // fps, so the return slows as it nears 1.
              transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime*10);
              posn = true;
          }
      }

      if(posn&&transform.parent.transform.localPosition!=Vector3.zero) 
      {
          transform.parent.transform.localPosition = Vector3.Lerp(transform.parent.transform.localPosition, Vector3.zero, Time.deltaTime * 20);
      }


      // Vector3 equality allows a small tolerance, so the lerp does reach zero and clears posn.
      if (transform.parent.transform.localPosition == Vector3.zero)
      {
          posn = false;
      }

      if (Input.touchCount == 1)
      {
          GetComponent<BoxCollider>().enabled = true;
          GetComponentInParent<UIScrollView>().enabled = true;
          if (transform.localScale.x < 1)
          {
              GetComponentInParent<UIScrollView>().enabled = false;
          }
          else
          {
              GetComponentInParent<UIScrollView>().enabled = true;
          }
      }

       if(Input.touchCount==2)
       {
         GetComponent<BoxCollider>().enabled = false;
         GetComponentInParent<UIScrollView>().enabled = false;
        if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
          {
             Vector2 nowpos1=Input.GetTouch(0).position;
             Vector2 nowpos2 = Input.GetTouch(1).position;

             // Starting from scale 1.0, outward pinching stops at 1.99 after 33 steps, because one
             // more step would give 2.02.
             if (isEnlarge(oldpos1, oldpos2, nowpos1, nowpos2))
             {
                 if(transform.localScale.x + 0.03f < 2)
                 transform.localScale = new Vector3(transform.localScale.x + 0.03f, transform.localScale.y + 0.03f, transform.localScale.z + 0.03f);
                 else
                 {
                     return;
                 }
             }
             else if(transform.localScale.x>0.5)
             {
                 transform.localScale = new Vector3(transform.localScale.x - 0.03f, transform.localScale.y - 0.03f, transform.localScale.z - 0.03f);
             }
             else
             {
                 return;
             }
             
             // Before the first pinch both stored points are zero, so leng1 is 0 and the first
             // move counts as enlarging. At a limit, the early return keeps the old pair.
             oldpos1 = nowpos1;
             oldpos2 = nowpos2;
          }

       }
	}
    private bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势  
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        // Equal distances count as enlarging.
        if (leng1 <= leng2)
        {
            //放大手势  
            return true;
        }
        return false;
    }
    private bool posn = false;//缩放改变位置
}
