/*
 * xUnit tests of the audio EQ view model. Each test builds the view model with fresh commands and
 * a recording region manager, calls OnNavigatedTo, and then moves bands or manages named profiles.
 * Results are checked in three places: the view model, the shared equalizer engine read through a
 * new NahimicEQModel, and Settings.Default.EQ_mode, often after Reload so that what was saved is
 * what gets checked.
 */
using System.Collections.Generic;
using NuaiiLib.Models;
using NuaiiLib.Properties;
using NuaiiLib.ViewModels;
using Prism.Regions;
using SYVITRA.Core;
using Xunit;

namespace NUAPro.Tests
{
    public class AudioEQTests : SettingsTest
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own composite
        /// commands and an empty request record.
        /// </summary>
        private readonly ApplicationCommands _commands = new ApplicationCommands();
        private readonly RecordingRegionManager _regions = new RecordingRegionManager();

        private Nua2AudioEQViewModel ShownAudioEQ()
        {
            Nua2AudioEQViewModel audioEQ = new Nua2AudioEQViewModel(_commands, _regions);
            // Calling OnNavigatedTo plays the region showing the page. Some set-up, such as
            // creating the default profile, happens only then.
            audioEQ.OnNavigatedTo(new NavigationContext(null));
            return audioEQ;
        }

        [Fact]
        public void FirstStartCreatesTheDefaultProfile()
        {
            Nua2AudioEQViewModel audioEQ = ShownAudioEQ();

            NahimicEQProfile saved = Settings.Default.EQ_mode;
            // Expected shape: seven groups, with group 0 holding one profile and groups 1 to 6
            // empty and named Customer1 to Customer6.
            Assert.Equal(7, saved.Items.Count);
            Assert.Single(saved.Items[0].Items);
            Assert.Equal(new[] { "Customer1", "Customer2", "Customer3", "Customer4", "Customer5", "Customer6" },
                saved.Items.GetRange(1, 6).ConvertAll(group => group.groupname));
            Assert.All(saved.Items.GetRange(1, 6), group => Assert.Empty(group.Items));
            Assert.Equal("Customer6", audioEQ.Groupname6);
        }

        [Fact]
        public void MovingABandReachesTheEngineAndIsSaved()
        {
            Nua2AudioEQViewModel audioEQ = ShownAudioEQ();

            audioEQ.Eq1KHz = -3;
            audioEQ.Eq16KHz = 4;

            // A slider value of -3 is expected to reach the engine as -3.2, and 4 as 4.2, compared
            // to three decimal places.
            Assert.Equal(-3.2f, new NahimicEQModel().EQ1kHz, 3);
            Assert.Equal(4.2f, new NahimicEQModel().EQ16kHz, 3);
            // Reload rereads the stored settings, so the checks below prove the values were saved
            // and not only held in memory.
            Settings.Default.Reload();
            EQAppSetting saved = Settings.Default.EQ_mode.Items[0].Items[0];
            Assert.Equal(-3, saved._1KHz);
            Assert.Equal(4, saved._16KHz);

            // A group with no profile takes the move and has nothing to keep it in.
            audioEQ.NavigateCommand.Execute("3");
            // Group 3 has no profile, so the band still moves in the view model while the saved
            // group stays empty.
            audioEQ.Eq31Hz = 2;
            Assert.Equal(2, audioEQ.Eq31Hz);
            Assert.Empty(Settings.Default.EQ_mode.Items[3].Items);
        }

        [Fact]
        public void AProfileNamedInAGroupIsAddedAndDeleted()
        {
            Nua2AudioEQViewModel audioEQ = ShownAudioEQ();
            audioEQ.Eq62Hz = 5;

            audioEQ.NavigateCommand.Execute("2");
            // Selecting group 2 lights its button and offers Add, but not Delete, because the
            // group has no profile yet.
            Assert.True(audioEQ.IsCustBtn2);
            Assert.True(audioEQ.IsAddProFileIcon);
            Assert.False(audioEQ.IsDelProFileIcon);

            audioEQ.EditEQAppName = "Game";
            audioEQ.CmdSaveProFile.Execute(null);
            Assert.Equal(new List<string> { "Game" }, audioEQ.IndexName);
            Assert.Equal(0, audioEQ.SelectIndex);
            Assert.True(audioEQ.IsDelProFileIcon);
            EQAppSetting saved = Settings.Default.EQ_mode.Items[2].Items[0];
            Assert.Equal("Game", saved.appname);
            // The new profile takes the band values on screen, here 62 Hz at 5, not zeros.
            Assert.Equal(5, saved._62Hz);

            audioEQ.CmdDelProFile.Execute(null);
            Assert.Empty(audioEQ.IndexName);
            Assert.Empty(Settings.Default.EQ_mode.Items[2].Items);
            Assert.False(audioEQ.IsDelProFileIcon);
        }

