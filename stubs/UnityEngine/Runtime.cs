// Stand-in for the Unity engine (not available here): time, input, log, application, camera, audio,
// rendering placeholders, the sign-in service, inspector attributes and the UI types the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame lasts exactly FrameTime here, while Unity measures each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get { return Host.FrameTime; } }
        public static float fixedUnscaledDeltaTime { get { return Host.FrameTime; } }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>One touch as the mouse buttons report it: down in one frame, up in the next.</summary>
    public static class Input
    {
        static readonly Queue<(Vector3, bool)> presses = new Queue<(Vector3, bool)>();
        static bool down, up;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Buttons other than 0 never report a press here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void Press(Vector3 from, Vector3 to)
        {
            presses.Enqueue((from, true));
            presses.Enqueue((to, false));
        }

        internal static void NextFrame()
        {
            down = up = false;
            if (presses.Count == 0) return;
            var (point, press) = presses.Dequeue();
            mousePosition = point;
            down = press;
            up = !press;
        }

        internal static void Reset()
        {
            presses.Clear();
            down = up = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message throws here, while Unity logs it as Null.
            Host.log.Add(message.ToString());
        }

        public static void LogError(object message)
        {
            Host.log.Add("error: " + message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static string persistentDataPath;
        public static NetworkReachability internetReachability;
    }

    /// <summary>A sign-in service stand-in: signing in always succeeds.</summary>
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("signed in");
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            // A disabled camera can still be returned here. Unity's Camera.main takes the first
            // enabled one.
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c); }
        }
    }

    public class Material : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing; it keeps the music clip and remembers the one-shots it played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            played.Add(shot);
        }
    }

    public class Font : Object
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
