/*
 * Edits the rainbow wave effect of one LED zone: seven colours, one shared brightness, a speed and
 * a direction. On navigation it picks the zone, loads slot 14 of that zone's record from the saved
 * LED profile, or fills defaults when the slot is unused or the Default parameter is true. It then
 * applies once. Every later property change goes through ApplyRealtime, which sends the state
 * through the LED model, copies it into the profile, saves application settings and publishes the
 * mode name on MessageSentEvent. OnNavigatedTo has to come first, since ApplyRealtime reads
 * rainbowWaveMode and every colour brush.
 */
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2RainbowWaveViewModel : BindableBase, INavigationAware
    {
        private Nua2LEDModel _led = Nua2LEDModel.Instance;
        /// <summary>
        /// Profile read from settings when the view model is built. It is indexed first by zone,
        /// then by mode slot; this view model uses slot 14.
        /// </summary>
        private LedProfile ledProfile = NuaiiLib.Properties.Settings.Default.LED_mode;
        private LedZone zoneMode = new LedZone();
        /// <summary>
        /// Zone chosen by navigation. Zone 0 reads and writes record 1 and mirrors into records 2
        /// and 3.
        /// </summary>
        private int _selectZone = 0;
        private int _ledSelectMode = (int)iLedMode.RainbowWave;

        /// <summary>
        /// Stored settings from slot 14 of the current zone; null until OnNavigatedTo assigns it.
        /// </summary>
        private LEDModeProfile rainbowWaveMode;
        /// <summary>
        /// Colours for slots A to G, sent and stored in that order.
        /// </summary>
        private SolidColorBrush color1;
        private SolidColorBrush color2;
        private SolidColorBrush color3;
        private SolidColorBrush color4;
        private SolidColorBrush color5;
        private SolidColorBrush color6;
        private SolidColorBrush color7;
        /// <summary>
        /// One brightness for all seven colours; only the slot A copy is read back on load.
        /// </summary>
        private byte brightness = 0xff;
        /// <summary>
        /// Field default only. OnNavigatedTo always overwrites it with the stored value or 1750.
        /// </summary>
        private ulong speed = 2000;
        /// <summary>
        /// Passed as an int to both the device model and the stored profile, with no range check
        /// here.
        /// </summary>
        private int direction = 0;
        private IEventAggregator _eaNua2LedRainbowWave;

        /// <summary>
        /// Like every setter here, it stores the value before calling ApplyRealtime, so the send
        /// and the save see the new value. A null brush is not accepted, because its Color is read.
        /// </summary>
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
        public SolidColorBrush Color2
        {
            get
            {
                return color2;
            }
            set
            {
                SetProperty(ref color2, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush Color3
        {
            get
            {
                return color3;
            }
            set
            {
                SetProperty(ref color3, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush Color4
        {
            get
            {
                return color4;
            }
            set
            {
                SetProperty(ref color4, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush Color5
        {
            get
            {
                return color5;
            }
            set
            {
                SetProperty(ref color5, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush Color6
        {
            get
            {
                return color6;
            }
            set
            {
                SetProperty(ref color6, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush Color7
        {
            get
            {
                return color7;
            }
            set
            {
                SetProperty(ref color7, value);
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
        /// Direction changes take the same path as colours: store, send, save and publish.
        /// </summary>
        public int Direction
        {
            get
            {
                return direction;
            }
            set
            {
                SetProperty(ref direction, value);
                ApplyRealtime();
            }
        }

        /// <summary>
        /// Builds the whole device state from the current fields, sends it with LEDSendCmd, and
        /// only then writes the same values into the stored profile and saves settings.
        /// </summary>
        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            // The wave is driven by a single speed value, SpeedA, plus the direction.
            _led.SpeedA = Speed;
            _led.Direction = Direction;
            _led.Brightness_A = Brightness;
            _led.Color_A = color1.Color;
            _led.Brightness_B = Brightness;
            _led.Color_B = color2.Color;
            _led.Brightness_C = Brightness;
            _led.Color_C = color3.Color;
            _led.Brightness_D = Brightness;
            _led.Color_D = color4.Color;
            _led.Brightness_E = Brightness;
            _led.Color_E = color5.Color;
            _led.Brightness_F = Brightness;
            _led.Color_F = color6.Color;
            _led.Brightness_G = Brightness;
            _led.Color_G = color7.Color;

            _led.LEDSendCmd();

            // Stored copy: speed and direction, then each colour as separate R, G and B bytes,
            // with the shared brightness repeated into each of the seven brightness fields.
            rainbowWaveMode._speedATime = Speed;
            rainbowWaveMode._direction_27 = Direction;
            rainbowWaveMode._brightnessA_34 = Brightness;
            rainbowWaveMode._colorA_R = Color1.Color.R;
            rainbowWaveMode._colorA_G = Color1.Color.G;
            rainbowWaveMode._colorA_B = Color1.Color.B;

            rainbowWaveMode._brightnessB_40 = Brightness;
            rainbowWaveMode._colorB_R = Color2.Color.R;
            rainbowWaveMode._colorB_G = Color2.Color.G;
            rainbowWaveMode._colorB_B = Color2.Color.B;

            rainbowWaveMode._brightnessC_46 = Brightness;
            rainbowWaveMode._colorC_R = Color3.Color.R;
            rainbowWaveMode._colorC_G = Color3.Color.G;
            rainbowWaveMode._colorC_B = Color3.Color.B;

            rainbowWaveMode._brightnessD_52 = Brightness;
            rainbowWaveMode._colorD_R = Color4.Color.R;
            rainbowWaveMode._colorD_G = Color4.Color.G;
            rainbowWaveMode._colorD_B = Color4.Color.B;

            rainbowWaveMode._brightnessE_58 = Brightness;
            rainbowWaveMode._colorE_R = Color5.Color.R;
            rainbowWaveMode._colorE_G = Color5.Color.G;
            rainbowWaveMode._colorE_B = Color5.Color.B;

            rainbowWaveMode._brightnessF_64 = Brightness;
            rainbowWaveMode._colorF_R = Color6.Color.R;
            rainbowWaveMode._colorF_G = Color6.Color.G;
            rainbowWaveMode._colorF_B = Color6.Color.B;

            rainbowWaveMode._brightnessG_70 = Brightness;
            rainbowWaveMode._colorG_R = Color7.Color.R;
            rainbowWaveMode._colorG_G = Color7.Color.G;
            rainbowWaveMode._colorG_B = Color7.Color.B;

            // Puts the mode back into its zone slot so that the zone written below carries the new
            // values.
            zoneMode.Items[14] = rainbowWaveMode;
            // For zone 0, record 1 gets the zone and records 2 and 3 get the same rainbow settings
            // in slot 14, so the three records match.
            if (_selectZone == 0)
            {
                ledProfile.Items[1] = zoneMode;
                ledProfile.Items[2].Items[14] = rainbowWaveMode;
                ledProfile.Items[3].Items[14] = rainbowWaveMode;
            }
            else
            {
                // Other zones replace only their own record.
                ledProfile.Items[_selectZone] = zoneMode;
            }
            // Saves on every call, so each slider step or colour pick is persisted immediately.
            NuaiiLib.Properties.Settings.Default.LED_mode = ledProfile;
            NuaiiLib.Properties.Settings.Default.Save();
            SendMessage();
        }

        /// <summary>
        /// Keeps the aggregator for publishing in SendMessage.
        /// </summary>
        public Nua2RainbowWaveViewModel(IEventAggregator ea)
        {
            _eaNua2LedRainbowWave = ea;
        }

        /// <summary>
        /// Payload is the text of iLedMode.RainbowWave.
        /// </summary>
        private void SendMessage()
        {
            _eaNua2LedRainbowWave.GetEvent<MessageSentEvent>().Publish(iLedMode.RainbowWave.ToString());
        }

        /// <summary>
        /// Returning true makes Prism reuse this instance, so each navigation re-runs OnNavigatedTo
        /// and reloads the zone.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// Fills the backing fields directly so no setter triggers ApplyRealtime partway through.
        /// It then raises every notification and applies the finished state once.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // When present and true, the Default parameter forces default values even if the slot
            // holds saved data.
            var result = navigationContext.Parameters["Default"];
            var result1 = navigationContext.Parameters["LedZone"];

            // No LedZone parameter means zone 0. A present value must unbox to int.
            if (result1 != null)
            {
                _selectZone = (int)result1;
            }
            else
            {
                _selectZone = 0;
            }
            // Zone 0 maps to record 1, matching where ApplyRealtime saves it.
            if (_selectZone == 0)
            {
                zoneMode = ledProfile.Items[1];
                rainbowWaveMode = zoneMode.Items[14];
            }
            else
            {
                zoneMode = ledProfile.Items[_selectZone];
                rainbowWaveMode = zoneMode.Items[14];
            }

            // -1 in _zoneSel marks an unused slot, which gets defaults instead of stored bytes.
            if (rainbowWaveMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                // Each brush is rebuilt at full opacity from the stored R, G and B bytes.
                color1 = new SolidColorBrush(Color.FromRgb(rainbowWaveMode._colorA_R, rainbowWaveMode._colorA_G, rainbowWaveMode._colorA_B));
                color2 = new SolidColorBrush(Color.FromRgb(rainbowWaveMode._colorB_R, rainbowWaveMode._colorB_G, rainbowWaveMode._colorB_B));
                color3 = new SolidColorBrush(Color.FromRgb(rainbowWaveMode._colorC_R, rainbowWaveMode._colorC_G, rainbowWaveMode._colorC_B));
                color4 = new SolidColorBrush(Color.FromRgb(rainbowWaveMode._colorD_R, rainbowWaveMode._colorD_G, rainbowWaveMode._colorD_B));
                color5 = new SolidColorBrush(Color.FromRgb(rainbowWaveMode._colorE_R, rainbowWaveMode._colorE_G, rainbowWaveMode._colorE_B));
                color6 = new SolidColorBrush(Color.FromRgb(rainbowWaveMode._colorF_R, rainbowWaveMode._colorF_G, rainbowWaveMode._colorF_B));
                color7 = new SolidColorBrush(Color.FromRgb(rainbowWaveMode._colorG_R, rainbowWaveMode._colorG_G, rainbowWaveMode._colorG_B));
                // Safe to read brightness from slot A alone, since every save writes the same
                // value to all seven.
                brightness = rainbowWaveMode._brightnessA_34;
                speed = rainbowWaveMode._speedATime;
                direction = rainbowWaveMode._direction_27;
            }

            // Checked after loading, so defaults overwrite what was just read. The parameter value
            // must be a boxed bool.
            if (result != null && (bool)result)
            {
                CreateNewProFileData();
            }

            // Manual notifications, because the fields above were assigned without their setters.
            RaisePropertyChanged("Color1");
            RaisePropertyChanged("Color2");
            RaisePropertyChanged("Color3");
            RaisePropertyChanged("Color4");
            RaisePropertyChanged("Color5");
            RaisePropertyChanged("Color6");
            RaisePropertyChanged("Color7");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Speed");
            RaisePropertyChanged("Direction");

            // Sends and saves the loaded or default state. For a fresh slot, this stores the new
            // _zoneSel so the next visit loads saved values.
            ApplyRealtime();
        }

        /// <summary>
        /// Resets all fields to the rainbow wave defaults and marks the stored slot as used.
        /// </summary>
        private void CreateNewProFileData()
        {
            // Records the selected zone number. Any value other than -1 makes later visits load
            // the stored bytes.
            rainbowWaveMode._zoneSel = _selectZone;
            // Defaults are speed 1750, direction 0 and brightness 0xcc, which is 204 of 255.
            speed = 1750;
            direction = 0;
            brightness = 0xcc;

            color1 = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0x00));
            color2 = new SolidColorBrush(Color.FromRgb(0xff, 0xa5, 0x00));
            color3 = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0x00));
            color4 = new SolidColorBrush(Color.FromRgb(0x00, 0xff, 0x00));
            color5 = new SolidColorBrush(Color.FromRgb(0x00, 0xff, 0xff));
            color6 = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0xff));
            color7 = new SolidColorBrush(Color.FromRgb(0x57, 0x00, 0xff));
        }
    }
}
