/*
 * Tests the Nua2 quick EQ view model against the effects engine singleton: each switch and gain
 * must reach the engine, and the global default must reset the three effects only while the page
 * is shown.
 */
using NuaiiLib.Models;
using NuaiiLib.Properties;
using NuaiiLib.ViewModels;
using Prism.Regions;
using SYVITRA.Core;
using Xunit;

namespace NUAPro.Tests
{
    public class QuickEQTests : SettingsTest
    {
        private readonly ApplicationCommands _commands = new ApplicationCommands();
        private readonly RecordingRegionManager _regions = new RecordingRegionManager();
        /// <summary>
        /// Instance is one shared object whose state outlives each test, unlike the settings that
        /// the base class resets, so each test sets the states it checks.
        /// </summary>
        private readonly NahimicAPOModel _engine = NahimicAPOModel.Instance;

        [Fact]
        public void EachSwitchReachesTheEngineAndSetsItsText()
        {
            Nua2QuickEQViewModel quickEQ = new Nua2QuickEQViewModel(_commands, _regions);

            // Each setter writes the matching engine state and switches its label between ON and
            // OFF.
            quickEQ.IsNahimicbassBoostState = true;
            quickEQ.IsNahimicTrebleBoostState = true;
            quickEQ.IsNahimicvoiceClarityState = true;
            Assert.True(_engine.BassBoostState && _engine.TrebleBoostState && _engine.VoiceClarityState);
            Assert.Equal(new[] { "ON", "ON", "ON" }, new[] { quickEQ.BassBoostOnOff, quickEQ.TrebleBoostOnOff, quickEQ.ClarityOnOff });

            quickEQ.IsNahimicbassBoostState = false;
            quickEQ.IsNahimicTrebleBoostState = false;
            quickEQ.IsNahimicvoiceClarityState = false;
            Assert.False(_engine.BassBoostState || _engine.TrebleBoostState || _engine.VoiceClarityState);
            Assert.Equal(new[] { "OFF", "OFF", "OFF" }, new[] { quickEQ.BassBoostOnOff, quickEQ.TrebleBoostOnOff, quickEQ.ClarityOnOff });
        }

        [Fact]
        public void TheGlobalDefaultResetsTheThreeEffects()
        {
            Nua2QuickEQViewModel quickEQ = new Nua2QuickEQViewModel(_commands, _regions);
            quickEQ.IsNahimicbassBoostState = true;
            quickEQ.NahimicBassBoostGain = 80;
            quickEQ.IsNahimicTrebleBoostState = true;
            quickEQ.NahimicTrebleBoostGain = 70;
            quickEQ.IsNahimicvoiceClarityState = true;
            quickEQ.NahimicVoiceClarityGain = 60;

            // Default turns all three effects off and puts the gains back to 50, 33 and 33,
            // whatever gains were set before.
            _commands.DefaultCommand.Execute(null);

            Assert.False(_engine.BassBoostState || _engine.TrebleBoostState || _engine.VoiceClarityState);
            Assert.Equal(new[] { 50f, 33f, 33f }, new[] { _engine.BassBoostGain, _engine.TrebleBoostGain, _engine.VoiceClarityGain });
        }

        [Fact]
        public void DefaultLeavesTheEffectsAloneWhileThePageIsAway()
        {
            Nua2QuickEQViewModel quickEQ = new Nua2QuickEQViewModel(_commands, _regions);
            quickEQ.IsNahimicbassBoostState = true;
            // Leaving the page unhooks it from the global default, so bass boost stays on.
            quickEQ.OnNavigatedFrom(new NavigationContext(null));

            _commands.DefaultCommand.Execute(null);

            Assert.True(_engine.BassBoostState);
        }

        [Fact]
        public void TheSwitchOpensAudioEQ()
        {
            Nua2QuickEQViewModel quickEQ = new Nua2QuickEQViewModel(_commands, _regions);

            // The AudioEQ switch opens the full EQ page in MainRegion and stores EQQuick as false,
            // the setting the main page reads to pick its EQ page.
            quickEQ.NavigateCommand.Execute("AudioEQ");

            Assert.Equal("MainRegion/Nua2AudioEQ", _regions.Requests[0]);
            Assert.False(Settings.Default.EQQuick);
        }
    }
}
