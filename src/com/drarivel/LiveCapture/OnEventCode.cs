namespace com.drarivel.LiveCapture
{
    using UnityEngine;

    /// <summary>
    /// Back is 0 implicitly and is the default.
    /// </summary>
    public enum CameraFacing
    {
        Back,
        Front = 1
    }

    /// <summary>
    /// NoSpecial is 0; the rest use explicit codes from their hex notes, leaving gaps between 1 and
    /// 10.
    /// </summary>
    public enum EventCode
    {
        NoSpecial,
        /// <summary>
        /// 0x0001(1) 推流链路建立成功
        /// </summary>
        SenderConnectSuccess = 1,
        /// <summary>
        /// 0x000A(10) 推流链路建立被拒绝
        /// </summary>
        SenderConnectDenied = 10,
        /// <summary>
        /// 0x000B(11) 推流发生IO错误
        /// </summary>
        SenderIOError = 11,
        /// <summary>
        /// 0x000C(12) 推流速度太低
        /// </summary>
        SenderSendTooSlowError = 12,
    }

    /// <summary>
    /// ext carries an extra integer alongside the code.
    /// </summary>
    public delegate void OnEventHandler(EventCode what, int ext);
}
