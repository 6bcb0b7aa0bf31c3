/*
 * On start, registers a back handler that closes the dialog and requests a mood text. On success,
 * the text is set and its container shown, and the label appears one second later. On failure, the
 * dialog closes and the error shows for two seconds.
 */
using UnityEngine;
using System.Collections;

public class RoomSayHello : MonoBehaviour {
    public UILabel sayhelloword;
    public GameObject exo;
	// Use this for initialization
	void Start () {
        AndroidBack.Instance.AddBackEvt("RoomSayHello", OnSayClose);
        StartCoroutine(LoadSayHelloWorld());
	}

    IEnumerator LoadSayHelloWorld()
    { 
        ArtistHttpComp.Instance.FetchArtistMood(sa=>{
		    exo.SetActive(true);
		    sayhelloword.text = sa.Artistmood;
            StartCoroutine(showword());
		},fa=>{
			dialogmanager.Instance.CloseDialog (true);
			dialogmanager.Instance.PopupFadeOutMessage(fa,0,2f);
		});
        // The request is only started here, and its results come later through the two callbacks.
        yield return new WaitForEndOfFrame();
    }

    IEnumerator showword()
    {
        yield return new WaitForSeconds(1);
        sayhelloword.gameObject.SetActive(true);
    }
    public void CloseDialog()
    {
        AndroidBack.Instance.OnBackEvt();
    }

    void OnSayClose(object[] obj)
    {
        dialogmanager.Instance.CloseDialog(true);
    }
}
