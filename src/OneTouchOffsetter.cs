/*
 * Turns the camera with one-finger drags and, when EnableG is set, with device tilt. Mouse axis
 * deltas feed the negated pitch x and yaw y, which are clamped and eased toward with a 0.1 lerp
 * each frame. If the current CameraSwitcher point has a view region, rotation is clamped to it;
 * otherwise yaw stays within YMinLimit..YMaxLimit around lry and pitch within
 * XMinLimit..XMaxLimit. GenCurrentXY re-reads the angles at each touch start, so camera tweens
 * made elsewhere are picked up.
 */
using UnityEngine;

public class OneTouchOffsetter : Singleton<OneTouchOffsetter>
{
    public static new OneTouchOffsetter Instance
    {
        get { return MInstance; }
        set { MInstance = value; }
    }
    public float YSpeed = 250.0f;
    public float XSpeed = 120.0f;
    /// <summary>
    /// Holds the negated yaw; Quaternion.Euler(-x, -y, z) turns these values back into a rotation.
    /// </summary>
    private float y;
    public float YMinLimit = -10f;
    public float YMaxLimit = 10f;
    private float x;
    public float XMinLimit = -10f;
    public float XMaxLimit = 10f;
    private float z = 0.0f;

    private Vector3 tmp;

    private Vector2 oldPosition1;
    private Vector2 oldPosition2;

    // The rotation this component last gave the camera.
    private Quaternion turned;

    public bool EnableG = false;
    /// <summary>
    /// Re-reading the angles here stops the first tilt frame from jumping.
    /// </summary>
    public void MakeGEnabled()
    {
        EnableG = true;
        GenCurrentXY();
    }
    public void GenCurrentXY()
    {
        var angle = transform.eulerAngles;
        y = -angle.y; //左右  each one is 360
        // Euler pitch above 180 means a negative angle: 350 gives x = 10 and 30 gives x = -30.
        if (angle.x > 180)
        {
            x = -angle.x + 360; //上下界限   0~179 180 181~360
        }
        else
        {
            x = -angle.x;
        }
        z = -angle.z;
        // Yaw limits in the free mode are relative to the yaw the camera was brought to; it stays
        // while only this component turns the camera, and y is kept within half a turn of it.
        if (transform.rotation != turned)
        {
            lry = -transform.localEulerAngles.y;
        }
        // Wraps y to within 180 of lry. With lry -90 and y -350, Repeat(-80, 360) is 280, so y
        // becomes 10, the same heading.
        y = lry + Mathf.Repeat(y - lry + 180, 360) - 180;
    }
    // Use this for initialization
    void Start()
    {

        Debug.Log(Mathf.Clamp(-10, -5, 10));
        GenCurrentXY();
    }
    /// <summary>
    /// Reference yaw that the free-mode yaw limits are measured from.
    /// </summary>
    private float lry;
    // Update is called once per frame
    void Update()
    {
		if (dialogmanager.Instance.QueueCount() > 0)
		{
			return;
		}
        if (GlobalConst.UIIsShow)
        {
            return;
        }
        InputTouch();
    }
    void UpdateAngular()
    {
        // A view region of all zeros means the current point has no limits.
        bool isless = false;
        if (null != CameraSwitcher.Instance)
        {
            Vector4 view = CameraSwitcher.Instance.GetCurView();
            if (view.x != 0
                || view.y != 0
                || view.z != 0
                || view.w != 0)
            {
                isless = true;
            }
        }
        if (isless)
        {
            Vector4 fan = CameraSwitcher.Instance.GetCurView();
            // A yaw bound of 360 is rewritten so the range spans zero, so (300, 360) becomes (-60,
            // 0).
            if (fan.z == 360)
            {
                fan.z = 0;
                fan.w -= 360;
            }
            if (fan.w == 360)
            {
                fan.w = 0;
                fan.z -= 360;
            }
            Debug.Log("当前点的旋转角度：" + fan);
            // With YSpeed 250, a Mouse X delta of 1 adds 1.25 degrees.
            y += Input.GetAxis("Mouse X") * YSpeed * 0.005f;
            Debug.Log(y);

            x -= Input.GetAxis("Mouse Y") * XSpeed * 0.005f;
            var newR = Quaternion.Euler(-x, -y, z);

            var retV3 = newR.eulerAngles;
            // Pitch above 180 is shifted negative so it compares correctly with bounds such as
            // -30..30.
            float clampedX = retV3.x > 180 ? retV3.x - 360 : retV3.x;
            float clampedY = retV3.y;

            Debug.Log(transform.localEulerAngles.ToString());
            float hanfan = HuanSuan(fan.z);
            float hanfan1 = HuanSuan(fan.w);
            clampedX = Mathf.Clamp(clampedX, fan.x, fan.y);
            // With a negative bound, yaw is clamped in -180..180 and shifted back into 0..360. For
            // example, bounds (-60, 0) keep a yaw of 350 as 350. Otherwise both bounds are mapped
            // into 0..360 and the yaw is clamped between the smaller and larger.
            if (fan.z < 0 || fan.w < 0)
            {
                clampedY = retV3.y > 180 ? retV3.y - 360 : retV3.y;


                clampedY = Mathf.Clamp(clampedY, fan.z, fan.w); ;
                if (clampedY < 0)
                {
                    clampedY += 360;
                }
            }
            else
            {
                clampedY = Mathf.Clamp(clampedY, hanfan < hanfan1 ? hanfan : hanfan1, hanfan < hanfan1 ? hanfan1 : hanfan);
            }

            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(clampedX, clampedY, 0)), 0.1f);
            // Records the rotation this component produced, so GenCurrentXY can tell when
            // something else has turned the camera.
            turned = transform.rotation;

        }
        else
        {
            y += Input.GetAxis("Mouse X") * YSpeed * 0.005f;
            // With lry 20 and limits of ±10, y stays within 10..30.
            y = Mathf.Clamp(y, lry + YMinLimit, lry + YMaxLimit);

            x -= Input.GetAxis("Mouse Y") * XSpeed * 0.005f;
            x = Mathf.Clamp(x, XMinLimit, XMaxLimit);
            var newR = Quaternion.Euler(-x, -y, z);
            transform.rotation = Quaternion.Lerp(transform.rotation, newR, 0.1f);
            turned = transform.rotation;
        }
    }
    /// <summary>
    /// Maps a negative angle into 0..360, so -30 becomes 330.
    /// </summary>
    float HuanSuan(float v)
    {
        if (v < 0)
        {
            return v + 360;
        }
        return v;
    }
    void Gravity()
    {
        // The tilt reading is added as degrees per frame and changes only yaw.
        y += Input.acceleration.x * 1f;
        y = Mathf.Clamp(y, lry + YMinLimit, lry + YMaxLimit);

        var newR = Quaternion.Euler(-x, -y, z);
        transform.rotation = Quaternion.Lerp(transform.rotation, newR, 0.1f);
        turned = transform.rotation;
    }
    void InputTouch()
    {
        // Tilt applies only with no touches and dragging only with exactly one touch, so two or
        // more touches do nothing.
        if (Input.touchCount == 0 && EnableG)
        {
            Gravity();
        }
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                GenCurrentXY();
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {

                UpdateAngular();
            }
        }
    }
}
