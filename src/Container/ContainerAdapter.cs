/*
 * Resolves objects by type for the app and for XLabs. A registered type answers from its stored
 * factory, and any other concrete class is built by reflection, with its constructor arguments
 * resolved in turn. Registrations live in one dictionary guarded by a lock, which is released
 * before a factory or constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XLabs.Ioc;

namespace S9MobileViewApp.Container
{
    /// <summary>
    /// Registered types give their instance; any other concrete class is built new on each resolve
    /// through the public constructor with the most parameters that can all be resolved. It also
    /// answers XLabs' Resolver.
    /// </summary>
    public class ContainerAdapter : IContainerAdapter, IResolver
    {
        private readonly Dictionary<Type, Func<object>> registros = new Dictionary<Type, Func<object>>();

        public ContainerAdapter()
        {
            // Constructing the adapter installs it as XLabs' resolver, so later XLabs lookups go
            // through this instance.
            Resolver.SetResolver(this);
        }

        public void Register<T>(T instance) where T : class
        {
            lock (registros)
                registros[typeof(T)] = () => instance;
        }

        public void RegisterAsSingleton<T>() where T : class
        {
            // Lazy builds the instance on the first resolve rather than at registration, and gives
            // that same instance afterwards.
            var unico = new Lazy<object>(() => Criar(typeof(T)));
            lock (registros)
                registros[typeof(T)] = () => unico.Value;
        }

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            Func<object> registro;
            lock (registros)
                registros.TryGetValue(type, out registro);
            if (registro != null)
                return registro();
            // Interfaces, abstract classes, value types and string are never built here, so a
            // constructor that needs an unregistered one gets a null argument and is skipped.
            if (!type.IsClass || type.IsAbstract || type == typeof(string))
                return null;
            return Criar(type);
        }

        private object Criar(Type type)
        {
            foreach (var construtor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var argumentos = construtor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
                // Example: with constructors (A, B) and (A), if B resolves to null the
                // two-parameter one is skipped and (A) is used; if no constructor can be filled,
                // the result is null.
                if (argumentos.All(a => a != null))
                    return construtor.Invoke(argumentos);
            }
            return null;
        }
    }
}
