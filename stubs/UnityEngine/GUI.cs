// Stand-in for Unity's immediate-mode GUI: nothing is drawn; a test presses a button or types into a field by its text.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { ScaleToFit }

    public static class GUI
    {
        internal static readonly List<string> pressed = new List<string>();
        internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
        static readonly List<string> labels = new List<string>();
        static int labelFrame;

        /// <summary>The texts of the labels drawn in the last frame that drew any.</summary>
        public static string[] Labels { get { return labels.ToArray(); } }

        /// <summary>The next GUI.Button showing this text returns true (OnGUI runs every frame).</summary>
        public static void Press(string text) { pressed.Add(text); }

        /// <summary>The next GUI.TextField showing shown returns text instead, as if the user edited it.</summary>
        public static void Type(string shown, string text) { typed[shown] = text; }

        public static bool Button(Rect position, string text) { return pressed.Remove(text); }

        public static void Label(Rect position, string text)
        {
            if (labelFrame != Time.frameCount) { labelFrame = Time.frameCount; labels.Clear(); }
            labels.Add(text);
        }

        public static string TextField(Rect position, string text)
        {
            string t;
            return typed.TryGetValue(text, out t) && typed.Remove(text) ? t : text;
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
    }
}
