using Unity;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Xunit;

// The container is one static instance, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lordatix.Tests
{
    /// <summary>
    /// What every test starts with: fresh settings in the container, and raw device values.
    /// </summary>
    internal static class TestSupport
    {
        public static SystemSettings NewSettings()
        {
            var settings = new SystemSettings();
            InstanceManager.Container.RegisterInstance<ISystemSettings>(settings);
            return settings;
        }

        public static ParameterRawData Raw(ParameterNames name, int value)
        {
            return new ParameterRawData(name, value.ToRaw());
        }

        public static ParameterRawData Raw(ParameterNames name, uint value)
        {
            return new ParameterRawData(name, value.ToRaw());
        }
    }
}
