/*
 * Buttons open one of three dialogs through dialogmanager; OpenDialog also slides this page left
 * through its own PageAnimation, which must be attached.
 */
using UnityEngine;

public class PageChange : MonoBehaviour 
{
    public GameObject nextpage;
    public GameObject flyobj;
    public GameObject fadeobj;
    public void OpenDialog()
    {
        dialogmanager.Instance.OpenDialog(nextpage, true, 8, null, null);
        transform.GetComponent<PageAnimation>().OpenDialogMoveLeft(gameObject);
    }

    public void OpenFly()
    {
        dialogmanager.Instance.OpenDialog(flyobj, true, 8, null, null);
    }

    public void OpenFade()
    {
        dialogmanager.Instance.OpenDialog(fadeobj, true, 8, null, null);
    }

    public void CloaseDialog()
    {
        dialogmanager.Instance.CloseDialog(true);
    }
    
}
