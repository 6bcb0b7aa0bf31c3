/*
 * Builds a sample result list. It clones the template item eight times under the grid, shows the
 * background on every second row, destroys the template, and lays the grid out vertically in 500
 * by 80 cells, moved up by 80.
 */
using UnityEngine;

public class LotteryUIControllerTest : MonoBehaviour {
	public  LotteryResultItem ResultItem;
	public  UIGrid ResultRoot;
	public  UILabel ResultTitle;
	// Use this for initialization
	void Start () {
	   test();
	}

	public void test(){
		for(int i = 0;i < 8;i++){
			LotteryResultItem item = GameObject.Instantiate (ResultItem.gameObject).GetComponent<LotteryResultItem> ();
			item.gameObject.name = "ResultItem";
			item.transform.parent = ResultRoot.transform;
			// For i = 1, 3, 5 and 7, the second, fourth, sixth and eighth rows get a background.
			if ((i + 1)%2 == 0)
			{
				item.Bg.gameObject.SetActive(true);
			}else{
				item.Bg.gameObject.SetActive(false);
			}
			// The local transform is reset after reparenting, because setting parent keeps the
			// clone's world pose.
			item.gameObject.transform.localScale  =  Vector3.one;
			item.gameObject.transform.localRotation  = Quaternion.identity;
			item.gameObject.transform.localPosition =  Vector3.zero;
			item.gameObject.SetActive(true);
			
		}
		
		// The template is removed only after the loop, since every clone is made from it.
		GameObject.DestroyObject (ResultItem.gameObject);
		ResultRoot.transform.localPosition = new Vector3(ResultRoot.transform.localPosition.x, ResultRoot.transform.localPosition.y + 80, ResultRoot.transform.localPosition.z);
		ResultRoot.arrangement = UIGrid.Arrangement.Vertical;
		ResultRoot.cellWidth = 500;
		ResultRoot.cellHeight = 80;
		ResultRoot.Reposition ();
	}
}
