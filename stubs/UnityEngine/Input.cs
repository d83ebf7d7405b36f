// Stand-in for the engine's UnityEngine.Input: keys and mouse as the host sets them (Host.Key, PressKey, SetMouse, Click); no touch screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly List<KeyCode> release = new List<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static bool touchSupported => false;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        // The engine's key names: "a", "1", "space", "left shift"...
        public static bool GetKeyDown(string name) => GetKeyDown(name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0')
            : (KeyCode)Enum.Parse(typeof(KeyCode), name.Replace(" ", ""), true));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

        internal static void Set(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) down.Add(key);
            if (!isDown && held.Remove(key)) up.Add(key);
        }
        // After a frame: "down" and "up" last one frame; pressed keys come up.
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (KeyCode k in release) Set(k, false);
            release.Clear();
        }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); release.Clear(); mousePosition = default; }
    }

    public struct Touch
    {
        public int fingerId;
    }
}
