// Stands in for Unity's platform services (UnityEngine): Application, Time, Input, Debug, Screen,
// RenderSettings, Camera, WWW and the enums the scripts name.
using System;
using System.IO;

namespace UnityEngine {
    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class Application {
        static string dataPath;
        // From GAME_DATA_PATH, else <current dir>/save; created if missing. Tests may set it.
        public static string persistentDataPath {
            get {
                dataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }
        /// <summary>
        /// Fixed at Android in this stub, while Unity's Application.platform reports the platform
        /// the game is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Only sets Engine.QuitRequested here; Unity's Quit closes the running application.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public struct Touch {
        public TouchPhase phase { get; internal set; }
    }

    public static class Input {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKey(string name) => Engine.held.Contains(name);
        public static int touchCount => Engine.touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch { phase = Engine.touch ?? TouchPhase.Began };
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen {
        /// <summary>
        /// Always 1080 in this stub; Unity gives the current screen width in pixels.
        /// </summary>
        public static int width => 1080;
    }

    public static class RenderSettings {
        public static Color fogColor { get; set; }
    }

    public class Camera : Behaviour { }

    public class WWW {
        // Form escaping: space as '+', everything but letters, digits and -_.~ as %XX.
        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }
}
