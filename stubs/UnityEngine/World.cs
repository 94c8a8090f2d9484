// Stand-in for the Unity engine: the runtime behind the object model (life cycle, frames, messages, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Holds the global state of the imitated engine: live GameObjects, a timed destroy queue and
    /// pending Invoke calls, shared with the other engine classes. Step(deltaTime) runs one frame
    /// in a fixed order: Start for newly running behaviours, FixedUpdate, trigger updates, Update,
    /// invokes, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, then due destroys. Message
    /// methods are found by reflection once per type and name and cached. Hierarchy changes,
    /// destruction and cloning send Awake, OnEnable, OnDisable and OnDestroy by comparing
    /// activeInHierarchy before and after the change.
    /// </summary>
    internal static class World
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float rate;
        }

        internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
        internal static bool s_inStep;
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        const BindingFlags kAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // Unity calls these messages only on a method without parameters (an overload such as Start(float) is not one).
        static readonly HashSet<string> s_noArgMessages = new HashSet<string> { "Awake", "Start", "Update", "LateUpdate", "OnEnable", "OnDisable", "OnDestroy", "OnGUI" };

        internal static void Reset()
        {
            s_gameObjects.Clear();
            s_destroyQueue.Clear();
            s_invokes.Clear();
            s_inStep = false;
        }

        internal static List<GameObject> Live() { return s_gameObjects.FindAll(go => !go._destroyed); }

        internal static List<Transform> Subtree(Transform root)
        {
            List<Transform> result = new List<Transform> { root };
            for (int i = 0; i < result.Count; i++)
            {
                result.AddRange(result[i]._children);
            }
            return result;
        }

        internal static Type TypeByName(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in a.GetTypes())
                {
                    if (t.Name == name || t.FullName == name) return t;
                }
            }
            return null;
        }

        #region Life cycle
        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            if (go.activeInHierarchy)
            {
                Awaken(c);
            }
            return c;
        }

        static void Awaken(Component c)
        {
            c._awake = true;
            Call(c, "Awake");
            Behaviour b = c as Behaviour;
            if (b != null && !b._destroyed && b._enabled && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            List<Transform> nodes = Subtree(go.transform);
            bool[] before = nodes.ConvertAll(t => t.gameObject.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < nodes.Count; i++)
            {
                GameObject node = nodes[i].gameObject;
                bool after = node.activeInHierarchy;
                if (after == before[i]) continue;
                foreach (Component c in new List<Component>(node._components))
                {
                    if (c._destroyed) continue;
                    Behaviour b = c as Behaviour;
                    if (after)
                    {
                        if (!c._awake) Awaken(c);
                        else if (b != null && b._enabled) Call(b, "OnEnable");
                    }
                    else
                    {
                        if (b != null && b._enabled && c._awake) Call(b, "OnDisable");
                        if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
                    }
                }
            }
        }

        /// <summary>
        /// Destroying a Transform does nothing here; Unity refuses and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<Transform> nodes = Subtree(go.transform);
                foreach (Transform t in nodes)
                {
                    if (!t.gameObject.activeInHierarchy) continue;
                    foreach (Component c in new List<Component>(t.gameObject._components))
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && b._enabled && b._awake) Call(b, "OnDisable");
                    }
                }
                foreach (Transform t in nodes)
                {
                    foreach (Component c in new List<Component>(t.gameObject._components))
                    {
                        Forget(c);
                    }
                    t.gameObject._destroyed = true;
                }
                if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
                s_gameObjects.RemoveAll(g => g._destroyed);
            }
            else if (comp != null && !(comp is Transform))
            {
                Behaviour b = comp as Behaviour;
                if (b != null && b._enabled && b._awake && comp.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Forget(comp);
                comp.gameObject._components.Remove(comp);
            }
            else if (comp == null)
            {
                obj._destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            if (c._awake) Call(c, "OnDestroy");
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null)
            {
                m.StopAllCoroutines();
                s_invokes.RemoveAll(i => i.owner == (object)m);
            }
            c._destroyed = true;
        }

        internal static List<Object> Find(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Live())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go._components)
                {
                    if (type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found;
        }
        #endregion

        #region Messages
        static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (!s_methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(kAll))
                    {
                        if (m.Name == name && m.GetParameters().Length <= (s_noArgMessages.Contains(name) ? 0 : 1) && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                s_methods[key] = found;
            }
            return found;
        }

        internal static object Invoke(Component target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            catch (ArgumentException)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name);
                return null;
            }
        }

        internal static void Call(Component c, string name) { Call(c, name, null); }
        internal static bool Call(Component c, string name, object arg)
        {
            if (!(c is MonoBehaviour) || FindMethod(c.GetType(), name) == null) return false;
            // Any message that returns an IEnumerator is started as a coroutine here, Update
            // included; Unity will not run Update as a coroutine and logs an error.
            IEnumerator routine = Invoke(c, name, arg) as IEnumerator;
            if (routine != null && !c._destroyed)
            {
                ((MonoBehaviour)c).StartCoroutine(routine);
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object arg)
        {
            bool found = false;
            foreach (Component c in new List<Component>(go._components))
            {
                found |= !c._destroyed && Call(c, name, arg);
            }
            return found;
        }
        #endregion

        #region Frames
        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components)
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && m._enabled && m._awake) result.Add(m);
                }
            }
            return result;
        }

        static bool Alive(MonoBehaviour m) { return !m._destroyed && m._enabled && m.gameObject.activeInHierarchy; }

        static void Each(string message, bool startedOnly)
        {
            foreach (MonoBehaviour m in Running())
            {
                if (Alive(m) && (m._startCalled || !startedOnly)) Call(m, message);
            }
        }

        internal static void Step(float deltaTime)
        {
            s_inStep = true;
            Time.Advance(deltaTime);
            foreach (MonoBehaviour m in Running())
            {
                if (!m._startCalled && Alive(m))
                {
                    m._startCalled = true;
                    Call(m, "Start");
                }
            }
            // FixedUpdate and the trigger update run exactly once per Step here; Unity runs them
            // on a fixed timestep, which can come zero or several times per rendered frame.
            Each("FixedUpdate", true);
            Physics.UpdateTriggers();
            Each("Update", true);
            RunInvokes();
            RunCoroutines(false);
            Each("LateUpdate", true);
            // OnGUI is called once per frame here; Unity calls it once per GUI event, so usually
            // several times a frame.
            Each("OnGUI", false);
            GUI.EndFrame();
            RunCoroutines(true);
            foreach (KeyValuePair<Object, float> d in s_destroyQueue.FindAll(d => d.Value <= Time.time))
            {
                s_destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            s_inStep = false;
            Application.EndFrame();
            Input.EndFrame();
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in new List<PendingInvoke>(s_invokes))
            {
                if (i.time > Time.time || !s_invokes.Contains(i)) continue;
                if (i.rate < 0f) s_invokes.Remove(i);
                else i.time += Math.Max(i.rate, 1e-4f);
                if (!i.owner._destroyed) Invoke(i.owner, i.method, null);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            List<Coroutine> ready = new List<Coroutine>();
            foreach (MonoBehaviour m in Running())
            {
                ready.AddRange(m._coroutines);
            }
            foreach (GameObject go in Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go._components)
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && !m._enabled) ready.AddRange(m._coroutines);
                }
            }
            foreach (Coroutine c in ready)
            {
                if (c.Ready(endOfFrame)) c.Advance();
            }
        }

        /// <summary>
        /// The old scene is torn down and the new one built at once within this call; Unity's
        /// LoadScene finishes the load on the next frame.
        /// </summary>
        internal static void LoadScene(string name)
        {
            foreach (GameObject go in Live())
            {
                if (go.transform.parent == null && !go._prefab && !go._dontDestroy) DestroyNow(go);
            }
            Application.s_loadedLevelName = name;
            EngineHost.BuildScene(name);
            foreach (GameObject go in Live())
            {
                if (go.activeInHierarchy) Send(go, "OnLevelWasLoaded", Application.loadedLevel);
            }
        }
        #endregion

        #region Cloning
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : original as GameObject;
            if (source == null)
            {
                Object asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneNode(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                Component from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                CopyFields(from, pair.Value, map, 0);
                if (from is Behaviour) ((Behaviour)pair.Value)._enabled = ((Behaviour)from)._enabled;
            }
            // Position and rotation are set as local values before the clone is attached to
            // parent, so with a parent they end up relative to it; Unity's Instantiate with
            // position, rotation and parent treats them as world values.
            if (position.HasValue) root.transform.localPosition = position.Value;
            if (rotation.HasValue) root.transform.localRotation = rotation.Value;
            ChangeHierarchy(root, () =>
            {
                root._prefab = false;
                if (parent != null)
                {
                    root.transform._parent = parent;
                    parent._children.Add(root.transform);
                }
            });
            return comp != null ? (Object)map[comp] : root;
        }

        static GameObject CloneNode(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go._prefab = parent == null;
            go.tag = source.tag;
            go.layer = source.layer;
            go._activeSelf = source._activeSelf;
            go.transform.CopyLocal(source.transform);
            if (parent != null)
            {
                go.transform._parent = parent;
                parent._children.Add(go.transform);
            }
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source._components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                CloneNode(child.gameObject, go.transform, map);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(kAll))
                {
                    if (f.IsStatic || (engine ? f.IsNotSerialized : !IsSerialized(f))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth, engine));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Namespace == "UnityEngine" && t.IsValueType || !t.IsGenericType && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth, bool engine)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Array)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(src.GetType().GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, depth, engine), i);
                return dst;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)value) list.Add(CopyValue(o, map, depth, engine));
                return list;
            }
            if (!engine && type.IsDefined(typeof(SerializableAttribute), false) && depth < 8 && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
        #endregion
    }
}
