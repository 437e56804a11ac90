/*
 * Checks that the shell opens pages in Nua2ContentRegion and that its default command, built on
 * the same ApplicationCommands, runs the default of a quick EQ page that is still shown.
 */
using NuaiiLib.Models;
using NuaiiLib.ViewModels;
using NUAPro.ViewModels;
using SYVITRA.Core;
using Xunit;

namespace NUAPro.Tests
{
    public class ShellTests : SettingsTest
    {
        [Fact]
        public void TheShellOpensThePagesAndRunsTheirDefault()
        {
            ApplicationCommands commands = new ApplicationCommands();
            RecordingRegionManager regions = new RecordingRegionManager();
            ShellViewModel shell = new ShellViewModel(commands, regions);
            Nua2QuickEQViewModel quickEQ = new Nua2QuickEQViewModel(commands, regions);
            quickEQ.IsNahimicvoiceClarityState = true;

            shell.NavigateCommand.Execute("Nua2Setup");
            // The quick EQ page was never navigated away from, so its default still runs and turns
            // voice clarity off.
            shell.ApplicationCommands.DefaultCommand.Execute(null);

            Assert.Equal("Nua2ContentRegion/Nua2Setup", regions.Requests[0]);
            Assert.False(NahimicAPOModel.Instance.VoiceClarityState);
        }
    }
}
