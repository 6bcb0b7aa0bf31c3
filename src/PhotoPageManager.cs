/*
 * Builds a photo grid from the keys of the shared image dictionary and adds items in batches. Init
 * adds up to 28 items after a one-second delay, one every 0.2 seconds, each through CreateImage.
 * Update adds more whenever the watched child becomes visible, and enables only the children the
 * panel can see.
 */
using System.Collections;
using System.Collections.Generic;
using com.drarivel.medialist;
using UnityEngine;
public class PhotoPageManager : MonoBehaviour
{
    public GameObject ImageObj;
    public UIGrid ImageGrid;
    public UIPanel ImageListPanel;
    private List<ImageItem> imagelist;
    public static PhotoPageManager instance;
    /// <summary>
    /// Index of the grid child whose visibility triggers the next batch. It starts at the 28th
    /// child and then follows the last item created.
    /// </summary>
    private int con = 27;
    private int count = 0;
    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    private void Start()
    {
            StartCoroutine(Init());
    }
    IEnumerator Init()
    {
        yield return new WaitForSeconds(1f);
        Debug.LogError("photo texture list" + Manager<GameData>.Instance.ImageDictionary.Count);
        // The order of this key snapshot fixes the order in which items are added and the indexes
        // Update uses.
        imagelist = new List<ImageItem>(Manager<GameData>.Instance.ImageDictionary.Keys);
        if (Manager<GameData>.Instance.ImageDictionary.Keys.Count > 28)
        {
            for (int i = 0; i < 28; i++)
            {
                StartCoroutine(CreateImage(imagelist[i]));
                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            for (int i = 0; i < Manager<GameData>.Instance.ImageDictionary.Keys.Count; i++)
            {
                StartCoroutine(CreateImage(imagelist[i]));
                yield return new WaitForSeconds(0.2f);
            }
        }
        
    }

    IEnumerator CreateImage(ImageItem item)
    {
            GameObject go = NGUITools.AddChild(ImageGrid.gameObject, ImageObj);
            ImageGrid.repositionNow = true;
            yield return new WaitForEndOfFrame();
            // Runs at the end of the frame in which the child was added, after the grid reposition
            // was requested.
            go.GetComponent<SelectedHead>().InitInfo(Manager<GameData>.Instance.ImageDictionary[item], item.width, item.height);
    }

    // Update is called once per frame
    void Update()
    {
        // With fewer than 28 images the grid never reaches 28 children, so Update does nothing.
        if (ImageGrid.transform.childCount < 28)
        {
            return;
        }
        if (ImageGrid.GetChild(con).GetComponent<UIWidget>().isVisible )
        {
            // Creates at most four items per trigger and stops at the end of the list. For
            // example, con 27 creates indexes 28 to 31 and leaves con at 31.
            for (int i=con+1,j=con+5;i < imagelist.Count && i <j;i++)
            {
                StartCoroutine(CreateImage(imagelist[i]));
                con = i;
            }
        }
        // Deactivates children outside the panel's view and reactivates those inside it.
        for(int i = 0; i < ImageGrid.transform.childCount; i ++)
        {
            if (ImageListPanel.IsVisible(ImageGrid.GetChild(i).GetComponent<UIWidget>()))
            {
                ImageGrid.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                ImageGrid.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void Back()
    {
        dialogmanager.Instance.CloseDialog(true);
    }
}
