// Stand-in for Unity's Input: mouse, touches, keys and axes that a test sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Tab = 9, Escape = 27, A = 97, D = 100, Q = 113, S = 115, Z = 122, Home = 278 }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// A "down" or "up" set between frames is seen during the next frame only. Pressing mouse button 0
    /// also sends OnMouseDown to the object whose collider is under the mouse (Camera.main), and
    /// releasing it sends OnMouseUp there, as Unity does.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        static readonly Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly bool[] buttons = new bool[3];
        static readonly int[] buttonDown = new int[3], buttonUp = new int[3];
        static GameObject mouseTarget;

        static int Next { get { return Time.frameCount + 1; } }

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>The key is down (and held) during the next frame only.</summary>
        public static void SetKeyDown(KeyCode key) { keysDown[key] = Next; }

        /// <summary>The key stays held until set back.</summary>
        public static void SetKey(KeyCode key, bool held) { if (held) keysHeld.Add(key); else keysHeld.Remove(key); }

        public static bool GetKeyDown(KeyCode key) { int f; return keysDown.TryGetValue(key, out f) && f == Time.frameCount; }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key) || GetKeyDown(key); }

        /// <summary>"Mouse X", "Mouse Y", ...: keeps the value until set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static float GetAxis(string axisName) { float v; axes.TryGetValue(axisName, out v); return v; }

        public static void SetMouseButton(int button, bool held)
        {
            if (buttons[button] == held) return;
            buttons[button] = held;
            (held ? buttonDown : buttonUp)[button] = Next;
            if (button == 0) PlayerLoop.Post(held ? (System.Action)MouseDown : MouseUp);
        }

        public static bool GetMouseButton(int button) { return buttons[button]; }

        public static bool GetMouseButtonDown(int button) { return buttonDown[button] == Time.frameCount; }

        public static bool GetMouseButtonUp(int button) { return buttonUp[button] == Time.frameCount; }

        static void MouseDown()
        {
            RaycastHit hit;
            var cam = Camera.main;
            mouseTarget = cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out hit) ? hit.collider.gameObject : null;
            if (mouseTarget) mouseTarget.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }

        static void MouseUp()
        {
            if (mouseTarget) mouseTarget.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            mouseTarget = null;
        }

        /// <summary>Clears every key, button, touch and axis.</summary>
        public static void ResetInputAxes()
        {
            keysDown.Clear();
            keysHeld.Clear();
            axes.Clear();
            for (int i = 0; i < 3; i++) { buttons[i] = false; buttonDown[i] = buttonUp[i] = 0; }
            touches = new Touch[0];
            mouseTarget = null;
        }
    }
}
