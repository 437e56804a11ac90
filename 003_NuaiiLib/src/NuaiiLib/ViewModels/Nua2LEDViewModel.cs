using System.Collections.Generic;
using NuaiiLib.Models;
using NuaiiLib.Properties;
using Prism.Mvvm;
using Prism.Regions;

namespace NuaiiLib.ViewModels
{
    public class Nua2LEDViewModel : BindableBase, INavigationAware
    {
        private readonly IRegionManager _regionManager;

        #region LED Zone
        // Zones as the LED mode view models index them: 0 all linked, 1 logo, 2 bar 1, 3 bar 2.
        private const int _zoneLinked = 0;
        private const int _zoneLogo = 1;
        private const int _zoneBar1 = 2;
        private const int _zoneBar2 = 3;
        private const int _modeSlots = 18;

        /// <summary>
        /// The LED modes: each is the view Nua2 + name in LED_Mode_Region.
        /// </summary>
        public List<string> LedModes { get; } = new List<string>
        {
            "Off", "StaticOn", "Pulse", "Breathing", "Sonic", "Firework",
            "RainbowWave", "Wave", "Star", "Lighting", "LightningWave"
        };

        private int _logoMode = Settings.Default.LED_Logo;
        public int LogoMode
        {
            get { return _logoMode; }
            set
            {
                SetProperty(ref _logoMode, value);
                SelectMode(_zoneLogo, value);
            }
        }

        private int _bar1Mode = Settings.Default.LED_Bar1;
        public int Bar1Mode
        {
            get { return _bar1Mode; }
            set
            {
                SetProperty(ref _bar1Mode, value);
                SelectMode(_zoneBar1, value);
            }
        }

        private int _bar2Mode = Settings.Default.LED_Bar2;
        public int Bar2Mode
        {
            get { return _bar2Mode; }
            set
            {
                SetProperty(ref _bar2Mode, value);
                SelectMode(_zoneBar2, value);
            }
        }

        private bool _isLEDLink = Settings.Default.LED_Link;
        public bool IsLEDLink
        {
            get { return _isLEDLink; }
            set
            {
                SetProperty(ref _isLEDLink, value);
                Settings.Default.LED_Link = value;
                SelectMode(_zoneLogo, _logoMode);
            }
        }
        #endregion

        public Nua2LEDViewModel(IRegionManager regionManager)
        {
            _regionManager = regionManager;

            if (Settings.Default.LED_mode == null)
            {
                LedProfile ledProfile = new LedProfile();
                ledProfile.Items = new List<LedZone>();
                for (int zone = _zoneLinked; zone <= _zoneBar2; zone++)
                {
                    LedZone ledZone = new LedZone();
                    ledZone.Zone = zone;
                    ledZone.Items = new List<LEDModeProfile>();
                    for (int mode = 0; mode < _modeSlots; mode++)
                    {
                        LEDModeProfile modeProfile = new LEDModeProfile();
                        modeProfile._zoneSel = -1;
                        ledZone.Items.Add(modeProfile);
                    }
                    ledProfile.Items.Add(ledZone);
                }
                Settings.Default.LED_mode = ledProfile;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Keeps the mode chosen for the zone (for all three while linked) and shows its page.
        /// </summary>
        private void SelectMode(int zone, int mode)
        {
            if (_isLEDLink)
            {
                zone = _zoneLinked;
                _logoMode = _bar1Mode = _bar2Mode = mode;
                RaisePropertyChanged("LogoMode");
                RaisePropertyChanged("Bar1Mode");
                RaisePropertyChanged("Bar2Mode");
            }
            Settings.Default.LED_Logo = _logoMode;
            Settings.Default.LED_Bar1 = _bar1Mode;
            Settings.Default.LED_Bar2 = _bar2Mode;
            Settings.Default.Save();

            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("LedZone", zone);
            _regionManager.RequestNavigate("LED_Mode_Region", "Nua2" + LedModes[mode], navigationParameters);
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
            SelectMode(_zoneLogo, _logoMode);
        }
    }
}
