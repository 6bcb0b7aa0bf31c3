/*
 * Steps through a sequence of pages held in the first three children. Each click hides the current
 * page with LoginHide and shows the next with Login; the last step opens the scene object named
 * LoginPage. Children 0 to 2 must each carry a PageAnimation.
 */
using UnityEngine;

public class FontAni : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	public void ClickFir()
	{
		transform.GetChild (0).GetComponent<PageAnimation> ().Login ();
	}

	public void FirstClick()
	{
		transform.GetChild (0).GetComponent<PageAnimation> ().LoginHide ();

		transform.GetChild (1).GetComponent<PageAnimation> ().Login ();
	}
	public void SecondClick()
	{
		transform.GetChild (1).GetComponent<PageAnimation> ().LoginHide ();
		
		transform.GetChild (2).GetComponent<PageAnimation> ().Login ();
	}
	public void ThirdClick()
	{
		transform.GetChild (2).GetComponent<PageAnimation> ().LoginHide ();

		// Find returns null if no active object is named LoginPage, and the call then throws.
		GameObject.Find("LoginPage").GetComponent<PageAnimation>().Login();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
