// Stand-in for the Java class com.drarivel.liblivecapture.LiveRecorder: the camera and stream encoder of
// the phone. It opens no connection; it answers through UnitySendMessage as the device does.
using com.unity3d.player;

namespace com.drarivel.liblivecapture
{
    public class LiveRecorder
    {
        /// <summary>Device state a test reads or sets.</summary>
        public static bool CameraSupported = true, Previewing, Recording;
        public static string Url;
        public static int Facing, Height;
        /// <summary>When not 0, the next startPreview or startRecord fails with this code.</summary>
        public static int FailNext;
        /// <summary>The event code startRecord answers with (1 = SenderConnectSuccess).</summary>
        public static int ConnectAnswer = 1;
        static string objectName, callback;

        public LiveRecorder(object activity) { }

        /// <summary>Sends {"what":what,"ext":ext} to the callback set by setObjectName.</summary>
        public static void Send(int what, int ext)
        {
            UnityPlayer.UnitySendMessage(objectName, callback, "{\"what\":" + what + ",\"ext\":" + ext + "}");
        }

        static int Fail()
        {
            int code = FailNext;
            FailNext = 0;
            return code;
        }

        public void setObjectName(string name, string method) { objectName = name; callback = method; }

        public void renderUpdate() { }

        public bool isCameraSupported(int facing) { return CameraSupported; }

        public int startPreview(int unityTexId, int facing, int w, int h, float fps)
        {
            int code = Fail();
            if (code != 0 || !CameraSupported) return code != 0 ? code : -1;
            Previewing = true;
            Facing = facing;
            Height = h;
            return 0;
        }

        public void stopPreview() { Previewing = false; }

        public void setVideoRecordParams(int bitrate) { }

        public void setAudioRecordParams(int samplerate, int chnNum, int bitrate) { }

        public int startRecord(string uri)
        {
            int code = Fail();
            if (code != 0) return code;
            Url = uri;
            Recording = true;
            Send(ConnectAnswer, 0);
            return 0;
        }

        public void stopRecord() { Recording = false; }
    }
}
