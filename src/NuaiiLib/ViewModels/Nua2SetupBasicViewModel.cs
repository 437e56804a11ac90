/*
 * Backs the basic setup page. It shows the firmware version, read once from the shared
 * ThesyconModel, and a start-minimized option stored in application settings. When a Default=true
 * navigation parameter arrives, Default turns that option off and saves it.
 */
using NuaiiLib.Models;
using SYVITRA.Core;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

namespace NuaiiLib.ViewModels
{
    public class Nua2SetupBasicViewModel : BindableBase, INavigationAware
    {
        ThesyconModel thesycon = ThesyconModel.Instance;

        private IApplicationCommands _applicationCommands;
        private readonly IRegionManager _regionManager;

        #region "FW, HW" Setting
        private string fwVersion = "v0.0";
        public string FwVersion
        {
            get { return fwVersion; }
            set
            {
                SetProperty(ref fwVersion, value);
            }
        }

        private bool _isStartMinimized = Properties.Settings.Default.General_StartMinimized;
        public bool IsStartMinimized
        {
            get
            {
                // Re-read from settings on every get, so the view reflects the saved value even if
                // settings were changed elsewhere.
                _isStartMinimized = Properties.Settings.Default.General_StartMinimized;
                return _isStartMinimized;
            }
            set
            {
                SetProperty(ref _isStartMinimized, value);

                //window state setting for next time startup
                Properties.Settings.Default.General_StartMinimized = value;
                Properties.Settings.Default.Save();
            }
        }
        #endregion

        public Nua2SetupBasicViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager)
        {
            _regionManager = regionManager;

            _applicationCommands = applicationCommands;

            // The bits above the low 8 go before the dot and the low byte after it; for example, a
            // value of 0x0203 gives v2.3.
            FwVersion = "v" + (thesycon.FwVersion >> 8).ToString() + '.' + (thesycon.FwVersion & 0xFF).ToString();



        }

        private void Default()
        {
            // The setter already saves false; the explicit change notification afterwards makes
            // the view re-read the setting through the getter.
            IsStartMinimized = false;
            Properties.Settings.Default.General_StartMinimized = false;
            Properties.Settings.Default.Save();

            RaisePropertyChanged("IsStartMinimized");
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Only a Default=true parameter, sent by the setup view's Default command, resets the
            // option; plain navigations leave it unchanged.
            object oStr = navigationContext.Parameters["Default"];
            if (oStr != null)
            {
                bool bDefault = (bool)oStr;
                if (bDefault == true)
                {
                    Default();
                }
            }
        }
    }
}
