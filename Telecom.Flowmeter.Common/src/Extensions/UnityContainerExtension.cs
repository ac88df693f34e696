/*
 * Keeps one Unity container in a static field that each new instance overwrites, so an instance
 * must be constructed before GetContainer or GetService is used.
 */
using Unity;
using Unity.Resolution;

namespace Telecom.Flowmeter.Common.Extensions
{
    public class UnityContainerExtension
    {
        private static IUnityContainer _container;

        public UnityContainerExtension(IUnityContainer container)
        {
            _container = container;
        }

        public static IUnityContainer GetContainer()
        {
            return _container;
        }

        public static T GetService<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
