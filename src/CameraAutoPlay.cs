/*
 * Drives a camera tour through the child transforms of CameraPath in order. For each child,
 * CameraSwitcher moves the camera linearly to that child's position and rotation, then the tour
 * waits the returned travel time plus StopOverTime. StopAutoPlay clears a flag that the running
 * coroutine checks after each wait, and the tour then jumps to the last child and stops. At the
 * end the camera is set to manual and highlighting and hotspots are turned on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraAutoPlay : MonoBehaviour 
{
    public GameObject CameraPath;
    public float Speed;
    public float StopOverTime;
    public float LastTime = 2.0F;
    public HighlightingEffect HighlightingE;
   

    //全局单例
    public static CameraAutoPlay Instance = null;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }

    //是否开始
    private bool AutoPlayFlag = true;
    public void StopAutoPlay()
    {
        UnityEngine.Debug.Log("停止自动播放!");
        AutoPlayFlag = false;
    }

    /// <summary>
    /// Run this through StartCoroutine; it resets the flag to true so a stop from an earlier run is
    /// ignored. Example: three children, each leg taking 1.5 s, and StopOverTime 0.5 give about 6 s
    /// before manual mode.
    /// </summary>
    public IEnumerator AutoPlay()
    {
        AutoPlayFlag = true;
        if (AutoPlayFlag)
        {
            for (int i = 0; i < CameraPath.transform.childCount; i++)
            {
                //移动到下一点时间
                float t = CameraSwitcher.Instance.MovingOfSpeedLinear(GetCamPos(i), GetCamRot(i), Speed);

                yield return new WaitForSeconds(t + StopOverTime);

                //中断自动漫游
                if (!AutoPlayFlag)
                {
                    UnityEngine.Debug.Log("停止自动播放!--跳转到最后一个点");
                    // The flag is read only after a wait, so a stop takes effect once the current
                    // leg and its pause have ended.
                    float tt = CameraSwitcher.Instance.MovingOfSpeedLinear(GetCamPos(CameraPath.transform.childCount - 1), GetCamRot(CameraPath.transform.childCount - 1), Speed);
                    yield return new WaitForSeconds(tt + StopOverTime);
                    break;
                }
            }
        }
        else
        {
            //移动到下一点时间
            float t = CameraSwitcher.Instance.MovingOfSpeedLinear(GetCamPos(CameraPath.transform.childCount - 1), GetCamRot(CameraPath.transform.childCount - 1), Speed);

            yield return new WaitForSeconds(t + StopOverTime);
        }

        //设置相机为手动模式
        CameraSwitcher.Instance.SetManualOpr();

        //打开热点
        AutoPlayAfter();
    }

    private void AutoPlayAfter()
    {
        //设置高亮显示      
        if (HighlightingE)
            HighlightingE.enabled = true;

        //打开热点
        HutManager.Instance.Hutdelegate();
    }

    private Vector3 GetCamPos(int i)
    {
        return CameraPath.transform.GetChild(i).transform.position;
    }

    private Vector3 GetCamRot(int i)
    {
        return CameraPath.transform.GetChild(i).transform.rotation.eulerAngles;
    }

}
