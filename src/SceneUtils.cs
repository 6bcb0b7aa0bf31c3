/*
 * Collects every loaded GameObject, active or not, through Resources.FindObjectsOfTypeAll. It
 * skips only objects whose hideFlags equal exactly NotEditable or HideAndDontSave, so other flag
 * combinations are kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneUtils
{
    //Find all game objects, active or not active  
    public static List<GameObject> FindAll()
    {
        GameObject[] gos = (GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject));
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < gos.Length; i++)
        {
            GameObject go = gos[i];
            if (go.hideFlags == HideFlags.NotEditable || go.hideFlags == HideFlags.HideAndDontSave)
                continue;
            list.Add(go);
        }
        return list;
    }
}