        [Fact]
        public void AGroupTakesFiveProfiles()
        {
            Nua2AudioEQViewModel audioEQ = ShownAudioEQ();
            audioEQ.NavigateCommand.Execute("1");

            for (int i = 1; i <= 5; i++)
            {
                Assert.True(audioEQ.IsAddProFileIcon);
                audioEQ.EditEQAppName = "Profile" + i;
                audioEQ.CmdSaveProFile.Execute(null);
            }

            // After five saves, Add is no longer offered. Leaving the group and coming back keeps
            // it off, so the limit follows the group's saved profiles.
            Assert.False(audioEQ.IsAddProFileIcon);
            Assert.Equal(5, audioEQ.IndexName.Count);
            audioEQ.NavigateCommand.Execute("4");
            audioEQ.NavigateCommand.Execute("1");
            Assert.False(audioEQ.IsAddProFileIcon);
        }

        [Fact]
        public void AGroupsSavedProfileIsSelectedAgain()
        {
            Nua2AudioEQViewModel audioEQ = ShownAudioEQ();
            // The bound ListView selects nothing when its list is replaced.
            audioEQ.PropertyChanged += (sender, e) =>
            {
                // Because the handler resets the selection on every list change, the later index 1
                // can only come from the view model choosing the saved profile after it replaces
                // the list.
                if (e.PropertyName == nameof(audioEQ.IndexName))
                    audioEQ.SelectIndex = -1;
            };
            audioEQ.NavigateCommand.Execute("2");
            foreach (string name in new[] { "Music", "Voice" })
            {
                audioEQ.EditEQAppName = name;
                audioEQ.CmdSaveProFile.Execute(null);
            }
            audioEQ.Eq125Hz = 3;

            audioEQ.NavigateCommand.Execute("1");
            audioEQ.NavigateCommand.Execute("2");
            // Voice, the second profile saved and the one selected when 125 Hz was moved, is
            // selected again with its value 3.
            Assert.Equal(1, audioEQ.SelectIndex);
            Assert.Equal(3, audioEQ.Eq125Hz);

            Settings.Default.Reload();
            // A new view model built after Reload must restore the last group, the selected
            // profile and its bands from the settings alone.
            Nua2AudioEQViewModel restarted = ShownAudioEQ();
            Assert.Equal(2, restarted.Group);
            Assert.Equal(1, restarted.SelectIndex);
            Assert.Equal(3, restarted.Eq125Hz);
            restarted.Eq2KHz = -2;
            Settings.Default.Reload();
            // The edit is saved into Voice at index 1, while Music at index 0 keeps 0.
            Assert.Equal(-2, Settings.Default.EQ_mode.Items[2].Items[1]._2KHz);
            Assert.Equal(0, Settings.Default.EQ_mode.Items[2].Items[0]._2KHz);
        }

        [Fact]
        public void ApplySavesTheNamedProfileOnlyWhenItHasAName()
        {
            Nua2AudioEQViewModel audioEQ = ShownAudioEQ();
            audioEQ.NavigateCommand.Execute("3");

            audioEQ.EditEQAppName = "";
            // ApplyCommand is the shared composite, so executing it reaches the view model
            // registered with it. An empty name saves nothing.
            _commands.ApplyCommand.Execute(null);
            Assert.Empty(Settings.Default.EQ_mode.Items[3].Items);

            audioEQ.EditEQAppName = "Movie";
            _commands.ApplyCommand.Execute(null);
            Assert.Equal("Movie", Settings.Default.EQ_mode.Items[3].Items[0].appname);
        }

        [Fact]
        public void DefaultPutsTheBandsBackToZero()
        {
            Nua2AudioEQViewModel audioEQ = ShownAudioEQ();
            audioEQ.Eq31Hz = 6;
            audioEQ.Eq4KHz = -6;

            // Default reaches the view model through the shared composite. It must zero the
            // screen, the engine and the saved profile.
            _commands.DefaultCommand.Execute(null);

            Assert.Equal(0, audioEQ.Eq31Hz);
            Assert.Equal(0, audioEQ.Eq4KHz);
            Assert.Equal(0f, new NahimicEQModel().EQ31Hz);
            Assert.Equal(0f, new NahimicEQModel().EQ4kHz);
            Assert.Equal(0, Settings.Default.EQ_mode.Items[0].Items[0]._31Hz);
        }

        [Fact]
        public void TheSwitchBackOpensQuickEQ()
        {
            Nua2AudioEQViewModel audioEQ = ShownAudioEQ();
            // Cleared first, so the check below shows that the navigation itself turned EQQuick
            // on.
            Settings.Default.EQQuick = false;

            audioEQ.NavigateCommand.Execute("AudioQuickEQ");

            // Each recorded request reads region/view. The quick EQ page opens in MainRegion, not
            // in the content region.
            Assert.Equal("MainRegion/Nua2QuickEQ", _regions.Requests[0]);
            Assert.True(Settings.Default.EQQuick);
        }
    }
}
