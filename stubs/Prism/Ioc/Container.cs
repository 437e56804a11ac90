// Stand-in for Prism's container abstractions (Prism.Ioc), written from NUAPro's callers.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);

        bool IsRegistered(Type type, string name);
    }

    public interface IContainerRegistry
    {
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        /// <summary>
        /// Registers the view for region navigation under its class name.
        /// </summary>
        void RegisterForNavigation<TView>();
    }

    /// <summary>
    /// The application's container, set once at start.
    /// </summary>
    public static class ContainerLocator
    {
        public static IContainerProvider Container { get; private set; }

        public static void SetContainerExtension(IContainerProvider container)
        {
            Container = container;
        }
    }
}
