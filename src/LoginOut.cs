/*
 * On click, cancels third-party login, clears stored user data and loads the Login scene.
 */
using UnityEngine;

public class LoginOut : MonoBehaviour {

	void OnClick()
	{

        Manager<UserDao>.Instance.CancelLoginByThird();
        Manager<UserDao>.Instance.CleanUserMeta();
          Application.LoadLevel("Login");
	}
}
