// Stand-in for the Unity engine: the frame loop, the host's side of it.
// Scenes are code registered by build index; messages (Awake, OnEnable, Start, Update, ...) are found
// by name at any access level; Invoke and coroutines run on scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeTime;
        internal AsyncOperation waitingFor;
    }

    public static class Engine
    {
        internal const int DontDestroyScene = -1;

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> nextFrame = new List<Action>();
        static List<Component> pendingAwake;
        static int pendingScene = -1;
        static long order;

        public static int ActiveSceneIndex { get; private set; } = -1;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        // Forgets every scene, object, timer and setting: a new start of the game.
        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            scenes.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            pendingAwake = null;
            pendingScene = -1;
            ActiveSceneIndex = -1;
            FrameCount = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Clear();
            GooglePlayGames.PlayGamesPlatform.ResetService();
            Social.Active = null;
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        // A GameObject that belongs to no scene: no messages, not found, kept across loads.
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            g.isPrefab = true;
            return g;
        }

        internal static void RequestLoad(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex))
            {
                throw new ArgumentException("Scene " + buildIndex + " is not in the build");
            }
            pendingScene = buildIndex;
        }

        // Runs one frame of the given length (seconds of unscaled time).
        public static void Frame(float seconds)
        {
            FrameCount++;
            if (pendingScene >= 0)
            {
                LoadPending();
            }
            Time.Advance(seconds);
            foreach (Action answer in nextFrame.ToList())
            {
                nextFrame.Remove(answer);
                answer();
            }

            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
            {
                if (Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // No FixedUpdate is sent, and movement uses the frame's scaled deltaTime rather than a
            // fixed physics timestep as in Unity; Kinematic bodies are not moved either, though
            // Unity moves them by their velocity too.
            foreach (Rigidbody2D rb in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody2D>().ToList())
            {
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * Time.deltaTime);
                }
            }
            // This loop sends Update only, with no LateUpdate or FixedUpdate, both of which Unity
            // sends every frame.
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started).ToList())
            {
                if (Runs(mb))
                {
                    Call(mb, "Update");
                }
            }
            RunInvokes();
            RunCoroutines();
            EndOfFrame();
        }

        static void LoadPending()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && g.sceneIndex != DontDestroyScene && !g.isPrefab).ToList())
            {
                DestroyNow(g);
            }
            ActiveSceneIndex = index;
            Build(scenes[index]);
        }

        // Objects created inside build get Awake and OnEnable once all of them exist.
        public static void Build(Action build)
        {
            List<Component> outer = pendingAwake;
            pendingAwake = new List<Component>();
            try
            {
                build();
            }
            finally
            {
                List<Component> created = pendingAwake;
                pendingAwake = outer;
                AwakeAll(created);
            }
        }

        static void AwakeAll(List<Component> created)
        {
            foreach (MonoBehaviour mb in created.OfType<MonoBehaviour>())
            {
                if (mb.gameObject.activeInHierarchy && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                    if (mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        Call(mb, "OnEnable");
                    }
                }
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !IsQueued(mb);
        }

        static bool IsQueued(Component c)
        {
            return destroyQueue.Contains(c) || destroyQueue.OfType<GameObject>().Any(g => g.Subtree().Contains(c.gameObject));
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isPrefab).ToList();
        }

        internal static long NextOrder()
        {
            return ++order;
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
        }

        internal static void ComponentAdded(Component c)
        {
            if (pendingAwake != null)
            {
                pendingAwake.Add(c);
            }
            else
            {
                AwakeAll(new List<Component> { c });
            }
        }

        internal static void ActivationChanged(IEnumerable<GameObject> subtree, List<GameObject> activeBefore)
        {
            List<GameObject> all = subtree.ToList();
            foreach (GameObject g in all)
            {
                bool now = g.activeInHierarchy;
                bool before = activeBefore.Contains(g);
                if (now && !before)
                {
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (pendingAwake != null && pendingAwake.Contains(mb))
                        {
                            continue;
                        }
                        if (!mb.awoken)
                        {
                            mb.awoken = true;
                            Call(mb, "Awake");
                        }
                        if (mb.enabled && g.activeInHierarchy)
                        {
                            Call(mb, "OnEnable");
                        }
                    }
                }
                else if (!now && before)
                {
                    // Deactivation only stops the object's coroutines; Unity would also send
                    // OnDisable to its enabled behaviours.
                    coroutines.RemoveAll(c => c.owner.gameObject == g);
                }
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        // Calls a message by name at any access level; missing messages are skipped.
        public static void Call(Component target, string method, params object[] args)
        {
            var key = (target.GetType(), method, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); m == null && t != typeof(Component); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == args.Length);
                }
                messages[key] = m;
            }
            try
            {
                m?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a message is rethrown out of Frame and ends the rest of that
                // frame, whereas Unity logs it and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // A service's answer, given at the start of the next frame.
        internal static void NextFrame(Action answer)
        {
            nextFrame.Add(answer);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed)
                {
                    Call(inv.owner, inv.method);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (Step(c))
            {
                coroutines.Add(c);
            }
            return c;
        }

        // Runs the coroutine to its next yield; false when it has ended.
        static bool Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                return false;
            }
            c.resumeFrame = FrameCount + 1;
            c.resumeTime = 0f;
            c.waitingFor = null;
            // Only WaitForSeconds and AsyncOperation get special handling; any other yielded
            // value, a Coroutine included, resumes on the next frame, whereas Unity holds the
            // caller until a yielded Coroutine ends.
            switch (c.routine.Current)
            {
                case WaitForSeconds w:
                    c.resumeTime = Time.time + w.seconds;
                    break;
                case AsyncOperation op:
                    c.waitingFor = op;
                    break;
            }
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c) || c.resumeFrame > FrameCount || Time.time < c.resumeTime)
                {
                    continue;
                }
                // A yielded AsyncOperation holds the coroutine for just one frame and is completed
                // here, whereas Unity waits until the operation has finished.
                c.waitingFor?.Complete();
                if (!Step(c))
                {
                    coroutines.Remove(c);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToList())
            {
                DestroyNow(o);
            }
            destroyQueue.Clear();
            // A non-looping AudioSource reports isPlaying only until the end of the frame it was
            // played in, not for the clip's length as in Unity.
            foreach (AudioSource a in objects.SelectMany(g => g.components).OfType<AudioSource>().Where(a => !a.loop))
            {
                a.isPlaying = false;
            }
            Input.Clear();
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy to the removed behaviours, which Unity does.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(co => co.owner == (object)c);
                invokes.RemoveAll(i => i.owner == (object)c);
                return;
            }
            GameObject root = (GameObject)o;
            root.transform.parent?.children.Remove(root.transform);
            foreach (GameObject g in root.Subtree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(x => x.destroyed = true);
                objects.Remove(g);
                coroutines.RemoveAll(co => co.owner.gameObject == (object)g);
                invokes.RemoveAll(i => i.owner.gameObject == (object)g);
            }
        }

        // Copies a hierarchy: field values are copied, references inside it point at the copies.
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> created = new List<Component>();
            List<Component> outer = pendingAwake;
            pendingAwake = created;
            GameObject copy;
            try
            {
                copy = CopyObject(source, null, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
            }
            finally
            {
                pendingAwake = outer;
            }
            AwakeAll(created);
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name);
            g.tag = source.tag;
            g.SetActiveSilently(source.activeSelf);
            if (source.transform is RectTransform)
            {
                g.AddComponent<RectTransform>();
            }
            Transform t = g.transform;
            t.localPosition = source.transform.localPosition;
            t.localScale = source.transform.localScale;
            t.rotation = source.transform.rotation;
            if (parent != null)
            {
                parent.children.Add(t);
                t.SetParentSilently(parent);
            }
            map[source] = g;
            map[source.transform] = t;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = g.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObject(child.gameObject, t, map);
            }
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private and non-serialized ones too, whereas
                    // Unity's Instantiate copies only serialized fields and leaves the rest as a
                    // new instance has them.
                    if (f.Name != "awoken" && f.Name != "started")
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object copy))
            {
                return copy;
            }
            if (value is Array array && !array.GetType().GetElementType().IsValueType)
            {
                Array result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                {
                    result.SetValue(Remap(result.GetValue(i), map), i);
                }
                return result;
            }
            if (value is UnityEventBase ev)
            {
                return ev.CopyWith(d => d.Target != null && map.TryGetValue(d.Target, out object target)
                    ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
            }
            // A List or other object that is not an array comes back as the same reference, so the
            // clone shares it with the original, unlike Unity, which gives the clone its own copy
            // of a serialized list.
            return value;
        }
    }
}
