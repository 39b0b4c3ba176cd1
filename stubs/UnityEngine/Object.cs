// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): the object tree, destroyed objects comparing to null, and the lifecycle messages
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) found by reflection as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool _destroyed;

        public string name
        {
            get => this is Component c && c.gameObject is not null ? c.gameObject.name : _name;
            set { if (this is Component c && c.gameObject is not null) c.gameObject.name = value; else _name = value; }
        }

        private static bool IsNull(Object o) => o is null || o._destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name in this stub, unlike Unity, where ToString gives the name followed
        /// by the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => PlayerLoop.QueueDestroy(obj, t);

        public static void DestroyImmediate(Object obj) => Lifecycle.DestroyNow(obj);

        /// <summary>Keeps the root of the object alive when a scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject._dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent);
            Transform t = copy as Transform ?? (copy as Component)?.transform ?? (copy as GameObject)?.transform;
            if (t != null)
            {
                t.position = position;
                // The rotation is applied as a local rotation in this stub, unlike Unity, which
                // applies the rotation given to Instantiate in world space, as it does the
                // position.
                t.localRotation = rotation;
            }
            return copy;
        }

        /// <summary>
        /// A prefab loaded from Resources is built anew from its file; any other object is copied
        /// member-wise.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
                return (T)(Object)PrefabLoader.Instantiate(go, parent, null);
            if (original is Component component)
                return (T)(Object)PrefabLoader.InstantiateForComponent(component, parent, null);
            return (T)original.CloneObject();
        }

        internal virtual Object CloneObject()
        {
            var copy = (Object)MemberwiseClone();
            copy._name = _name;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _dontDestroyOnLoad;
        /// <summary>A prefab asset: never in a scene, never sent lifecycle messages.</summary>
        internal bool _isAsset;
        /// <summary>Built in a batch that has not ended yet: no messages until it ends.</summary>
        internal bool _pending;
        internal string _prefabPath;
        internal string _prefabSubPath;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _isAsset = PrefabLoader.BuildingAsset;
            if (!_isAsset)
                Lifecycle.OnCreated(this);
            _transform = new Transform();
            _transform.Attach(this);
            _components.Add(_transform);
            SceneRegistry.AddRoot(this);
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                {
                    GameObject g = t._gameObject;
                    if (g._destroyed || !g._activeSelf || g._isAsset || g._pending)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            _activeSelf = value;
            Lifecycle.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return ReplaceTransform(type);
            var component = (Component)Activator.CreateInstance(type, true);
            Events.EventFields.Fill(component);
            component.Attach(this);
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
                Lifecycle.Register(behaviour);
            Lifecycle.RefreshComponent(component);
            return component;
        }

        private Transform ReplaceTransform(Type type)
        {
            if (type.IsInstanceOfType(_transform))
                return _transform;
            var replacement = (Transform)Activator.CreateInstance(type, true);
            replacement.Attach(this);
            replacement.CopyFrom(_transform);
            _components[_components.IndexOf(_transform)] = replacement;
            _transform._destroyed = true;
            _transform = replacement;
            return replacement;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            // Only activeSelf is tested, so an object under an inactive parent still yields its
            // components in this stub; Unity, with includeInactive false, skips every object that
            // is not active in the hierarchy.
            if (!includeInactive && !go._activeSelf)
                return;
            result.AddRange(go.GetComponents<T>());
            foreach (Transform child in go._transform._children.ToArray())
                Collect(child._gameObject, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                T found = t._gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        internal void Attach(GameObject go) => _gameObject = go;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                Lifecycle.RefreshComponent(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _onEnabled;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public void StopCoroutine(Coroutine coroutine) => coroutine?.Stop();

        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }

    /// <summary>Sends the lifecycle messages as objects are built, shown, hidden and destroyed.</summary>
    internal static class Lifecycle
    {
        private static readonly List<List<GameObject>> _batches = new List<List<GameObject>>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        /// <summary>Objects made until EndBatch get no messages, so they can be filled and injected first.</summary>
        internal static void BeginBatch() => _batches.Add(new List<GameObject>());

        internal static void EndBatch()
        {
            List<GameObject> batch = _batches[^1];
            _batches.RemoveAt(_batches.Count - 1);
            foreach (GameObject go in batch)
                go._pending = false;
            foreach (GameObject go in batch)
                if (go.transform._parent == null || !batch.Contains(go.transform._parent._gameObject))
                    Refresh(go);
        }

        internal static void OnCreated(GameObject go)
        {
            if (_batches.Count == 0)
                return;
            go._pending = true;
            _batches[^1].Add(go);
        }

        internal static void Register(MonoBehaviour behaviour) => Behaviours.Add(behaviour);

        internal static void Refresh(GameObject go)
        {
            if (go._destroyed)
                return;
            foreach (Component c in go._components.ToArray())
                RefreshComponent(c);
            foreach (Transform child in go.transform._children.ToArray())
                Refresh(child._gameObject);
        }

        internal static void RefreshComponent(Component component)
        {
            if (component is not MonoBehaviour mb || mb._destroyed)
                return;
            if (mb.gameObject.activeInHierarchy && !mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            bool active = !mb._destroyed && mb.gameObject.activeInHierarchy;
            bool shouldEnable = active && mb.enabled && mb._awoken;
            if (shouldEnable && !mb._onEnabled)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
            else if (!shouldEnable && mb._onEnabled)
            {
                mb._onEnabled = false;
                Send(mb, "OnDisable");
            }
            if (!active)
                Coroutines.StopAll(mb);
        }

        internal static void Send(MonoBehaviour target, string message)
        {
            MethodInfo method = Find(target.GetType(), message);
            if (method == null)
                return;
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static bool Has(MonoBehaviour target, string message) => Find(target.GetType(), message) != null;

        private static MethodInfo Find(Type type, string message)
        {
            if (_messages.TryGetValue((type, message), out MethodInfo cached))
                return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return _messages[(type, message)] = found;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed)
                return;
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform child in go.transform._children.ToArray())
                        DestroyNow(child._gameObject);
                    foreach (Component c in go._components.ToArray())
                        DestroyComponent(c);
                    go.transform.DetachFromParent();
                    SceneRegistry.RemoveRoot(go);
                    go._destroyed = true;
                    break;
                case Transform t:
                    // Destroying a Transform destroys its whole GameObject in this stub, unlike
                    // Unity, which refuses to destroy a Transform component and logs an error
                    // instead.
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject._components.Remove(c);
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb._onEnabled)
                {
                    mb._onEnabled = false;
                    Send(mb, "OnDisable");
                }
                Coroutines.StopAll(mb);
                if (mb._awoken)
                    Send(mb, "OnDestroy");
                Behaviours.Remove(mb);
            }
            c._destroyed = true;
        }

        /// <summary>Pending Starts, then Updates, of every active and enabled behaviour.</summary>
        internal static void RunUpdates()
        {
            MonoBehaviour[] snapshot = Behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (mb._onEnabled && !mb._started && !mb._destroyed)
                {
                    mb._started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in snapshot)
                if (mb._onEnabled && mb._started && !mb._destroyed)
                    Send(mb, "Update");
        }
    }

    /// <summary>
    /// The root objects of the loaded scenes, in the order they were made. AllObjects is a call of the
    /// stand-in only, for the host.
    /// </summary>
    public static class SceneRegistry
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();

        internal static void AddRoot(GameObject go)
        {
            if (!go._isAsset && !Roots.Contains(go))
                Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => Roots.Remove(go);

        /// <summary>Every live object, depth first: later ones are drawn in front.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in Roots.ToArray())
                foreach (GameObject go in Walk(root))
                    yield return go;
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go._destroyed)
                yield break;
            yield return go;
            foreach (Transform child in go.transform._children.ToArray())
                foreach (GameObject g in Walk(child._gameObject))
                    yield return g;
        }
    }
}
