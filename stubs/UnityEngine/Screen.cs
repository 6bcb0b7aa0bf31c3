// Stand-in for Unity's Screen: a portrait phone screen whose size and orientation a test may set.
namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        public static int sleepTimeout;
        static ScreenOrientation current = ScreenOrientation.Portrait;

        /// <summary>Sticks as set; turning between portrait and landscape swaps width and height.</summary>
        public static ScreenOrientation orientation
        {
            get { return current; }
            set
            {
                current = value;
                if ((value == ScreenOrientation.LandscapeLeft) != (width > height)) { int w = width; width = height; height = w; }
            }
        }
    }
}
