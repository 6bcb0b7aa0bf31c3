/*
 * Three seconds after start, asks HutHttpComp for the user's board result and, when it is above
 * zero, opens a confirm box whose confirm action calls IntoHut on the ScriptsManager object's
 * MainPageManager.
 */
using UnityEngine;
using System.Collections;

public class BoardChecker : MonoBehaviour {
    
    // Use this for initialization
    void Start () {
        StartCoroutine(Check());	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 检查是否要出新名牌的提示
    /// </summary>
    /// <returns></returns>
    IEnumerator Check()
    {
        yield return new WaitForSeconds(3);
        if (Manager<HutHttpComp>.Instance != null)
        {
            Manager<HutHttpComp>.Instance.GetUserBoard((int res) =>
                {
                    Debug.Log(res);
                    // A result of zero or less shows nothing, and the box is also skipped when no
                    // dialog manager exists yet.
                    if (res > 0 && dialogmanager.Instance != null)
                    {
                        dialogmanager.Instance.OpenCommonBox("获得新名牌啦！", null, () => 
                        { GameObject.Find("ScriptsManager").GetComponent<MainPageManager>().IntoHut(); }, null, "确定", true, true);
                    }
                }
                , null);
        }
    }
}
