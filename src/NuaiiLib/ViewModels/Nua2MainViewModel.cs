/*
 * Hosts the main page and decides what fills MainRegion: the device page (Nua2Device) or one of
 * two EQ pages, picked by the saved EQQuick setting. The static bSelectAudioDevicePage records
 * which side is showing. The AudioControl navigate command uses it to toggle between the two
 * sides, and the shared Default command uses it to re-send the current page with a Default=true
 * parameter. Messages from the event aggregator can force the device page or mark the Nahimic SDK
 * as not ready. The navigation callbacks set IsNua2MainViewModel so that Default acts only while
 * this view is shown.
 */
using NuaiiLib.Models;
using NuaiiLib.Properties;
using SYVITRA.Core;
using SYVITRA.Core.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;

namespace NuaiiLib.ViewModels
{
    public class Nua2MainViewModel : BindableBase, INavigationAware
    {
        private IApplicationCommands _applicationCommands;
        private readonly IRegionManager _regionManager;
        private IEventAggregator _eanua2MainVM;

        private bool _isEQQuick = true;
        private bool _isnahimicSDKReady = true;
        private bool _isSelectAudioDevicePage = true;
        private bool _isNahimicSDK = true;
        private bool isNua2MainViewModel = true;
        /// <summary>
        /// Static, so every instance shares it. True means the device page is current and the next
        /// AudioControl press goes to an EQ page. OnNavigatedTo and the IsSelectAudioDevicePage
        /// setter set it back to true.
        /// </summary>
        private static bool bSelectAudioDevicePage = true;

        public Nua2MainViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager, IEventAggregator ea)
        {
            _regionManager = regionManager;

            NavigateCommand = new DelegateCommand<string>(Navigate);

            // EQ default quick or audio EQ view.
            _isEQQuick = Settings.Default.EQQuick;

            _applicationCommands = applicationCommands;

            DefaultCommand = new DelegateCommand(Default);
            // The composite Default command reaches every view model registered with it, so
            // Default checks IsNua2MainViewModel and acts only when this view is the active one.
            _applicationCommands.DefaultCommand.RegisterCommand(DefaultCommand);

            ApplyCommand = new DelegateCommand(Apply);
            _applicationCommands.ApplyCommand.RegisterCommand(ApplyCommand);

            _eanua2MainVM = ea;
            _eanua2MainVM.GetEvent<MessageSentEvent>().Subscribe(MessageReceived);
        }

        // Should device be canged or EQ be changed
        private void MessageReceived(string message)
        {
            // ASIODSD drops the select flag to false, which through the setter navigates
            // MainRegion to Nua2Device. ASIODSDDISABLE only raises the flag again and does not
            // navigate. Any other string changes nothing.
            if (message == "ASIODSD")
            {
                IsSelectAudioDevicePage = false;
            }

            if (message == "ASIODSDDISABLE")
            {
                IsSelectAudioDevicePage = true;
            }

            // Order matters here: IsNahimicSDKReady goes false first, so the
            // IsSelectAudioDevicePage setter skips navigating to Nua2Device but still sets
            // bSelectAudioDevicePage to true.
            if (message == "NAHIMICDISABLE")
            {
                IsNahimicSDKReady = false;
                IsSelectAudioDevicePage = false;
            }
        }

        public bool IsNahimicSDKReady
        {
            get { return _isnahimicSDKReady; }
            set { SetProperty(ref _isnahimicSDKReady, value); }

        }

        public bool IsSelectAudioDevicePage
        {
            get
            {
                // While the SDK is not ready the backing field is forced to false on every read,
                // so bindings see false whatever was last set.
                if (!IsNahimicSDKReady)
                {
                    _isSelectAudioDevicePage = false;
                }

                return _isSelectAudioDevicePage;
            }
            set
            {
                // SetProperty returns false when the value is unchanged, so the block runs only on
                // a change from true to false. Setting true never navigates.
                if (SetProperty(ref _isSelectAudioDevicePage, value) && !_isSelectAudioDevicePage)
                {
                    // Navigate to Device page.
                    if (IsNahimicSDKReady)
                    {
                        _regionManager.RequestNavigate("MainRegion", "Nua2Device");
                    }

                    // Marks the device page as current so that the next AudioControl press goes to
                    // an EQ page.
                    bSelectAudioDevicePage = true;
                }
            }
        }

        public bool IsNahimicSDK
        {
            get { return _isNahimicSDK; }
            set { SetProperty(ref _isNahimicSDK, value); }

        }

        public DelegateCommand DefaultCommand { get; private set; }
        private void Default()
        {
            if (IsNua2MainViewModel)
            {
                Console.WriteLine("Nua2MainViewModel : DefaultCommand");

                // Navigate to Main.
                NavigationParameters navigationParameters = new NavigationParameters();

                // Default Setting
                navigationParameters.Add("Default", true);

                // Re-read here because the quick EQ page saves EQQuick=false when its Audio EQ
                // button is used, so the cached value may be stale.
                _isEQQuick = Settings.Default.EQQuick;
                // The Default parameter goes to whichever page is current; pages that check for it
                // in OnNavigatedTo reset their own settings.
                if (bSelectAudioDevicePage)
                {
                    // Navigate to default page.
                    _regionManager.RequestNavigate("MainRegion", "Nua2Device", navigationParameters);
                }
                else
                {
                    if (_isEQQuick)
                    {
                        // Navigate to default page.
                        _regionManager.RequestNavigate("MainRegion", "Nua2QuickEQ", navigationParameters);
                    }
                    else
                    {
                        // Navigate to default page.
                        _regionManager.RequestNavigate("MainRegion", "Nua2AudioEQ", navigationParameters);
                    }
                }


            }

        }

        public DelegateCommand ApplyCommand { get; private set; }
        private void Apply()
        {
        }

        public DelegateCommand<string> NavigateCommand { get; private set; }
        private void Navigate(string navigatePath)
        {
            // Only AudioControl is handled; any other path, including null, does nothing. Example:
            // with the flag true and EQQuick true, one press shows Nua2QuickEQ and clears the
            // flag, and a second press shows Nua2Device and sets it again.
            switch (navigatePath)
            {
                case "AudioControl":
                    _isEQQuick = Settings.Default.EQQuick;

                    if (bSelectAudioDevicePage)
                    {
                        // Navigate to Nua2QuickEQ page.
                        if (_isEQQuick)
                        {
                            _regionManager.RequestNavigate("MainRegion", "Nua2QuickEQ");
                        }
                        else
                        {
                            _regionManager.RequestNavigate("MainRegion", "Nua2AudioEQ");
                        }
                        bSelectAudioDevicePage = false;
                    }
                    else
                    {
                        bSelectAudioDevicePage = true;

                        // Navigate to Nua2Device page.
                        _regionManager.RequestNavigate("MainRegion", "Nua2Device");
                    }

                    break;
            }

            return;
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Clearing this stops the shared Default command from navigating MainRegion while
            // another view is shown.
            IsNua2MainViewModel = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsNua2MainViewModel = true;
            // Each arrival puts the device page back in MainRegion and resets the toggle to match.
            bSelectAudioDevicePage = true;
            _regionManager.RequestNavigate("MainRegion", "Nua2Device");
        }


        public bool IsNua2MainViewModel
        {
            get { return isNua2MainViewModel; }
            set { SetProperty(ref isNua2MainViewModel, value); }
        }
    }
}
