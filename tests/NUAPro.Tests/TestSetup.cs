using System.Collections.Generic;
using NuaiiLib.Properties;
using Prism.Regions;
using Xunit;

// The view models share the settings and the one effects engine: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NUAPro.Tests
{
    /// <summary>
    /// Each test starts from empty settings.
    /// </summary>
    public abstract class SettingsTest
    {
        protected SettingsTest()
        {
            // Reset puts every setting back to its default. The engine gains are static and are
            // not reset here.
            Settings.Default.Reset();
        }
    }

    /// <summary>
    /// Records the navigation requests that a view model makes.
    /// </summary>
    public class RecordingRegionManager : IRegionManager
    {
        public List<string> Requests { get; } = new List<string>();

        public List<NavigationParameters> Parameters { get; } = new List<NavigationParameters>();

        public void RequestNavigate(string regionName, string source)
        {
            // Records null parameters, so that Parameters stays index-aligned with Requests.
            RequestNavigate(regionName, source, null);
        }

        public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
        {
            // The tests compare requests as "region/source".
            Requests.Add(regionName + "/" + source);
            Parameters.Add(navigationParameters);
        }
    }
}
