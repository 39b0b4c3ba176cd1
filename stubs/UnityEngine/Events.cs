// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime
// listeners. Unity's serializer creates the UnityEvent fields of a component; here EventFields.Fill
// does it when the component is added.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();

        internal void Add(Delegate call)
        {
            if (call != null)
                _listeners.Add(call);
        }

        /// <summary>Removes every listener with the same target and method, as Unity does.</summary>
        internal void Remove(Delegate call) => _listeners.RemoveAll(l => l.Equals(call));

        public void RemoveAllListeners() => _listeners.Clear();

        /// <summary>The listeners as they are now: adding or removing during Invoke waits for the next one.</summary>
        internal Delegate[] Snapshot() => _listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke()
        {
            foreach (Delegate call in Snapshot())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Snapshot())
                ((UnityAction<T0>)call)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate call in Snapshot())
                ((UnityAction<T0, T1>)call)(arg0, arg1);
        }
    }

    /// <summary>
    /// Gives a new component a fresh event in each of its UnityEvent fields left null, as Unity's
    /// serializer does.
    /// </summary>
    internal static class EventFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static void Fill(object component)
        {
            foreach (FieldInfo field in Find(component.GetType()))
                if (field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType, true));
        }

        private static FieldInfo[] Find(Type type)
        {
            if (_fields.TryGetValue(type, out FieldInfo[] cached))
                return cached;
            var found = new List<FieldInfo>();
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(UnityEventBase).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && !field.IsInitOnly)
                        found.Add(field);
            return _fields[type] = found.ToArray();
        }
    }
}
