/*
 * View model of the LED page. It keeps one mode index per zone (logo, bar 1, bar 2) in Settings
 * and can link the three zones. It shows the chosen mode's page in LED_Mode_Region. Each mode
 * setter and each arrival on the page goes through SelectMode, then ShowZone, then ShowMode. On
 * first start it seeds an empty per-zone, per-mode profile table. It answers the global Default
 * command only while it is the shown page.
 */
using System.Collections.Generic;
using NuaiiLib.Models;
using NuaiiLib.Properties;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using SYVITRA.Core;

namespace NuaiiLib.ViewModels
{
    public class Nua2LEDViewModel : BindableBase, INavigationAware
    {
        private readonly IRegionManager _regionManager;
        private readonly IApplicationCommands _applicationCommands;
        /// <summary>
        /// True between OnNavigatedTo and OnNavigatedFrom. Default checks it because the global
        /// command reaches every registered page.
        /// </summary>
        private bool _isNua2LED;

        #region LED Zone
        // Zones as the LED mode view models index them: 0 all linked, 1 logo, 2 bar 1, 3 bar 2.
        private const int _zoneLinked = 0;
        private const int _zoneLogo = 1;
        private const int _zoneBar1 = 2;
        private const int _zoneBar2 = 3;
        /// <summary>
        /// Mode slots per zone in the seeded profile table: 18, more than the 11 entries of
        /// LedModes.
        /// </summary>
        private const int _modeSlots = 18;
        /// <summary>
        /// Zone whose page ShowMode opens. It is zone 0 while linked.
        /// </summary>
        private int _shownZone = _zoneLogo;

        /// <summary>
        /// The LED modes: each is the view Nua2 + name in LED_Mode_Region.
        /// </summary>
        public List<string> LedModes { get; } = new List<string>
        {
            "Off", "StaticOn", "Pulse", "Breathing", "Sonic", "Firework",
            "RainbowWave", "Wave", "Star", "Lighting", "LightningWave"
        };

        /// <summary>
        /// The saved value is an index into LedModes. It must stay within 0 to 10, or the list
        /// lookup in ShowMode throws.
        /// </summary>
        private int _logoMode = Settings.Default.LED_Logo;
        public int LogoMode
        {
            get { return _logoMode; }
            set
            {
                SetProperty(ref _logoMode, value);
                // SelectMode runs even when SetProperty found no change. Re-picking the same mode
                // therefore still saves and reopens its page.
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
                // No Save here: SelectMode just below calls Save, which persists the link flag
                // with the modes.
                Settings.Default.LED_Link = value;
                // Turning the link on copies the logo mode to both bars. For example, with logo 2
                // and bar 1 at 5, all three become 2 and the linked page opens.
                SelectMode(_zoneLogo, _logoMode);
            }
        }
        #endregion

        public Nua2LEDViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager)
        {
            _regionManager = regionManager;
            _applicationCommands = applicationCommands;

            DefaultCommand = new DelegateCommand(Default);
            // Registered with the global composite, so the shell's Default reaches this page as
            // well as every other registered page.
            _applicationCommands.DefaultCommand.RegisterCommand(DefaultCommand);

            // The table is seeded only when no profile has been saved. It holds zones 0 to 3 with
            // 18 slots each, and every slot has _zoneSel -1.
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
                // The backing fields are written directly. Going through the setters would call
                // SelectMode again and recurse. Change events are then raised by hand.
                _logoMode = _bar1Mode = _bar2Mode = mode;
                RaisePropertyChanged("LogoMode");
                RaisePropertyChanged("Bar1Mode");
                RaisePropertyChanged("Bar2Mode");
            }
            // All three zones are saved on every call, not only the zone that changed.
            Settings.Default.LED_Logo = _logoMode;
            Settings.Default.LED_Bar1 = _bar1Mode;
            Settings.Default.LED_Bar2 = _bar2Mode;
            Settings.Default.Save();

            ShowZone(zone);
        }

        /// <summary>
        /// Shows the page of the zone's current mode (of all three zones while linked).
        /// </summary>
        public void ShowZone(int zone)
        {
            // While linked, the zone passed in is ignored and zone 0 is shown.
            _shownZone = _isLEDLink ? _zoneLinked : zone;
            ShowMode(new NavigationParameters());
        }

        private void ShowMode(NavigationParameters navigationParameters)
        {
            // Zones 0 and 1 both use the logo mode. While linked all three are equal. For example,
            // zone 2 with bar 1 mode 3 opens "Nua2Breathing".
            int mode = _shownZone == _zoneBar1 ? _bar1Mode : _shownZone == _zoneBar2 ? _bar2Mode : _logoMode;
            // The mode page reads the zone from this parameter. Default also adds "Default" true
            // to reset that page.
            navigationParameters.Add("LedZone", _shownZone);
            _regionManager.RequestNavigate("LED_Mode_Region", "Nua2" + LedModes[mode], navigationParameters);
        }

        public DelegateCommand DefaultCommand { get; private set; }
        private void Default()
        {
            if (_isNua2LED)
            {
                // Default Setting
                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("Default", true);
                ShowMode(navigationParameters);
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes the region reuse this instance rather than create a new one.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            _isNua2LED = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            _isNua2LED = true;
            // Arriving on the page re-saves the modes and opens the logo zone's page, or the
            // linked page.
            SelectMode(_zoneLogo, _logoMode);
        }
    }
}
