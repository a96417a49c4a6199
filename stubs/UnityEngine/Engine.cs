// Stand-in for the Unity engine's object model and player loop: game objects, components,
// behaviours, coroutines and Invoke, frames and scene loading. It is not the engine rebuilt; it
// holds only what the game's scripts and the example host call, with the engine's timing rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The player loop: the objects of the loaded scene, their coroutines and the frame step.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static bool Loading;
        internal static int FrameCount, PendingScene = -1;

        /// <summary>Calls a message by name, private ones too; an exception is logged, as the engine does.</summary>
        public static object Send(object target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { return method?.Invoke(target, args); }
            catch (TargetInvocationException e) { Log(e.InnerException); return null; }
        }

        internal static void Log(Exception e) => Console.WriteLine($"{e.GetType().Name}: {e.Message}");

        /// <summary>Awake and OnEnable for the active objects under root, or in the whole scene when root is null.</summary>
        internal static void Enable(Transform root)
        {
            foreach (var go in Objects.Where(o => o.activeInHierarchy && (root == null || o.transform.IsChildOf(root))).ToArray())
                foreach (var b in go.GetComponents<MonoBehaviour>())
                {
                    if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    if (b.enabled) Send(b, "OnEnable");
                }
        }

        /// <summary>One frame of <paramref name="seconds"/>: a pending scene load, Start, Update, then coroutines.</summary>
        public static void Frame(float seconds)
        {
            if (PendingScene >= 0) LoadPending();
            FrameCount++;
            Time.frameTime = seconds;
            var live = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToArray();
            foreach (var b in live.Where(b => !b.started && b.isActiveAndEnabled)) { b.started = true; Send(b, "Start"); }
            foreach (var b in live.Where(b => b.started && b.isActiveAndEnabled)) Send(b, "Update");
            foreach (var r in Routines.ToArray())
                if (Routines.Contains(r) && r.frame < FrameCount && (r.wait -= Time.deltaTime) <= 0) r.Step();
        }

        static void LoadPending()
        {
            int scene = PendingScene;
            PendingScene = -1;
            Objects.Clear();
            Routines.Clear();
            EventSystem.current.SetSelectedGameObject(null);
            Loading = true;
            SceneManager.buildScenes[scene]();
            Loading = false;
            Enable(null);
        }
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float wait;
        public int frame;

        /// <summary>Runs to the next yield: WaitForSeconds waits scaled time, anything else one frame.</summary>
        public void Step()
        {
            try
            {
                if (!body.MoveNext()) { Engine.Routines.Remove(this); return; }
            }
            catch (Exception e) { Engine.Routines.Remove(this); Engine.Log(e); return; }
            wait = (body.Current as WaitForSeconds)?.seconds ?? 0;
            frame = Engine.FrameCount;
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Switching on runs Awake and OnEnable; switching off stops the coroutines and Invokes below.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (Engine.Loading) return;
            if (value && activeInHierarchy) Engine.Enable(transform);
            if (!value) Engine.Routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
        public bool IsChildOf(Transform other) => this == other || (parent != null && parent.IsChildOf(other));
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the coroutine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, body = routine };
            Engine.Routines.Add(r);
            r.Step();
        }

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Send(this, methodName));

        public void StopAllCoroutines() => Engine.Routines.RemoveAll(r => r.owner == this);

        public void Invoke(string methodName, float time) => StartCoroutine(InvokeAfter(methodName, time));

        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }

        public static void print(object message) => Console.WriteLine(message);
    }
}
