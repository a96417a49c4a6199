// Stand-in for the Unity engine's plain types and services that the game's scripts call: the
// components they read, time, PlayerPrefs, Application, attributes, and the UI, SceneManagement,
// EventSystems, Analytics and Advertisements namespaces. Not the engine: the members used, no more.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public class Collider : Component { }
    public class Rigidbody : Component { public bool isKinematic; }
    public class AudioSource : Behaviour { public bool mute; }
    public class Animator : Behaviour { }
    public class Camera : Behaviour { }
    public class CanvasGroup : Component
    {
        float opacity = 1;
        public float alpha { get => opacity; set => opacity = Math.Clamp(value, 0, 1); }
    }
    public class Texture { }

    public class Sprite
    {
        public string name;
        /// <summary>
        /// Unity's Sprite has no public constructor and is made with Sprite.Create; this stub takes
        /// just a name.
        /// </summary>
        public Sprite(string name) => this.name = name;
        public override string ToString() => name;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##}, {w:0.##})";
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        internal static float frameTime;
        public static float deltaTime => frameTime * timeScale;
    }

    /// <summary>Kept in memory for the run: a missing string reads "" and a missing int 0.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static IReadOnlyDictionary<string, object> All => prefs;
        public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key) => prefs.GetValueOrDefault(key) as int? ?? 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static NetworkReachability? reachability;

        /// <summary>This machine's network state, until the host sets one.</summary>
        public static NetworkReachability internetReachability
        {
            get => reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            set => reachability = value;
        }

        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        /// <summary>
        /// This prints the address; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine($"[open] {url}");
        /// <summary>
        /// This prints "[quit]" and keeps running, whereas a Unity player closes.
        /// </summary>
        public static void Quit() => Console.WriteLine("[quit]");
    }

    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build's scenes by index; each builds its scene's objects.</summary>
        public static readonly List<Action> buildScenes = new List<Action>();

        /// <summary>The scene is swapped at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Console.WriteLine($"[scene] loading {sceneBuildIndex}");
            Engine.PendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// This is always one instance, whereas Unity's EventSystem.current is null when no
        /// EventSystem is enabled.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Analytics { }
namespace UnityEngine.Advertisements { }
