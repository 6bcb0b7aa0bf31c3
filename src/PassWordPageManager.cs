/*
 * Each time the password page is enabled, configures it for the current flow: register shows
 * PromptAndDeal and sets the register label, reset hides it and sets the confirm label, and no
 * changes nothing.
 */
using UnityEngine;

public class PassWordPageManager : MonoBehaviour {
	public GameObject PromptAndDeal;
	public UILabel SubmitLabel;

	void OnEnable()
	{
						switch (GameObject.Find("ScriptsManager").GetComponent<LoginAniManager>().IntoPage) {
				case RegisterOrBackPw.Register:
						PromptAndDeal.SetActive (true);
						SubmitLabel.text = "注 册";
						break;
				case RegisterOrBackPw.BackPw:
						PromptAndDeal.SetActive (false);
						SubmitLabel.text = "确 认";
						break;
				case RegisterOrBackPw.no:
						break;

				}
	}
}
