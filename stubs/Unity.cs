// Stand-in for Unity 4's Microsoft.Practices.Unity namespace, which NuGet no longer serves for
// this framework: the files ask for Resolve<T> there, and this hands it on to Unity 5's container.
namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// Unity 4's Resolve extension, handed on to Unity 5.
    /// </summary>
    public static class UnityContainerExtensions
    {
        public static T Resolve<T>(this global::Unity.IUnityContainer container)
        {
            return global::Unity.UnityContainerExtensions.Resolve<T>(container);
        }
    }
}
