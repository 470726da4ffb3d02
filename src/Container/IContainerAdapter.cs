namespace S9MobileViewApp.Container
{
    public interface IContainerAdapter
    {
        /// <summary>
        /// Registers the instance under T, replacing any earlier registration.
        /// </summary>
        void Register<T>(T instance) where T : class;

        /// <summary>
        /// T is built on its first resolve and the same instance is given after.
        /// </summary>
        void RegisterAsSingleton<T>() where T : class;
    }
}
