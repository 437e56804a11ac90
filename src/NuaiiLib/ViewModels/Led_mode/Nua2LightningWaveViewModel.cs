/*
 * Binds the lightning-wave LED effect's colour, brightness, speed, direction and filter to the UI,
 * and mirrors each change to the device and to settings. OnNavigatedTo resolves the zone, using 0
 * when "LedZone" is absent, and loads slot 16 of it, reading zone 1's entry for zone 0. It seeds
 * defaults when the slot is marked -1, refreshes the bindings and applies once. Every setter calls
 * ApplyRealtime, which sends through the shared Nua2LEDModel, stores the values (fanning zone 0
 * out to zones 1 to 3), saves settings and publishes the mode name.
 */
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2LightningWaveViewModel : BindableBase, INavigationAware
    {
        readonly Nua2LEDModel _led = Nua2LEDModel.Instance;
        LedProfile ledProfile = Properties.Settings.Default.LED_mode;
        LedZone zoneMode = new LedZone();
        /// <summary>
        /// Assigned in OnNavigatedTo; ApplyRealtime writes into it, so navigation must come before
        /// any setter.
        /// </summary>
        LEDModeProfile lightningWaveMode;

        int _ledSelectMode = (int)iLedMode.LightningWave;
        int _selectZone = 0;

        /// <summary>
        /// Null until OnNavigatedTo; ApplyRealtime reads its Color, so setters depend on navigation
        /// having run.
        /// </summary>
        SolidColorBrush color1;
        public SolidColorBrush Color1
        {
            get { return color1; }
            // Each change immediately sends a device command and saves settings.
            set { SetProperty(ref color1, value); ApplyRealtime(); }
        }
        byte brightness = 255;
        public byte Brightness
        {
            get { return brightness; }
            set { SetProperty(ref brightness, value); ApplyRealtime(); }
        }
        ulong speed = 2000;
        public ulong Speed
        {
            get { return speed; }
            set { SetProperty(ref speed, value); ApplyRealtime(); }
        }
        int filter;
        public int Filter
        {
            get { return filter; }
            set { SetProperty(ref filter, value); ApplyRealtime(); }
        }

        int direction;
        public int Direction
        {
            get { return direction; }
            set { SetProperty(ref direction, value); ApplyRealtime(); }
        }

        /// <summary>
        /// Device first, then profile: the same values go to the LED model and into slot 16 before
        /// the profile is saved.
        /// </summary>
        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            _led.SpeedA = Speed;
            _led.Direction = Direction;
            _led.Filter = Filter;
            _led.Brightness_A = Brightness;
            _led.Color_A = color1.Color;
            
            _led.LEDSendCmd();

            lightningWaveMode._speedATime = Speed;
            lightningWaveMode._direction_27 = Direction;
            lightningWaveMode._filter_29 = Filter;
            lightningWaveMode._brightnessA_34 = Brightness;
            lightningWaveMode._colorA_R = Color1.Color.R;
            lightningWaveMode._colorA_G = Color1.Color.G;
            lightningWaveMode._colorA_B = Color1.Color.B;
            
            // Slot 16 of a zone's item list holds the lightning-wave settings.
            zoneMode.Items[16] = lightningWaveMode;

            // Zone 0 is stored as zone 1's entry, and its slot 16 is copied into zones 2 and 3;
            // other zones update only their own entry.
            if (_selectZone == 0)
            {
                ledProfile.Items[1] = zoneMode;
                ledProfile.Items[2].Items[16] = lightningWaveMode;
                ledProfile.Items[3].Items[16] = lightningWaveMode;
            }
            else
            {
                ledProfile.Items[_selectZone] = zoneMode;
            }
          
            Properties.Settings.Default.LED_mode = ledProfile;
            Properties.Settings.Default.Save();
            // Publishes "LightningWave" so subscribers know which mode was applied.
            SendMessage();
        }
        private IEventAggregator _eaNua2LedLightningWave;

        public Nua2LightningWaveViewModel(IEventAggregator ea)
        {
            _eaNua2LedLightningWave = ea;
        }
        void SendMessage()
        {
            _eaNua2LedLightningWave.GetEvent<MessageSentEvent>().Publish(iLedMode.LightningWave.ToString());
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
            // A missing "LedZone" parameter falls back to zone 0.
            var value = navigationContext.Parameters["LedZone"];
            if (value != null)
            {
                _selectZone = (int)value;
            }
            else
            {
                _selectZone = 0;
            }
            // Zone 0 reads zone 1's entry, which is where ApplyRealtime stores it.
            if (_selectZone == 0)
            {
                zoneMode = ledProfile.Items[1];
            }
            else
            {
                zoneMode = ledProfile.Items[_selectZone];
            }
           
            lightningWaveMode = zoneMode.Items[16];
            // A _zoneSel of -1 marks a slot never saved, so defaults are used instead.
            if (lightningWaveMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                // Fields are set directly so loading does not call ApplyRealtime once per value.
                color1 = new SolidColorBrush(
                    Color.FromRgb(
                        lightningWaveMode._colorA_R,
                        lightningWaveMode._colorA_G,
                        lightningWaveMode._colorA_B
                        ));

                brightness = lightningWaveMode._brightnessA_34;
                speed = lightningWaveMode._speedATime;
                direction = lightningWaveMode._direction_27;
                filter = lightningWaveMode._filter_29;
            }
            // Manual notifications refresh bindings for the bypassed setters; ApplyRealtime then
            // sends and saves once.
            RaisePropertyChanged("Color1");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Speed");
            RaisePropertyChanged("Direction");
            RaisePropertyChanged("Filter");
            ApplyRealtime();
        }

        private void CreateNewProFileData()
        {
            // Replaces the -1 marker so later visits restore the saved values.
            lightningWaveMode._zoneSel = _selectZone;
            color1 = new SolidColorBrush(
                   Color.FromRgb(
                       255,
                       255,
                       255
                       ));
            // Defaults: white, brightness 204 of 255, speed 1750, direction 0, filter 0.
            brightness = 204;
            speed = 1750;
            direction = 0;
            filter = 0;
        }
    }
}
