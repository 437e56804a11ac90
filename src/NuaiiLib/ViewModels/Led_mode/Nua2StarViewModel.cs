/*
 * Edits the star effect of one LED zone, which in this view model has only a speed and a
 * brightness. OnNavigatedTo picks the zone from the LedZone parameter, defaulting to 0, and reads
 * slot 17 of that zone's saved record, or fills defaults for an unused slot. It then applies once.
 * Each setter afterwards calls ApplyRealtime, which sends the values through the LED model, stores
 * them in the profile, saves settings and publishes the mode name.
 */
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media;
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Events;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2StarViewModel : BindableBase, INavigationAware
    {
        private Nua2LEDModel _led = Nua2LEDModel.Instance;
        private LedProfile ledProfile = NuaiiLib.Properties.Settings.Default.LED_mode;
        private LedZone zoneMode = new LedZone();
        private int _selectZone = 0;
        private int _ledSelectMode = (int)iLedMode.Star;

        /// <summary>
        /// Slot 17 of the current zone's record; null until OnNavigatedTo assigns it.
        /// </summary>
        private LEDModeProfile starMode;
        private SolidColorBrush color1;
        private byte brightness = 0xff;
        private ulong speed = 3000;
        private IEventAggregator _eaNua2LedStar;
        public SolidColorBrush Color1
        {
            get
            {
                return color1;
            }
            set
            {
                SetProperty(ref color1, value);
                ApplyRealtime();
            }
        }
        public byte Brightness
        {
            get
            {
                return brightness;
            }
            set
            {
                SetProperty(ref brightness, value);
                ApplyRealtime();
            }
        }
        public ulong Speed
        {
            get
            {
                return speed;
            }
            set
            {
                SetProperty(ref speed, value);
                ApplyRealtime();
            }
        }

        /// <summary>
        /// Sets only mode, zone, SpeedA and Brightness_A on the device model before the command,
        /// and stores only speed and brightness.
        /// </summary>
        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            _led.SpeedA = Speed;
            _led.Brightness_A = Brightness;

            _led.LEDSendCmd();

            starMode._speedATime = Speed;
            starMode._brightnessA_34 = Brightness;
            zoneMode.Items[17] = starMode;

            // Zone 0 saves record 1 and copies the star settings into slot 17 of records 2 and 3.
            if (_selectZone == 0)
            {
                ledProfile.Items[1] = zoneMode;
                ledProfile.Items[2].Items[17] = starMode;
                ledProfile.Items[3].Items[17] = starMode;
            }
            else
            {
                ledProfile.Items[_selectZone] = zoneMode;
            }
            NuaiiLib.Properties.Settings.Default.LED_mode = ledProfile;
            NuaiiLib.Properties.Settings.Default.Save();
            SendMessage();
        }

        public Nua2StarViewModel(IEventAggregator ea)
        {
            _eaNua2LedStar = ea;
        }

        private void SendMessage()
        {
            _eaNua2LedStar.GetEvent<MessageSentEvent>().Publish(iLedMode.Star.ToString());
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// Assigns the backing fields directly, then raises notifications and applies once, so
        /// setters do not send partial state.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            var result = navigationContext.Parameters["LedZone"];
            // A missing LedZone falls back to zone 0; a present value must unbox to int.
            if (result != null)
            {
                _selectZone = (int)result;
            }
            else
            { 
                _selectZone = 0;
            }
            if (_selectZone == 0)
            {
                zoneMode = ledProfile.Items[1];
            }
            else
            {
                zoneMode = ledProfile.Items[_selectZone];
            }
            // Both branches end here: slot 17 of record 1 for zone 0, otherwise of the chosen
            // zone's record.
            starMode = zoneMode.Items[17];

            // -1 in _zoneSel means the slot was never filled, so defaults are used.
            if (starMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                brightness = starMode._brightnessA_34;
                speed = starMode._speedATime;
            }

            // Only these two values are notified, as they are the only ones loaded.
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Speed");

            ApplyRealtime();
        }

        /// <summary>
        /// Defaults are brightness 0xcc (204) and speed 1750. Setting _zoneSel to the zone number
        /// stops the slot reading as -1 once ApplyRealtime saves it.
        /// </summary>
        private void CreateNewProFileData()
        {
            starMode._zoneSel = _selectZone;
            brightness = 0xcc;
            speed = 1750;
        }
    }
}
