/*
 * Hosts the setup page and switches its SetupRegion between the basic and advanced sub-pages.
 * _isSetupBasic records which one is shown. The navigate command toggles it, and arriving on the
 * page shows the recorded sub-page. The shared Default command forwards a Default=true parameter
 * to that sub-page, which then resets its own settings. Leaving the page puts the basic sub-page
 * in the region without changing the recorded choice.
 */
using SYVITRA.Core;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace NuaiiLib.ViewModels
{
    public class Nua2SetupViewModel : BindableBase, INavigationAware
    {
        private IApplicationCommands _applicationCommands;
        private readonly IRegionManager _regionManager;

        public Nua2SetupViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager)
        {
            _regionManager = regionManager;

            NavigateCommand = new DelegateCommand<string>(Navigate);

            _applicationCommands = applicationCommands;

            DefaultCommand = new DelegateCommand(Default);
            _applicationCommands.DefaultCommand.RegisterCommand(DefaultCommand);
        }

        public DelegateCommand<string> NavigateCommand { get; private set; }
        private void Navigate(string navigatePath)
        {
            // Only Nua2SetupControl is handled; each press swaps to the other sub-page and flips
            // the flag. Any other path does nothing.
            switch (navigatePath)
            {
                case "Nua2SetupControl":

                    if (_isSetupBasic)
                    {
                        _isSetupBasic = false;
                        _regionManager.RequestNavigate("SetupRegion", "Nua2SetupAdvanced");
                    }
                    else
                    {
                        _isSetupBasic = true;
                        _regionManager.RequestNavigate("SetupRegion", "Nua2SetupBasic");
                    }
                    break;
            }
            return;
        }

        public DelegateCommand DefaultCommand { get; private set; }
        private void Default()
        {
            // Acts only while this page is shown, since the composite Default command reaches
            // every view model registered with it.
            if (IsNua2Setup)
            {
                if (_isSetupBasic)
                {
                    // Navigate to Main.
                    NavigationParameters navigationParameters = new NavigationParameters();

                    // Default Setting
                    navigationParameters.Add("Default", true);
                    _regionManager.RequestNavigate("SetupRegion", "Nua2SetupBasic", navigationParameters);
                }
                else
                {
                    // Navigate to Main.
                    NavigationParameters navigationParameters = new NavigationParameters();

                    // Default Setting
                    navigationParameters.Add("Default", true);
                    _regionManager.RequestNavigate("SetupRegion", "Nua2SetupAdvanced", navigationParameters);
                }
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Swapping SetupRegion to the basic page makes the advanced page's OnNavigatedFrom
            // run, which stops its polling timer. _isSetupBasic is left unchanged, so
            // OnNavigatedTo restores the advanced page if it was the last one chosen.
            _regionManager.RequestNavigate("SetupRegion", "Nua2SetupBasic");

            IsNua2Setup = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsNua2Setup = true;

            if (_isSetupBasic)
            {
                _regionManager.RequestNavigate("SetupRegion", "Nua2SetupBasic");

            }
            else
            {
                _regionManager.RequestNavigate("SetupRegion", "Nua2SetupAdvanced");
            }
        }
        private bool isNua2Setup;
        /// <summary>
        /// Starts true, so the basic sub-page is shown first and the first toggle goes to the
        /// advanced page.
        /// </summary>
        private bool _isSetupBasic = true;

        public bool IsNua2Setup
        {
            get { return isNua2Setup; }
            set { SetProperty(ref isNua2Setup, value); }

        }

    }
}
