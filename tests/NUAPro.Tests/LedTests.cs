/*
 * Checks the Nua2 LED view model against the saved settings and a region manager that only records
 * navigation requests. As the LedZone parameters asserted below show, zone 0 stands for all three
 * zones while linked, 1 for the logo, 2 for bar 1 and 3 for bar 2. A mode choice must open that
 * mode's page under LED_Mode_Region and be stored.
 */
using NuaiiLib.Models;
using NuaiiLib.Properties;
using NuaiiLib.ViewModels;
using Prism.Regions;
using SYVITRA.Core;
using Xunit;

namespace NUAPro.Tests
{
    public class LedTests : SettingsTest
    {
        /// <summary>
        /// xUnit builds a new test class object for each test, so each test gets fresh commands and
        /// an empty request log, and the base constructor has already reset the settings.
        /// </summary>
        private readonly ApplicationCommands _commands = new ApplicationCommands();
        private readonly RecordingRegionManager _regions = new RecordingRegionManager();

        [Fact]
        public void FirstStartCreatesTheLedProfile()
        {
            new Nua2LEDViewModel(_commands, _regions);

            // Reload reads the stored settings back, so the asserts check what the constructor
            // saved rather than only its in-memory copy.
            Settings.Default.Reload();
            LedProfile saved = Settings.Default.LED_mode;
            Assert.Equal(new[] { 0, 1, 2, 3 }, saved.Items.ConvertAll(zone => zone.Zone));
            Assert.All(saved.Items, zone => Assert.Equal(18, zone.Items.Count));
            Assert.All(saved.Items, zone => Assert.All(zone.Items, mode => Assert.Equal(-1, mode._zoneSel)));
        }

        [Fact]
        public void AChoiceShowsThatModeForItsZoneAndIsKept()
        {
            Nua2LEDViewModel led = new Nua2LEDViewModel(_commands, _regions);
            // Unlinking already records one request, so the Pulse page is the second entry; the
            // linked test shows that construction alone records none.
            led.IsLEDLink = false;

            led.Bar1Mode = led.LedModes.IndexOf("Pulse");

            Assert.Equal("LED_Mode_Region/Nua2Pulse", _regions.Requests[1]);
            Assert.Equal(2, _regions.Parameters[1]["LedZone"]);
            // Pulse is at index 2 of LedModes, and only bar 1's stored mode takes it: the logo
            // setting stays at 4 and the link stays off.
            Assert.Equal(2, Settings.Default.LED_Bar1);
            Assert.Equal(4, Settings.Default.LED_Logo);
            Assert.False(Settings.Default.LED_Link);
        }

        [Fact]
        public void WhileLinkedOneModeDrivesAllThreeZones()
        {
            Nua2LEDViewModel led = new Nua2LEDViewModel(_commands, _regions);

            led.Bar2Mode = led.LedModes.IndexOf("Star");

            Assert.Equal("LED_Mode_Region/Nua2Star", _regions.Requests[0]);
            Assert.Equal(0, _regions.Parameters[0]["LedZone"]);
            // Bar 2's choice is copied to the logo and bar 1, in the view model and in all three
            // saved settings, with Star at index 8.
            Assert.Equal(new[] { 8, 8, 8 }, new[] { led.LogoMode, led.Bar1Mode, led.Bar2Mode });
            Assert.Equal(new[] { 8, 8, 8 }, new[] { Settings.Default.LED_Logo, Settings.Default.LED_Bar1, Settings.Default.LED_Bar2 });
        }

        [Fact]
        public void ThePageShowsTheSavedMode()
        {
            Settings.Default.LED_Link = false;
            Settings.Default.LED_Logo = 1;
            Nua2LEDViewModel led = new Nua2LEDViewModel(_commands, _regions);

            led.OnNavigatedTo(new NavigationContext(null));

            Assert.Equal("LED_Mode_Region/Nua2StaticOn", _regions.Requests[0]);
            Assert.Equal(1, _regions.Parameters[0]["LedZone"]);
        }

        [Fact]
        public void AZonesListShowsItsPageAndTheGlobalDefaultResetsIt()
        {
            Settings.Default.LED_Link = false;
            Settings.Default.LED_Bar2 = 3;
            Nua2LEDViewModel led = new Nua2LEDViewModel(_commands, _regions);
            led.OnNavigatedTo(new NavigationContext(null));

            led.ShowZone(3);
            _commands.DefaultCommand.Execute(null);

            Assert.Equal("LED_Mode_Region/Nua2Breathing", _regions.Requests[1]);
            Assert.Equal(3, _regions.Parameters[1]["LedZone"]);
            Assert.Equal("LED_Mode_Region/Nua2Breathing", _regions.Requests[2]);
            Assert.Equal(3, _regions.Parameters[2]["LedZone"]);
            Assert.Equal(true, _regions.Parameters[2]["Default"]);

            // Once navigated away, the page no longer answers the global default, so the count
            // stays at the three requests made before.
            led.OnNavigatedFrom(new NavigationContext(null));
            _commands.DefaultCommand.Execute(null);
            Assert.Equal(3, _regions.Requests.Count);
        }
    }
}
