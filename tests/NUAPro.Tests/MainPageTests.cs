/*
 * Drives the Nua2 main view model through the shared event aggregator's MessageSentEvent and
 * through its NavigateCommand, checking which flags change and which pages are requested in
 * MainRegion.
 */
using NuaiiLib.Properties;
using NuaiiLib.ViewModels;
using Prism.Events;
using Prism.Regions;
using SYVITRA.Core;
using SYVITRA.Core.Events;
using Xunit;

namespace NUAPro.Tests
{
    public class MainPageTests : SettingsTest
    {
        private readonly ApplicationCommands _commands = new ApplicationCommands();
        private readonly RecordingRegionManager _regions = new RecordingRegionManager();
        private readonly EventAggregator _events = new EventAggregator();

        /// <summary>
        /// Builds the view model, shows it once, then clears the log so each test sees only the
        /// requests its own steps cause.
        /// </summary>
        private Nua2MainViewModel ShownMain()
        {
            Nua2MainViewModel main = new Nua2MainViewModel(_commands, _regions, _events);
            main.OnNavigatedTo(new NavigationContext(null));
            _regions.Requests.Clear();
            _regions.Parameters.Clear();
            return main;
        }

        [Fact]
        public void NahimicDisabledTurnsTheEQPageOff()
        {
            Nua2MainViewModel main = ShownMain();

            _events.GetEvent<MessageSentEvent>().Publish("NAHIMICDISABLE");

            Assert.False(main.IsNahimicSDKReady);
            Assert.False(main.IsSelectAudioDevicePage);
            Assert.Empty(_regions.Requests);
        }

        [Fact]
        public void DevicesOffForceTheDevicePageUntilTheyComeBack()
        {
            Nua2MainViewModel main = ShownMain();

            // A devices-off message forces the device page at once; the matching DISABLE message
            // sets IsSelectAudioDevicePage back to true.
            _events.GetEvent<MessageSentEvent>().Publish("ASIODSD");
            Assert.False(main.IsSelectAudioDevicePage);
            Assert.False(main.IsSelectAudioDevicePage);
            Assert.Equal(new[] { "MainRegion/Nua2Device" }, _regions.Requests);

            _events.GetEvent<MessageSentEvent>().Publish("ASIODSDDISABLE");
            Assert.True(main.IsSelectAudioDevicePage);
        }

        [Fact]
        public void TheSwitchAlternatesBetweenTheDeviceAndTheSavedEQPage()
        {
            Nua2MainViewModel main = ShownMain();
            Settings.Default.EQQuick = false;

            // With EQQuick off, the first press opens the full EQ page and the second the device
            // page; after EQQuick turns on, the next press opens the quick EQ page, so the saved
            // setting picks which EQ page the switch returns to.
            main.NavigateCommand.Execute("AudioControl");
            main.NavigateCommand.Execute("AudioControl");
            Settings.Default.EQQuick = true;
            main.NavigateCommand.Execute("AudioControl");

            Assert.Equal(new[] { "MainRegion/Nua2AudioEQ", "MainRegion/Nua2Device", "MainRegion/Nua2QuickEQ" }, _regions.Requests);
        }

        [Fact]
        public void TheGlobalDefaultReopensTheShownPageWithDefault()
        {
            Nua2MainViewModel main = ShownMain();
            main.NavigateCommand.Execute("AudioControl");
            _regions.Requests.Clear();
            _regions.Parameters.Clear();

            // The global default requests the page last shown again, adding a Default parameter
            // set to true.
            _commands.DefaultCommand.Execute(null);

            Assert.Equal("MainRegion/Nua2QuickEQ", _regions.Requests[0]);
            Assert.Equal(true, _regions.Parameters[0]["Default"]);
        }
    }
}
