// Stand-in for the Unity engine: Screen and Cursor (a fixed 1920x1080 window; nothing is shown) (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }

        public override string ToString() => $"{width} x {height}";
    }

    public partial struct DisplayInfo : IEquatable<DisplayInfo>
    {
        public int width;
        public int height;
        public string name;

        public bool Equals(DisplayInfo other) => width == other.width && height == other.height && name == other.name;
        public override bool Equals(object obj) => obj is DisplayInfo d && Equals(d);
        public override int GetHashCode() => width ^ (height << 8);
    }

    public static partial class Screen
    {
        static readonly DisplayInfo s_Display = new DisplayInfo { width = 1920, height = 1080, name = "Display" };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static Rect safeArea => new Rect(0f, 0f, width, height);
        /// <summary>
        /// Always a single fixed 1920x1080 entry, whereas Unity lists the modes the display
        /// supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { new Resolution { width = 1920, height = 1080 } };
        public static DisplayInfo mainWindowDisplayInfo => s_Display;

        public static void GetDisplayLayout(List<DisplayInfo> displayLayout)
        {
            displayLayout.Clear();
            displayLayout.Add(s_Display);
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Width and height change at once here, whereas Unity applies a new resolution at the
            // end of the frame.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static partial class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
