/*
 * View model of the shell: it exposes the global commands for binding and turns a page name sent
 * by the view into a navigation request for the content region.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using SYVITRA.Core;

namespace NUAPro.ViewModels
{
    public class ShellViewModel : BindableBase
    {
        private readonly IRegionManager _regionManager;

        public ShellViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager)
        {
            ApplicationCommands = applicationCommands;
            _regionManager = regionManager;
            NavigateCommand = new DelegateCommand<string>(Navigate);
        }

        /// <summary>
        /// The global Default and Apply commands that the pages register with.
        /// </summary>
        public IApplicationCommands ApplicationCommands { get; private set; }

        public DelegateCommand<string> NavigateCommand { get; private set; }

        private void Navigate(string page)
        {
            // The page string is used as the view name, so it must match a view registered for
            // navigation, or the region shows nothing new.
            _regionManager.RequestNavigate("Nua2ContentRegion", page);
        }
    }
}
