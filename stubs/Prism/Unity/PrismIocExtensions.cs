// Stand-in for Prism (not served): Prism.Unity's GetContainer(), the Unity container behind the Prism abstraction.
using Prism.Ioc;
using Unity;
using Prism.Unity.Ioc;

namespace Prism.Unity
{
    public static class PrismIocExtensions
    {
        public static IUnityContainer GetContainer(this IContainerRegistry registry) => ((UnityContainerExtension)registry).Instance;

        public static IUnityContainer GetContainer(this IContainerProvider provider) => ((UnityContainerExtension)provider).Instance;
    }
}
