// Stand-in for MvvmCross (not served here): written from this app's callers.
using System.Reflection;
using MvvmCross.Exceptions;
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>
    /// The app's entry to the container. Setup creates the provider.
    /// </summary>
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; }

        public static T Resolve<T>() where T : class => IoCProvider.Resolve<T>();

        public static bool CanResolve<T>() where T : class => IoCProvider.CanResolve<T>();

        public static void CallbackWhenRegistered<T>(Action<T> action) where T : class
            => IoCProvider.CallbackWhenRegistered(action);
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;
        T Resolve<T>() where T : class;
        bool TryResolve<T>(out T resolved) where T : class;

        /// <summary>Builds T with the constructor whose parameters the container can all supply.</summary>
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);

        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        /// <summary>The factory runs once, on the first resolve.</summary>
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
        /// <summary>TType is built through IoCConstruct on the first resolve, then shared.</summary>
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        /// <summary>A new TTo, built through IoCConstruct, on every resolve.</summary>
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;

        /// <summary>Runs now when T is registered, otherwise once T gets registered.</summary>
        void CallbackWhenRegistered<T>(Action<T> action) where T : class;
        void CallbackWhenRegistered<T>(Action action) where T : class;
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, List<Action<object>>> _waiting = new Dictionary<Type, List<Action<object>>>();

        /// <summary>
        /// Makes a fresh, empty container the one that Mvx.IoCProvider returns.
        /// </summary>
        public static IMvxIoCProvider Initialize()
        {
            // Each call replaces Mvx.IoCProvider with a new provider, so every registration made
            // earlier is lost. MvvmCross returns the existing provider once one has been
            // initialized.
            var provider = new MvxIoCProvider();
            Mvx.IoCProvider = provider;
            return provider;
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        private bool CanResolve(Type type)
        {
            lock (_lock)
                return _resolvers.ContainsKey(type);
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        private object Resolve(Type type)
        {
            if (!TryGetResolver(type, out var resolver))
                throw new MvxIoCResolveException($"Failed to resolve type {type.FullName}: nothing is registered for it");
            return resolver();
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = null;
            if (!TryGetResolver(typeof(T), out var resolver))
                return false;
            resolved = (T)resolver();
            return true;
        }

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

        public object IoCConstruct(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                if (!parameters.All(p => CanResolve(p.ParameterType) || p.HasDefaultValue))
                    continue;

                var arguments = parameters
                    .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                    .ToArray();
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }

            throw new MvxIoCResolveException($"Failed to construct {type.FullName}: no public constructor whose parameters are all registered");
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
            => Register(typeof(TInterface), () => theObject);

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
            => Register(typeof(TInterface), Once(() => theConstructor()));

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => Register(typeof(TInterface), Once(() => IoCConstruct(typeof(TType))));

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => Register(typeof(TFrom), () => IoCConstruct(typeof(TTo)));

        public void CallbackWhenRegistered<T>(Action<T> action) where T : class
        {
            lock (_lock)
            {
                if (!_resolvers.ContainsKey(typeof(T)))
                {
                    if (!_waiting.TryGetValue(typeof(T), out var list))
                        _waiting[typeof(T)] = list = new List<Action<object>>();
                    list.Add(resolved => action((T)resolved));
                    return;
                }
            }

            action(Resolve<T>());
        }

        public void CallbackWhenRegistered<T>(Action action) where T : class
            => CallbackWhenRegistered<T>(_ => action());

        private bool TryGetResolver(Type type, out Func<object> resolver)
        {
            lock (_lock)
                return _resolvers.TryGetValue(type, out resolver);
        }

        /// <summary>
        /// A later registration of the same type replaces the earlier one. Callbacks waiting for
        /// the type run after the lock is released.
        /// </summary>
        private void Register(Type type, Func<object> resolver)
        {
            List<Action<object>> waiting;
            lock (_lock)
            {
                _resolvers[type] = resolver;
                if (_waiting.TryGetValue(type, out waiting))
                    _waiting.Remove(type);
            }

            if (waiting == null)
                return;
            foreach (var callback in waiting)
                callback(resolver());
        }

        /// <summary>
        /// Creates on first call and keeps the instance; a constructor that throws is tried again
        /// on the next resolve.
        /// </summary>
        private static Func<object> Once(Func<object> create)
        {
            object instance = null;
            var gate = new object();
            return () =>
            {
                lock (gate)
                    return instance ??= create();
            };
        }
    }
}
