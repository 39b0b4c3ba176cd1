// Stand-in for Zenject's container (DiContainer, bindings, IInstantiator, [Inject]): bindings with
// To, AsSingle, NonLazy, FromInstance and WithArguments; constructor and [Inject] method injection;
// prefabs injected before their Awake.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class InjectAttribute : Attribute
    {
    }

    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface IInstantiator
    {
        GameObject InstantiatePrefab(Object prefab);
        GameObject InstantiatePrefab(Object prefab, Transform parentTransform);
        T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform);
        T InstantiatePrefabForComponent<T>(Object prefab, Vector3 position, Quaternion rotation, Transform parentTransform);
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    /// <summary>One binding: its contract types share one instance when it is AsSingle.</summary>
    public class BindingBuilder
    {
        internal readonly List<Type> Contracts;
        internal Type Concrete;
        internal object Instance;
        internal bool HasInstance;
        internal bool Single;
        internal bool Lazy = true;
        internal object[] Arguments = Array.Empty<object>();
        private object _single;
        private readonly DiContainer _container;

        internal BindingBuilder(DiContainer container, IEnumerable<Type> contracts, Type concrete)
        {
            _container = container;
            Contracts = contracts.ToList();
            Concrete = concrete;
        }

        public BindingBuilder To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public BindingBuilder AsSingle()
        {
            // Only this binding shares its instance, so two bindings to the same concrete type
            // each make their own, unlike Zenject, where AsSingle gives one instance per concrete
            // type in the container.
            Single = true;
            return this;
        }

        public BindingBuilder NonLazy()
        {
            Lazy = false;
            return this;
        }

        public BindingBuilder FromInstance(object instance)
        {
            Instance = instance;
            HasInstance = true;
            return this;
        }

        public BindingBuilder WithArguments(params object[] arguments)
        {
            Arguments = arguments;
            return this;
        }

        internal object GetInstance()
        {
            // A FromInstance object is returned as given, with none of its [Inject] methods
            // called, unlike Zenject, which injects bound instances.
            if (HasInstance)
                return Instance;
            if (Single && _single != null)
                return _single;
            object created = _container.Instantiate(Concrete, Arguments);
            if (Single)
                _single = created;
            return created;
        }
    }

    public class DiContainer : IInstantiator
    {
        private readonly DiContainer _parent;
        private readonly List<BindingBuilder> _bindings = new List<BindingBuilder>();

        public DiContainer(DiContainer parent = null) => _parent = parent;

        public BindingBuilder Bind<TContract>() => Add(new[] { typeof(TContract) }, typeof(TContract));

        public BindingBuilder BindInterfacesTo(Type type) => Add(type.GetInterfaces(), type);

        public BindingBuilder BindInterfacesAndSelfTo<T>() => Add(typeof(T).GetInterfaces().Append(typeof(T)), typeof(T));

        private BindingBuilder Add(IEnumerable<Type> contracts, Type concrete)
        {
            var binding = new BindingBuilder(this, contracts, concrete);
            _bindings.Add(binding);
            return binding;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (type == typeof(DiContainer) || type == typeof(IInstantiator))
                return this;
            for (DiContainer container = this; container != null; container = container._parent)
            {
                // The first matching binding wins, and this container is searched before its
                // parents, while Zenject throws when a single Resolve finds more than one match.
                BindingBuilder binding = container._bindings.FirstOrDefault(b => b.Contracts.Contains(type));
                if (binding != null)
                    return binding.GetInstance();
            }
            throw new ZenjectException($"Unable to resolve '{type}'");
        }

        /// <summary>The instances of this container's bindings for the contract, in binding order.</summary>
        internal List<T> ResolveAll<T>() =>
            _bindings.Where(b => b.Contracts.Contains(typeof(T))).Select(b => b.GetInstance()).OfType<T>().Distinct().ToList();

        internal void ResolveNonLazy()
        {
            foreach (BindingBuilder binding in _bindings.ToArray())
                if (!binding.Lazy)
                    binding.GetInstance();
        }

        internal void InitializeAll()
        {
            foreach (IInitializable initializable in ResolveAll<IInitializable>())
                initializable.Initialize();
        }

        /// <summary>The constructor's arguments: WithArguments values first, matched by type in order.</summary>
        internal object Instantiate(Type type, object[] arguments)
        {
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? constructors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new ZenjectException($"No constructor for '{type}'");
            object instance = constructor.Invoke(ResolveParameters(constructor.GetParameters(), arguments));
            Inject(instance);
            return instance;
        }

        private object[] ResolveParameters(ParameterInfo[] parameters, object[] arguments)
        {
            var unused = new List<object>(arguments);
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type parameterType = parameters[i].ParameterType;
                int match = unused.FindIndex(a => a == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(a));
                if (match >= 0)
                {
                    values[i] = unused[match];
                    unused.RemoveAt(match);
                }
                else
                {
                    values[i] = Resolve(parameterType);
                }
            }
            return values;
        }

        /// <summary>Calls the [Inject] methods of the object, base classes first, private ones too.</summary>
        public void Inject(object target)
        {
            var hierarchy = new List<Type>();
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                hierarchy.Insert(0, t);
            // Only [Inject] methods are called. [Inject] fields and properties stay unset in this
            // stub even though the attribute allows them, unlike Zenject, which fills them too.
            foreach (Type t in hierarchy)
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.IsDefined(typeof(InjectAttribute)))
                        method.Invoke(target, ResolveParameters(method.GetParameters(), Array.Empty<object>()));
        }

        internal void InjectGameObject(GameObject root)
        {
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                Inject(behaviour);
        }

        public GameObject InstantiatePrefab(Object prefab) => InstantiatePrefab(prefab, null);

        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform)
        {
            GameObject original = prefab as GameObject ?? ((Component)prefab).gameObject;
            return PrefabLoader.Instantiate(original, parentTransform, InjectGameObject);
        }

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform) =>
            InstantiatePrefab(prefab, parentTransform).GetComponent<T>();

        public T InstantiatePrefabForComponent<T>(Object prefab, Vector3 position, Quaternion rotation, Transform parentTransform)
        {
            GameObject copy = InstantiatePrefab(prefab, parentTransform);
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            return copy.GetComponent<T>();
        }
    }
}
