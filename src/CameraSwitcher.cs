/*
 * Moves a camera object between preset viewpoints read from two JSON text assets, an automatic set
 * and a manual set. Each set is a list of groups of points carrying a position, a rotation and an
 * optional view region. Start parses both sets and selects the automatic one; SetManualOpr
 * switches to the manual set and resets both indices. The Switch methods step the group index or
 * the point index with wrap-around, then tween the camera with iTween. GetCurView gives
 * OneTouchOffsetter the current point's rotation limits.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = System.Object;

public class CamPosRat
{
    public Vector3 Pos;
    public Vector3 Rot;
    /// <summary>
    /// Stays all zeros when the point has no "view" entry, and OneTouchOffsetter reads that as
    /// unlimited.
    /// </summary>
    public Vector4 ViewRegion;

    public void DebugLog()
    {
        Debug.Log("Get Pos and Rat");
        Debug.Log(Pos);
        Debug.Log(Rot);
    }
}
public class CameraSwitcher : Singleton<CameraSwitcher>
{

    public GameObject Cam;
    public TextAsset Json;
    public static CameraSwitcher Instance
    {
        get { return MInstance; }
        set { MInstance = value; }
    }
    //List 1 obj points , 
    readonly List<List<CamPosRat>> CamPosRats = new List<List<CamPosRat>>();
    readonly List<List<CamPosRat>> CamPosRatsAutoPlay = new List<List<CamPosRat>>();
    private List<List<CamPosRat>> curCamPosRats = new List<List<CamPosRat>>();
    public int OutterIndex = 0;
    public int InnerIndex = 0;
    public float SwitchTime;
    public TextAsset JsonManual;
    private void DebugLog()
    {
        foreach (List<CamPosRat> camposRats in CamPosRats)
        {
            foreach (CamPosRat camposRat in camposRats)
            {
                camposRat.DebugLog();
            }
        }
    }
    /// <summary>
    /// Expects an array of arrays of objects with "pos", "rot" and an optional "view". The float
    /// casts require the decoder to box numbers as float. Groups are appended, so a second call on
    /// the same list adds them again.
    /// </summary>
    private void ParseJsonConfig(TextAsset JsonTxt, List<List<CamPosRat>> CamPosRatList)
    {
        var anyJson = JSON.JsonDecode(JsonTxt.text);
        var jsonList = anyJson as System.Collections.ArrayList;

        foreach (var obj in jsonList)
        {
            var group = obj as System.Collections.ArrayList;
            List<CamPosRat> campoints = new List<CamPosRat>();
            foreach (var item in group)
            {
                CamPosRat oneCampoint = new CamPosRat();
                var point = item as System.Collections.Hashtable;
                var t = point["pos"] as System.Collections.Hashtable;
                var r = point["rot"] as System.Collections.Hashtable;
                var v = point["view"] as System.Collections.Hashtable;

                oneCampoint.Pos = new Vector3((float)t["x"], (float)t["y"], (float)t["z"]);
                oneCampoint.Rot = new Vector3((float)r["x"], (float)r["y"], (float)r["z"]);
                if (v != null)
                {   //左右 上下 89， -89
                    oneCampoint.ViewRegion = new Vector4((float)v["x"], (float)v["y"], (float)v["z"], (float)v["w"]);
                }

                campoints.Add(oneCampoint);
            }
            CamPosRatList.Add(campoints);
        }
    }
    public void SetManualOpr()
    {
        curCamPosRats = CamPosRats;
        OutterIndex = 0;
        InnerIndex = 0;
    }
    // Use this for initialization
    void Start()
    {
        ParseJsonConfig(Json, CamPosRatsAutoPlay);
        ParseJsonConfig(JsonManual, CamPosRats);
        curCamPosRats = CamPosRatsAutoPlay;
    }
    /// <summary>
    /// Returns the travel time, distance divided by speed, which the rotation reuses so the turn
    /// ends with the move. For example, 10 units at speed 5 takes 2 seconds.
    /// </summary>
    public float MovingOfSpeedLinear( Vector3 pos, Vector3 rot,float s)
    {
        var t = Vector3.Distance(Cam.transform.position, pos) / s;
        iTween.MoveTo(Cam,
            iTween.Hash("position", pos, "speed", s, "easetype", iTween.EaseType.linear)
            );
        iTween.RotateTo(Cam,
           iTween.Hash("rotation", rot, "time", t, "easetype", iTween.EaseType.linear)
           );
        return t;
    }
    public void Moving(Vector3 pos, Vector3 rot, float t,iTween.EaseType ease)
    {	
		// Requests made while a dialog is queued or a UI panel is shown are dropped, and the
		// camera stays put.
		if (dialogmanager.Instance.QueueCount() > 0)
		{
			return;
		}
        if (GlobalConst.UIIsShow)
        {
            return;
        }
        iTween.MoveTo(Cam,
                     iTween.Hash("position", pos, "time", t, "easetype", ease)
                     );
        iTween.RotateTo(Cam,iTween.Hash("rotation", rot, "time", t, "easetype",ease));
    }
    public void Moving(Vector3 pos, Vector3 rot, float t)
    {
        Moving(pos, rot, t, iTween.EaseType.easeOutQuad);
    }
    public void Moving(Vector3 pos, Vector3 rot)
    {
        Moving(pos, rot, SwitchTime);
    }
    private void Moving()
    {
        Moving(curCamPosRats[OutterIndex][InnerIndex].Pos,
               curCamPosRats[OutterIndex][InnerIndex].Rot);
    }
    public void SwitchDown()
    {
        OutterIndex++;
        // Wraps forward: with 3 groups, index 2 goes to 0.
        OutterIndex %= curCamPosRats.Count;   //点的类型变换了。
        Moving();
    }

    public void SwitchUp()
    {
        OutterIndex--;
        // Wraps backward: with 3 groups, index 0 goes to 2.
        if (OutterIndex < 0) OutterIndex += curCamPosRats.Count;
        Moving();
    }

    public void SwitchNext()
    {
        InnerIndex++;
        // The wrap uses the first group's point count, so every group needs at least that many
        // points.
        InnerIndex %= curCamPosRats[0].Count; //points of inner points
        Moving();
    }

    public void SwitchPreview()
    {
        InnerIndex--;
        if (InnerIndex < 0) InnerIndex += curCamPosRats[0].Count;
        Moving();
    }
    public Vector4 GetCurView()
    {
        return curCamPosRats[OutterIndex][InnerIndex].ViewRegion;
    }
}
