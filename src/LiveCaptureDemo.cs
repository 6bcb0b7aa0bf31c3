/*
 * Drives a live camera capture from an immediate-mode GUI. Text fields edit the stream URL, frame
 * size and video bitrate, and three buttons toggle preview, camera facing and recording on a
 * LiveCaptureCtrl. The preview renders into a Texture2D created at the current size and drawn full
 * screen, and recording can start only while a preview is running. OnEvent stores capture event
 * codes only while recording, and Update turns any stored code other than 0 or 1 into a stop of
 * recording plus an error title. Escape or Home quits the application.
 */
using UnityEngine;
using com.drarivel.LiveCapture;

public class LiveCaptureDemo: MonoBehaviour {

    public com.drarivel.LiveCapture.LiveCaptureCtrl mLiveCaptureCtrl;

    private string mTitle = "LiveCapture";
    private string mPreviewString = "StartPreview";
    private string mFacingString = "Front";
    private string mRecordString = "StartRecord";
    private string mUri = "rtmp://10.1.1.122/hls/stream";
    private int mWidth = 480;
    private int mHeight = 800;
    private float mFps = 20.0f;
    private int mVideoBitrate = 400000;
    private int mSampleRate = 44100;
    private int mChannelNum = 1;
    private int mAudioBitrate = 48000;
    private Texture2D mTex;
    private bool mPreviewStarted = false;
    private int mFacing = 0;
    private bool mRecordStarted = false;
    /// <summary>
    /// Last event code seen while recording. OnEvent writes it, and Update consumes it and resets
    /// it to 0.
    /// </summary>
    private int mInfoCode = 0;

    void Start() {
        mTex = null;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Both calls come before any preview starts, so events from the first preview already
        // reach OnEvent.
        mLiveCaptureCtrl.SetObjectName("Main Camera");
        mLiveCaptureCtrl.AddEventHandler(OnEvent);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) {
            Application.Quit();
        }
        // Example: a stored code of 3 stops recording, resets the record button and shows "Error:
        // 3". The reset to 0 makes sure each code is handled once.
        if (mInfoCode != 0 && mInfoCode != 1) {
            mLiveCaptureCtrl.StopRecord();
            mRecordStarted = false;
            mRecordString = "StartRecord";
            mTitle = "Error: " + mInfoCode;
            mInfoCode = 0;
        }
    }

    private void OnEvent(EventCode what, int ext) {
        Debug.Log("OnEvent: what=" + what + ", ext=" + ext);
        // Events outside recording are only logged, so they never reach the error path in Update.
        if (mRecordStarted) {
            mInfoCode = (int)what;
        }
    }

    void OnGUI() {
        GUI.Label(new Rect(10, 10, 300, 30), "Title: " + mTitle);

        GUI.Label(new Rect(10, 50, 50, 30), "URL:");
        mUri = GUI.TextField(new Rect(60, 50, Screen.width - 70, 30), mUri);

        GUI.Label(new Rect(10, 100, 50, 30), "Width:");
        // An empty or non-numeric field reads as 0, for example while the user is clearing it to
        // type a new value.
        int.TryParse(GUI.TextField(new Rect(60, 100, 100, 30), System.Convert.ToString(mWidth)), out mWidth);
        GUI.Label(new Rect(200, 100, 50, 30), "Height:");
        int.TryParse(GUI.TextField(new Rect(250, 100, 100, 30), System.Convert.ToString(mHeight)), out mHeight);

        GUI.Label(new Rect(10, 150, 50, 30), "Bitrate:");
        int.TryParse(GUI.TextField(new Rect(60, 150, 100, 30), System.Convert.ToString(mVideoBitrate)), out mVideoBitrate);


        if (mTex != null) {
            // ScaleToFit keeps the frame's aspect ratio inside the full-screen rectangle.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), mTex, ScaleMode.ScaleToFit);
        }

        if (GUI.Button(new Rect(50, 200, 100, 100), mPreviewString)) {
            if (!mPreviewStarted) {
                // The texture takes the current field values, for example 480 by 800, and
                // StartPreview gets the same size.
                int w = mWidth;
                int h = mHeight;
                mTex = new Texture2D(w, h, TextureFormat.RGBA32, false);
                mTex.filterMode = FilterMode.Bilinear;
                mTex.wrapMode = TextureWrapMode.Clamp;
                // State and labels change only when StartPreview returns 0. Otherwise the button
                // still reads StartPreview, and the texture stays assigned and keeps being drawn.
                if (mLiveCaptureCtrl.StartPreview(mTex, mFacing, mWidth, mHeight, mFps) == 0) {
                    mPreviewStarted = true;
                    mTitle = "Previewing...";
                    mPreviewString = "StopPreview";
                }
            } else {
                // Recording is stopped before the preview. The texture is destroyed only after
                // StopPreview and is then nulled, so OnGUI stops drawing it.
                if (mRecordStarted) {
                    mLiveCaptureCtrl.StopRecord();
                    mRecordStarted = false;
                    mRecordString = "StartRecord";
                }
                mLiveCaptureCtrl.StopPreview();
                Destroy(mTex);
                mTex = null;
                mPreviewStarted = false;
                mTitle = "LiveCapture";
                mPreviewString = "StartPreview";
            }
        }

        if (GUI.Button(new Rect(50, 350, 100, 100), mFacingString)) {
            // Facing is locked while recording. It toggles between 0 (Front) and 1 (Back). With a
            // preview running, the preview is stopped and then restarted on the new camera only if
            // IsCameraSupported accepts it.
            if (!mRecordStarted) {
                if (mFacing == 0) {
                    mFacing = 1;
                    mFacingString = "Back";
                } else {
                    mFacing = 0;
                    mFacingString = "Front";
                }
                if (mPreviewStarted) {
                    mLiveCaptureCtrl.StopPreview();
                    if (mLiveCaptureCtrl.IsCameraSupported(mFacing)) {
                        mLiveCaptureCtrl.StartPreview(mTex, mFacing, mWidth, mHeight, mFps);
                    }
                }
            }
        }

        if (GUI.Button(new Rect(50, 500, 100, 100), mRecordString)) {
            // The video bitrate comes from the field, while the sample rate, channel count and
            // audio bitrate are fixed fields. Parameters are set before StartRecord.
            if (!mRecordStarted && mPreviewStarted) {
                mLiveCaptureCtrl.SetVideoRecordParams(mVideoBitrate);
                mLiveCaptureCtrl.SetAudioRecordParams(mSampleRate, mChannelNum, mAudioBitrate);
                mLiveCaptureCtrl.StartRecord(mUri);
                mRecordStarted = true;
                mRecordString = "StopRecord";
                mTitle = "Recording...";
            } else if (mPreviewStarted) {
                mLiveCaptureCtrl.StopRecord();
                mRecordStarted = false;
                mRecordString = "StartRecord";
                mTitle = "Previewing...";
            }
        }
    }


}
