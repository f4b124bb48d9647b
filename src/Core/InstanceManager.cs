using Unity;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Holds the application's one dependency container.
    /// </summary>
    public static class InstanceManager
    {
        private static readonly IUnityContainer container = new UnityContainer();

        /// <summary>
        /// The container; the start registers ISystemSettings in it.
        /// </summary>
        public static IUnityContainer Container
        {
            get { return container; }
        }
    }
}
