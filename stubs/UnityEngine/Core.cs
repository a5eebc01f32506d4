// Stand-in for Unity's engine: Time, Input, KeyCode, PlayerPrefs, Application and WaitForSeconds.
// The host side (Host.cs) moves the clock and hands in the keys held each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;

        public static float time { get; internal set; }

        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public enum KeyCode
    {
        A,
        C,
        S,
        W,
        X,
        Z,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
    }

    public static class Input
    {
        private static HashSet<KeyCode> now = new();
        private static HashSet<KeyCode> last = new();

        public static Vector3 mousePosition { get; internal set; }

        internal static void Next(IEnumerable<KeyCode> held)
        {
            last = now;
            now = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);

        /// <summary>
        /// Held this frame and not the last.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !last.Contains(key);

        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0) : 0;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// Every object in the scene is destroyed (OnDestroy called); no scene asset is loaded here.
        /// </summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in Host.objects.ToArray()) Object.DestroyNow(go);
            loadedLevelName = name;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
