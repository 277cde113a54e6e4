// A plain stand-in for the Unity engine: time, touches, the on-screen keyboard and the log, and
// Host, the host's side that Unity plays (stepping frames, emptying the scene), which is not Unity's API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime{ get; internal set; }
        public static int frameCount{ get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// This is a player, never the editor.
        /// </summary>
        public static bool isEditor{ get{ return false; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch[] _touches = new Touch[0];

        public static Touch[] touches{ get{ return _touches; } internal set{ _touches = value; } }
    }

    public enum TouchScreenKeyboardType
    {
        Default
    }

    public class TouchScreenKeyboard
    {
        public string text;
        public bool active;
        /// <summary>
        /// How the device was asked to open it; not Unity's API.
        /// </summary>
        public bool autocorrection, secure;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            TouchScreenKeyboard keyboard = new TouchScreenKeyboard();
            keyboard.text = text;
            keyboard.active = true;
            keyboard.autocorrection = autocorrection;
            keyboard.secure = secure;
            Host.keyboard = keyboard;
            return keyboard;
        }
    }

    /// <summary>
    /// The host's side: steps frames as the engine would, and holds the scene.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();

        /// <summary>
        /// The keyboard opened last, where the user types and which the user closes.
        /// </summary>
        public static TouchScreenKeyboard keyboard{ get; internal set; }

        /// <summary>
        /// Steps one frame with that frame's touches: Start where it has not run, then Update, then
        /// one step of each coroutine, on every behaviour active in the hierarchy.
        /// </summary>
        public static void Step(float deltaTime, params Touch[] touches)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            Input.touches = touches;
            ForEachActive(delegate(MonoBehaviour b) { b.StartOnce(); });
            ForEachActive(delegate(MonoBehaviour b) { b.Send("Update"); });
            ForEachActive(delegate(MonoBehaviour b) { b.StepCoroutines(); });
        }

        /// <summary>
        /// Empties the scene.
        /// </summary>
        public static void Clear()
        {
            scene.Clear();
            keyboard = null;
        }

        private static void ForEachActive(Action<MonoBehaviour> call)
        {
            foreach(MonoBehaviour b in scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList())
            {
                if(b.gameObject.activeInHierarchy)
                    call(b);
            }
        }
    }
}
