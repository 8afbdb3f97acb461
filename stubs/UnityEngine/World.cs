// Stand-in for the Unity player loop: the running world's objects, the messages sent to MonoBehaviours, destruction, scene loads and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        private enum Msg
        {
            Awake,
            OnEnable,
            OnDisable,
            Start,
            FixedUpdate,
            Update,
            LateUpdate,
            OnDestroy,
            OnApplicationQuit
        }

        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly int s_msgCount = Enum.GetValues(typeof(Msg)).Length;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<NavMeshAgent> s_agents = new List<NavMeshAgent>();
        private static readonly List<Component> s_shapes = new List<Component>();
        private static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly HashSet<Object> s_destroying = new HashSet<Object>();
        private static readonly Dictionary<Type, MethodInfo[]> s_messages = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<string, List<MethodInfo>> s_sendTargets = new Dictionary<string, List<MethodInfo>>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_asyncScenes = new List<KeyValuePair<string, AsyncOperation>>();
        private static string s_syncScene;
        private static bool s_inFrame;
        private static bool s_quitDone;

        // The thread that runs the frames (the first to load a scene or run a frame).
        private static int s_mainThread;

        public static bool IsMainThread
        {
            get { return s_mainThread == 0 || s_mainThread == Environment.CurrentManagedThreadId; }
        }

        private static void NoteMainThread()
        {
            if (s_mainThread == 0)
            {
                s_mainThread = Environment.CurrentManagedThreadId;
            }
        }

        // ---- objects ----

        public static void AddObject(GameObject go)
        {
            s_objects.Add(go);
        }

        public static GameObject[] AllObjects()
        {
            return s_objects.ToArray();
        }

        public static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        // Depth-first over the roots, active objects only. A name with '/' is matched as a path
        // (its last parts); a leading '/' anchors it at a root.
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Roots())
            {
                GameObject found = FindIn(root, parts, rooted);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string[] parts, bool rooted)
        {
            if (!go.m_activeSelf)
            {
                return null;
            }
            if (PathMatches(go.m_transform, parts, rooted))
            {
                return go;
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                GameObject found = FindIn(child.gameObject, parts, rooted);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static bool PathMatches(Transform t, string[] parts, bool rooted)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
                t = t.m_parent;
            }
            return !rooted || t == null;
        }

        // ---- components ----

        // Creates and attaches a component; in the running world it gets Awake/OnEnable at once when
        // its object is active. Required components are added first.
        public static Component AddComponent(GameObject go, Type type, bool withRequirements)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.Name));
                return null;
            }
            if (withRequirements)
            {
                foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    // Only the first type of each RequireComponent is added here. Unity also adds
                    // the second and third types the attribute can name.
                    foreach (Type req in new Type[] { rc.m_Type0 })
                    {
                        if (req != null && go.GetComponent(req) == null)
                        {
                            AddComponent(go, req, true);
                        }
                    }
                }
            }
            Component c = Attach(go, type);
            if (go.m_inWorld)
            {
                Register(c);
                if (go.activeInHierarchy)
                {
                    ActivateComponent(c);
                }
            }
            return c;
        }

        // Creates and attaches a component with no messages (view building and cloning).
        public static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            return c;
        }

        private static void Register(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                s_behaviours.Add(mb);
            }
            NavMeshAgent agent = c as NavMeshAgent;
            if (agent != null)
            {
                s_agents.Add(agent);
            }
            if (c is Collider || c is NavMeshObstacle)
            {
                s_shapes.Add(c);
            }
        }

        private static void Unregister(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                s_behaviours.Remove(mb);
                Coroutines.StopAll(mb);
            }
            NavMeshAgent agent = c as NavMeshAgent;
            if (agent != null)
            {
                s_agents.Remove(agent);
            }
            if (c is Collider || c is NavMeshObstacle)
            {
                s_shapes.Remove(c);
            }
        }

        // The colliders and nav-mesh obstacles of the running world (active or not), for Physics
        // and NavMesh.
        public static List<Component> Shapes
        {
            get { return s_shapes; }
        }

        // Puts built objects (a scene's roots or a clone) into the running world, then sends
        // Awake/OnEnable top-down to the active ones.
        public static void EnterWorld(List<GameObject> roots)
        {
            foreach (GameObject root in roots)
            {
                MarkInWorld(root);
            }
            foreach (GameObject root in roots)
            {
                if (root.activeInHierarchy)
                {
                    ActivateTree(root);
                }
            }
        }

        private static void MarkInWorld(GameObject go)
        {
            if (go.m_inWorld)
            {
                return;
            }
            go.m_inWorld = true;
            s_objects.Add(go);
            foreach (Component c in go.m_components)
            {
                Register(c);
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                MarkInWorld(child.gameObject);
            }
        }

        // ---- activation ----

        public static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (active)
            {
                ActivateTree(go);
            }
            else
            {
                DeactivateTree(go);
            }
        }

        private static void ActivateTree(GameObject go)
        {
            if (go.m_destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                ActivateComponent(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        private static void ActivateComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.m_destroyed || !b.m_gameObject.activeInHierarchy)
            {
                return;
            }
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Send(b, Msg.Awake);
            }
            if (b.m_destroyed || !b.m_gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_enabled && !b.m_enableSent)
            {
                b.m_enableSent = true;
                Send(b, Msg.OnEnable);
            }
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                DeactivateComponent(c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        private static void DeactivateComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            if (b.m_enableSent)
            {
                b.m_enableSent = false;
                Send(b, Msg.OnDisable);
            }
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
            }
            NavMeshAgent agent = b as NavMeshAgent;
            if (agent != null)
            {
                agent.OnDisabledByEngine();
            }
        }

        public static void EnabledChanged(Behaviour b)
        {
            if (b.m_destroyed || (object)b.m_gameObject == null || !b.m_gameObject.m_inWorld)
            {
                return;
            }
            if (b.m_enabled)
            {
                if (b.m_awoken && !b.m_enableSent && b.m_gameObject.activeInHierarchy)
                {
                    b.m_enableSent = true;
                    Send(b, Msg.OnEnable);
                }
            }
            else if (b.m_enableSent)
            {
                b.m_enableSent = false;
                Send(b, Msg.OnDisable);
                NavMeshAgent agent = b as NavMeshAgent;
                if (agent != null)
                {
                    agent.OnDisabledByEngine();
                }
            }
        }

        // ---- messages ----

        private static MethodInfo[] MessagesOf(Type type)
        {
            MethodInfo[] found;
            if (s_messages.TryGetValue(type, out found))
            {
                return found;
            }
            found = new MethodInfo[s_msgCount];
            for (int i = 0; i < s_msgCount; i++)
            {
                string name = ((Msg)i).ToString();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(name, AnyInstance, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        found[i] = m;
                        break;
                    }
                }
            }
            s_messages[type] = found;
            return found;
        }

        private static void Send(Behaviour b, Msg msg)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            MethodInfo m = MessagesOf(mb.GetType())[(int)msg];
            if (m != null)
            {
                Invoke(mb, m, null);
            }
        }

        // Calls a game method, logging (not throwing) what it throws, as Unity does. An
        // IEnumerator result is run as a coroutine.
        private static void Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && !target.m_destroyed && target.m_gameObject.activeInHierarchy)
                {
                    Coroutines.Start(target, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        // Logged as Unity logs an uncaught exception: "[exception] Type: message" and the stack
        // trace (without the reflection frames of the engine's own call).
        public static void LogException(Exception e)
        {
            List<string> lines = new List<string>();
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                if (line.Contains("System.Reflection.") || line.Contains("InvokeStub_"))
                {
                    continue;
                }
                lines.Add(line.TrimEnd('\r'));
            }
            Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message, string.Join("\n", lines));
        }

        public static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed)
                {
                    continue;
                }
                MethodInfo m;
                object[] args;
                if (!PickTarget(mb.GetType(), methodName, value, out m, out args))
                {
                    continue;
                }
                received = true;
                Invoke(mb, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // A method of that name (any access, inherited too) taking the value, or no parameter.
        private static bool PickTarget(Type type, string name, object value, out MethodInfo method, out object[] args)
        {
            string key = type.AssemblyQualifiedName + "|" + name;
            List<MethodInfo> candidates;
            if (!s_sendTargets.TryGetValue(key, out candidates))
            {
                candidates = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            candidates.Add(m);
                        }
                    }
                }
                s_sendTargets[key] = candidates;
            }
            method = null;
            args = null;
            MethodInfo noParam = null;
            MethodInfo nullable = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    noParam = noParam ?? m;
                }
                else if (value != null && ps[0].ParameterType.IsInstanceOfType(value))
                {
                    method = m;
                    args = new object[] { value };
                    return true;
                }
                else if (value == null && nullable == null)
                {
                    nullable = m;
                }
            }
            if (noParam != null)
            {
                method = noParam;
                return true;
            }
            if (nullable != null)
            {
                Type pt = nullable.GetParameters()[0].ParameterType;
                method = nullable;
                args = new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
                return true;
            }
            return false;
        }

        // ---- destruction ----

        public static void ScheduleDestroy(Object obj, float delay)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = s_pendingDestroy.Count - 1; i >= 0; i--)
                {
                    if (Time.time >= s_pendingDestroy[i].Value)
                    {
                        due.Add(s_pendingDestroy[i].Key);
                        s_pendingDestroy.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                due.Reverse();
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed || s_destroying.Contains(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                s_destroying.Add(g);
            }
            try
            {
                if (go.m_inWorld && go.activeInHierarchy)
                {
                    DeactivateTree(go);
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && b.m_awoken && !b.m_destroyed)
                        {
                            Send(b, Msg.OnDestroy);
                        }
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components)
                    {
                        c.m_destroyed = true;
                        if (g.m_inWorld)
                        {
                            Unregister(c);
                        }
                    }
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
                Transform parent = go.m_transform.m_parent;
                if (parent != null)
                {
                    parent.m_children.Remove(go.m_transform);
                }
            }
            finally
            {
                foreach (GameObject g in tree)
                {
                    s_destroying.Remove(g);
                }
            }
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                Collect(child.gameObject, into);
            }
        }

        private static void DestroyComponent(Component c)
        {
            s_destroying.Add(c);
            try
            {
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    if (b.m_enableSent)
                    {
                        b.m_enableSent = false;
                        Send(b, Msg.OnDisable);
                    }
                    if (b.m_awoken)
                    {
                        Send(b, Msg.OnDestroy);
                    }
                }
                c.m_destroyed = true;
                if ((object)c.m_gameObject != null)
                {
                    c.m_gameObject.m_components.Remove(c);
                    if (c.m_gameObject.m_inWorld)
                    {
                        Unregister(c);
                    }
                }
            }
            finally
            {
                s_destroying.Remove(c);
            }
        }

        // ---- scenes ----

        public static void RequestSceneLoad(string name, AsyncOperation op)
        {
            if (op != null)
            {
                s_asyncScenes.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            }
            else if (s_inFrame)
            {
                s_syncScene = name;
            }
            else
            {
                // Unity finishes a synchronous scene load in the next frame. Outside a frame, this
                // stub loads the scene at once.
                LoadSceneNow(name);
            }
        }

        public static void LoadSceneNow(string name)
        {
            NoteMainThread();
            string root = Path.Combine(EngineDriver.DataPath ?? ".", "Resources");
            string file = Resources.FindFile(root, "Scenes/" + name + ".view");
            if (file == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no Resources/Scenes/" + name + ".view");
                return;
            }
            List<GameObject> built = ViewLoader.Build(file);
            if (built == null)
            {
                return;
            }
            foreach (GameObject go in Roots())
            {
                if (!go.m_dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            EnterWorld(built);
        }

        // ---- the frame ----

        private static void RunPhase(Msg msg)
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b.m_destroyed || !b.m_started || !b.m_enableSent || !b.m_enabled || !b.m_gameObject.activeInHierarchy)
                {
                    continue;
                }
                MethodInfo m = MessagesOf(b.GetType())[(int)msg];
                if (m != null)
                {
                    Invoke(b, m, null);
                }
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (b.m_started || b.m_destroyed || !b.m_awoken || !b.m_enableSent || !b.m_enabled || !b.m_gameObject.activeInHierarchy)
                {
                    continue;
                }
                b.m_started = true;
                Send(b, Msg.Start);
            }
        }

        public static void Frame()
        {
            if (s_quitDone)
            {
                return;
            }
            NoteMainThread();
            s_inFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                WWW.CompletePending();
                NativeMessages.Deliver();
                if (s_asyncScenes.Count > 0)
                {
                    KeyValuePair<string, AsyncOperation>[] loads = s_asyncScenes.ToArray();
                    s_asyncScenes.Clear();
                    foreach (KeyValuePair<string, AsyncOperation> load in loads)
                    {
                        LoadSceneNow(load.Key);
                        load.Value.m_isDone = true;
                    }
                }
                RunStarts();
                // Unity runs FixedUpdate on a fixed timestep, zero or more times a frame. This
                // stub runs it exactly once a frame.
                RunPhase(Msg.FixedUpdate);
                RunPhase(Msg.Update);
                Coroutines.ResumeFrame();
                foreach (NavMeshAgent agent in s_agents.ToArray())
                {
                    if (!agent.m_destroyed)
                    {
                        try
                        {
                            agent.Step(Time.deltaTime);
                        }
                        catch (Exception e)
                        {
                            LogException(e);
                        }
                    }
                }
                RunPhase(Msg.LateUpdate);
                Coroutines.ResumeEndOfFrame();
                ProcessDestroys();
                if (s_syncScene != null)
                {
                    string scene = s_syncScene;
                    s_syncScene = null;
                    LoadSceneNow(scene);
                }
                if (EngineDriver.s_quitRequested)
                {
                    Quit();
                }
            }
            finally
            {
                s_inFrame = false;
            }
        }

        // As the player quits: OnApplicationQuit to every behaviour, then every object is destroyed.
        private static void Quit()
        {
            s_quitDone = true;
            foreach (MonoBehaviour b in s_behaviours.ToArray())
            {
                if (!b.m_destroyed && b.m_gameObject.activeInHierarchy)
                {
                    Send(b, Msg.OnApplicationQuit);
                }
            }
            foreach (GameObject go in Roots())
            {
                DestroyNow(go);
            }
        }
    }
}
