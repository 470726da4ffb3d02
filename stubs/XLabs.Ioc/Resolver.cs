// Stand-in for the XLabs.Ioc library (not served by any registry): the static Resolver the app
// calls, handing every request on to the resolver the app plugs in (its ContainerAdapter).
using System;

namespace XLabs.Ioc
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;

        object Resolve(Type type);
    }

    public static class Resolver
    {
        private static IResolver resolver;

        public static void SetResolver(IResolver resolver)
        {
            Resolver.resolver = resolver;
        }

        public static T Resolve<T>() where T : class
        {
            if (resolver == null)
                throw new InvalidOperationException("No resolver set.");
            return resolver.Resolve<T>();
        }
    }
}
