/*
 * Starts the application without a Prism bootstrapper. It builds the container, registers the
 * shared commands, event aggregator and region manager as singletons, shows the shell, and then
 * runs the NuaiiMod module's two setup steps by hand.
 */
using System.Windows;
using NuaiiLib;
using NuaiiLib.Models;
using NUAPro.Views;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using SYVITRA.Core;

namespace NUAPro
{
    /// <summary>
    /// The control panel: the container, the shell with the region Nua2ContentRegion, then the module NuaiiMod.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            UnityContainerExtension container = new UnityContainerExtension();
            // This is set before the first Resolve, so any code that gets the container through
            // ContainerLocator during startup gets this one.
            ContainerLocator.SetContainerExtension(container);
            container.RegisterSingleton<IApplicationCommands, ApplicationCommands>();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IRegionManager, RegionManager>();

            // Resolving through the container lets ShellViewModel receive the singleton commands
            // and region manager that were registered above.
            Shell shell = (Shell)container.Resolve(typeof(Shell));
            if (SetupModel.IsStartMinimized)
            {
                shell.WindowState = WindowState.Minimized;
            }
            shell.Show();

            // The module registers its types only after the shell is shown, so the shell's own
            // constructor cannot depend on them.
            IModule module = (IModule)container.Resolve(typeof(NuaiiMod));
            module.RegisterTypes(container);
            module.OnInitialized(container);
        }
    }
}
