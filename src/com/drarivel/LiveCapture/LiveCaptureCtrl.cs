/*
 * Wraps an Android Java recorder object. The public methods track preview and recording in two
 * flags and forward to Call_ helpers, which invoke methods on one lazily created Java instance
 * built with the current activity. Update calls renderUpdate every frame. SetObjectName gives the
 * native side a GameObject name and the callback method name, and _liveCaptureCallback decodes
 * JSON event strings into what and ext for the registered handlers. Calls must go preview first,
 * then record: StartRecord returns -1 without a preview, and StopPreview stops any recording
 * first.
 */
using UnityEngine;
using System.Collections;

namespace com.drarivel.LiveCapture {
    public class LiveCaptureCtrl: MonoBehaviour {

        /// <summary>
        /// Multicast delegate. AddEventHandler combines handlers, and nothing here removes them.
        /// </summary>
        private OnEventHandler mOnEventHandler;

        /// <summary>
        /// Both flags change only after a native start returns 0 or a stop call is made.
        /// </summary>
        private bool mPreviewing = false;
        private bool mRecording = false;

        private AndroidJavaObject mJavaObj;

        private void _liveCaptureCallback(string data) {
            if (string.IsNullOrEmpty(data)) {
                return;
            }
            Debug.Log("Native Callback: " + data);
            // MiniJSON yields numbers as double, hence the double-then-int casts; a missing key
            // leaves that value at 0. Example: {"what":3,"ext":-1} reaches the handlers as
            // (EventCode)3 and -1.
            Hashtable dict = (Hashtable)MiniJSON.jsonDecode(data);
            if (MiniJSON.lastDecodeSuccessful() && dict != null) {
                int what = 0;
                int ext = 0;
                if (dict.ContainsKey("what")) {
                    what = (int)(double)dict["what"];
                }
                if (dict.ContainsKey("ext")) {
                    ext = (int)(double)dict["ext"];
                }
                if (mOnEventHandler != null) {
                    mOnEventHandler((EventCode)what, ext);
                }
            }
        }

        private void Start() {
        }

        private void Update() {
            // Runs every frame, even before any preview, so the Java object exists from the first
            // frame at the latest.
            Call_Update();
        }

        public void SetObjectName(string name) {
            // A null or empty name falls back to "Main Camera".
            if (string.IsNullOrEmpty(name)) {
                name = "Main Camera";
            }
            Call_SetObjectName(name, "_liveCaptureCallback");
        }

        public void AddEventHandler(OnEventHandler handler) {
            mOnEventHandler += handler;
        }

        public bool IsCameraSupported(int facing) {
            return Call_IsCameraSupported(facing);
        }

        public int StartPreview(Texture2D tex, int facing, int w, int h, float fps) {
            // A second start returns -1. A non-zero native result is returned as-is and leaves
            // mPreviewing false.
            if (mPreviewing) {
                Debug.LogError("Preview already started!");
                return -1;
            }
            // The texture is handed over by its native id, not as an object.
            int ret = Call_StartPreview(tex.GetNativeTextureID(), facing, w, h, fps);
            if (ret != 0) {
                Debug.LogError("StartPreview error!");
                return ret;
            }
            mPreviewing = true;
            return 0;
        }

        public void StopPreview() {
            // Stopping recording first means StopPreview leaves no recording running.
            if (mRecording) {
                StopRecord();
            }
            if (mPreviewing) {
                Call_StopPreview();
                mPreviewing = false;
            } else {
                Debug.LogError("Preview already stopped!");
            }
        }

        public void SetVideoRecordParams(int bitrate) {
            Call_SetVideoRecordParams(bitrate);
        }

        public void SetAudioRecordParams(int samplerate, int chnNum, int bitrate) {
            Call_SetAudioRecordParams(samplerate, chnNum, bitrate);
        }

        public int StartRecord(string uri) {
            // Both checks return -1 without calling native code. A native failure code is returned
            // unchanged and leaves mRecording false.
            if (!mPreviewing) {
                Debug.LogError("StartRecord before StartPreview");
                return -1;
            }
            if (mRecording) {
                Debug.LogError("Recording already started!");
                return -1;
            }
            int ret = Call_StartRecord(uri);
            if (ret != 0) {
                Debug.LogError("StartRecord failed!");
                return ret;
            }
            mRecording = true;
            return 0;
        }

        public void StopRecord() {
            if (mRecording) {
                Call_StopRecord();
                mRecording = false;
            } else {
                Debug.LogError("Recording already stopped!");
            }
        }

        /// <summary>
        /// Created on first use from UnityPlayer.currentActivity and cached. Every Call_ helper
        /// goes through here.
        /// </summary>
        private AndroidJavaObject GetJavaObject() {
            if (mJavaObj == null) {
                AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj_java = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                mJavaObj = new AndroidJavaObject("com.drarivel.liblivecapture.LiveRecorder", obj_java);
            }
            return mJavaObj;
        }

        /// <summary>
        /// Each helper maps to one Java method. Argument types must match the Java signature for
        /// AndroidJavaObject.Call to resolve it.
        /// </summary>
        private void Call_SetObjectName(string name, string method) {
            GetJavaObject().Call("setObjectName", name, method);
        }

        private void Call_Update() {
            GetJavaObject().Call("renderUpdate");
        }

        private bool Call_IsCameraSupported(int facing) {
            return GetJavaObject().Call<bool>("isCameraSupported", facing);
        }

        private int Call_StartPreview(int unityTexId, int facing, int w, int h, float fps) {
            return GetJavaObject().Call<int>("startPreview", unityTexId, facing, w, h, fps);
        }

        private void Call_StopPreview() {
            GetJavaObject().Call("stopPreview");
        }

        private void Call_SetVideoRecordParams(int bitrate) {
            GetJavaObject().Call("setVideoRecordParams", bitrate);
        }

        private void Call_SetAudioRecordParams(int samplerate, int chnNum, int bitrate) {
            GetJavaObject().Call("setAudioRecordParams", samplerate, chnNum, bitrate);
        }

        private int Call_StartRecord(string uri) {
            return GetJavaObject().Call<int>("startRecord", uri);
        }

        private void Call_StopRecord() {
            GetJavaObject().Call("stopRecord");
        }

    }
}
