// Stand-in for Prism.Unity's container extension: hands the container's work to the Unity package.
using System;
using Unity;
using Unity.Lifetime;

namespace Prism.Ioc
{
    /// <summary>
    /// Passes registrations and resolution to one UnityContainer. Singletons get a
    /// container-controlled lifetime.
    /// </summary>
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterType(typeof(TFrom), typeof(TTo), null, new ContainerControlledLifetimeManager());
        }

        public void RegisterForNavigation<TView>()
        {
            _container.RegisterType(typeof(object), typeof(TView), typeof(TView).Name);
        }

        public object Resolve(Type type)
        {
            return _container.Resolve(type, null);
        }

        public object Resolve(Type type, string name)
        {
            return _container.Resolve(type, name);
        }

        public bool IsRegistered(Type type, string name)
        {
            return _container.IsRegistered(type, name);
        }
    }
}
