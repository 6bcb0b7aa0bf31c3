/*
 * Capture controller contract: SetInfo takes a texture, two strings and a bool callback; the other
 * members play, stop, switch camera and report status.
 */
using System;
using UnityEngine;

public interface ICaptureCtrl
{
    void SetInfo(object ctrl, UITexture tex, string vid, string url, Action<bool> onBack);

    void Play();

    void Stop();

    void ChangeCamera();

    void Cloce();

    void ErrorHandle();

    LivePlayerStast GetLivePlayerStast();

    string GetMyType();
}
