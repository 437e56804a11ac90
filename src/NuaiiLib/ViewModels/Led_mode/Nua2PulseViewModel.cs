/*
 * Edits the pulse lighting effect for one LED zone and keeps three things in step: the LED model
 * that sends commands, slot 2 of the saved LED profile in application settings, and subscribers of
 * MessageSentEvent. OnNavigatedTo reads the zone from the navigation parameters, loads the stored
 * pulse values or fills defaults, then applies everything once. After that, each bound property
 * setter stores its value and calls ApplyRealtime, which pushes all values to the device model,
 * writes them into the profile, saves settings and publishes the mode name. OnNavigatedTo must run
 * before any setter, because ApplyRealtime reads pulseMode and all seven brushes.
 */
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2PulseViewModel : BindableBase, INavigationAware
    {
        private Nua2LEDModel _led = Nua2LEDModel.Instance;
        /// <summary>
        /// Settings copy of the whole LED profile, read once at construction. Its Items are indexed
        /// by zone number, and each zone's Items by mode slot.
        /// </summary>
        private LedProfile ledProfile = NuaiiLib.Properties.Settings.Default.LED_mode;
        /// <summary>
        /// Record of the zone being edited. OnNavigatedTo replaces it with the profile's record for
        /// the chosen zone.
        /// </summary>
        private LedZone zoneMode = new LedZone();
        /// <summary>
        /// Zone from the LedZone navigation parameter. Zone 0 is handled through the record at
        /// index 1 and mirrored into indices 2 and 3.
        /// </summary>
        private int _selectZone = 0;
        private int _ledSelectMode = (int)iLedMode.Pulse;

        /// <summary>
        /// Stored pulse values for the current zone; null until OnNavigatedTo runs.
        /// </summary>
        private LEDModeProfile pulseMode;

        /// <summary>
        /// One brush per colour slot A to G, in both the device model and the stored profile.
        /// </summary>
        private SolidColorBrush pulseColor1;
        private SolidColorBrush pulseColor2;
        private SolidColorBrush pulseColor3;
        private SolidColorBrush pulseColor4;
        private SolidColorBrush pulseColor5;
        private SolidColorBrush pulseColor6;
        private SolidColorBrush pulseColor7;

        /// <summary>
        /// A single brightness shared by all seven slots: ApplyRealtime writes this value into
        /// every Brightness field.
        /// </summary>
        private byte brightness = 0xff;
        /// <summary>
        /// Used as both the on time and the off time of the pulse.
        /// </summary>
        private ulong speed = 3000;
        private IEventAggregator _eaNua2LedPulse;

        /// <summary>
        /// Each setter stores the new value first and then calls ApplyRealtime, so one change is
        /// sent, saved and published immediately. Brushes must be non-null, because ApplyRealtime
        /// reads their Color.
        /// </summary>
        public SolidColorBrush PulseColor1
        {
            get { return pulseColor1; }
            set
            {
                SetProperty(ref pulseColor1, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PulseColor2
        {
            get { return pulseColor2; }
            set
            {
                SetProperty(ref pulseColor2, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PulseColor3
        {
            get { return pulseColor3; }
            set
            {
                SetProperty(ref pulseColor3, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PulseColor4
        {
            get { return pulseColor4; }
            set
            {
                SetProperty(ref pulseColor4, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PulseColor5
        {
            get { return pulseColor5; }
            set
            {
                SetProperty(ref pulseColor5, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PulseColor6
        {
            get { return pulseColor6; }
            set
            {
                SetProperty(ref pulseColor6, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PulseColor7
        {
            get { return pulseColor7; }
            set
            {
                SetProperty(ref pulseColor7, value);
                ApplyRealtime();
            }
        }
        public byte Brightness
        {
            get { return brightness; }
            set
            {
                SetProperty(ref brightness, value);
                ApplyRealtime();
            }
        }
        public ulong Speed
        {
            get { return speed; }
            set
            {
                SetProperty(ref speed, value);
                ApplyRealtime();
            }
        }

        /// <summary>
        /// Sends the full current state, not only the changed value. The device model gets mode,
        /// zone, speed and all seven colour and brightness pairs, then LEDSendCmd runs. Only after
        /// that is the same state copied into the stored profile and saved.
        /// </summary>
        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            // One speed covers both halves of the cycle: with the default 1750, SpeedON and
            // SpeedOFF both become 1750.
            _led.SpeedON = Speed;
            _led.SpeedOFF = Speed;
            _led.Brightness_A = Brightness;
            _led.Color_A = pulseColor1.Color;
            _led.Brightness_B = Brightness;
            _led.Color_B = pulseColor2.Color;
            _led.Brightness_C = Brightness;
            _led.Color_C = pulseColor3.Color;
            _led.Brightness_D = Brightness;
            _led.Color_D = pulseColor4.Color;
            _led.Brightness_E = Brightness;
            _led.Color_E = pulseColor5.Color;
            _led.Brightness_F = Brightness;
            _led.Color_F = pulseColor6.Color;
            _led.Brightness_G = Brightness;
            _led.Color_G = pulseColor7.Color;
            _led.LEDSendCmd();

            // Mirrors the device values into the profile, splitting each colour into separate R, G
            // and B bytes and repeating the brightness into all seven stored brightness fields.
            pulseMode._speedOnTime = Speed;
            pulseMode._speedOffTime = Speed;
            pulseMode._brightnessA_34 = Brightness;
            pulseMode._colorA_R = PulseColor1.Color.R;
            pulseMode._colorA_G = PulseColor1.Color.G;
            pulseMode._colorA_B = PulseColor1.Color.B;

            pulseMode._brightnessB_40 = Brightness;
            pulseMode._colorB_R = PulseColor2.Color.R;
            pulseMode._colorB_G = PulseColor2.Color.G;
            pulseMode._colorB_B = PulseColor2.Color.B;

            pulseMode._brightnessC_46 = Brightness;
            pulseMode._colorC_R = PulseColor3.Color.R;
            pulseMode._colorC_G = PulseColor3.Color.G;
            pulseMode._colorC_B = PulseColor3.Color.B;

            pulseMode._brightnessD_52 = Brightness;
            pulseMode._colorD_R = PulseColor4.Color.R;
            pulseMode._colorD_G = PulseColor4.Color.G;
            pulseMode._colorD_B = PulseColor4.Color.B;

            pulseMode._brightnessE_58 = Brightness;
            pulseMode._colorE_R = PulseColor5.Color.R;
            pulseMode._colorE_G = PulseColor5.Color.G;
            pulseMode._colorE_B = PulseColor5.Color.B;

            pulseMode._brightnessF_64 = Brightness;
            pulseMode._colorF_R = PulseColor6.Color.R;
            pulseMode._colorF_G = PulseColor6.Color.G;
            pulseMode._colorF_B = PulseColor6.Color.B;

            pulseMode._brightnessG_70 = Brightness;
            pulseMode._colorG_R = PulseColor7.Color.R;
            pulseMode._colorG_G = PulseColor7.Color.G;
            pulseMode._colorG_B = PulseColor7.Color.B;

            // Writes the mode back into its zone slot and the zone back into the profile, so the
            // updated record is what gets saved.
            zoneMode.Items[2] = pulseMode;
            // Zone 0 saves the zone record at index 1 and copies the same pulse values into slot 2
            // of records 2 and 3, so all three records hold identical pulse settings.
            if (_selectZone == 0)
            {
                ledProfile.Items[1] = zoneMode;
                ledProfile.Items[2].Items[2] = pulseMode;
                ledProfile.Items[3].Items[2] = pulseMode;
            }
            else
            {
                // Any other zone number replaces only its own record.
                ledProfile.Items[_selectZone] = zoneMode;
            }
            // The profile is reassigned and saved on every property change, not only when leaving
            // the page.
            NuaiiLib.Properties.Settings.Default.LED_mode = ledProfile;
            NuaiiLib.Properties.Settings.Default.Save();
            SendMessage();
        }

        /// <summary>
        /// The aggregator is used only by SendMessage to publish MessageSentEvent.
        /// </summary>
        public Nua2PulseViewModel(IEventAggregator ea)
        {
            _eaNua2LedPulse = ea;
        }

        /// <summary>
        /// Publishes the text of iLedMode.Pulse as the payload, after the device command and the
        /// save.
        /// </summary>
        private void SendMessage()
        {
            _eaNua2LedPulse.GetEvent<MessageSentEvent>().Publish(iLedMode.Pulse.ToString());
        }

        /// <summary>
        /// Returning true lets Prism reuse this instance on later navigations, so OnNavigatedTo
        /// reloads the zone each time.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// Loads the chosen zone into the backing fields, bypassing the setters so ApplyRealtime
        /// does not run once per field. It then raises the notifications and applies the whole
        /// state once.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // A missing LedZone parameter falls back to zone 0. A present value must be a boxed
            // int, or the cast throws.
            var result = navigationContext.Parameters["LedZone"];
            if (result != null)
            {
                _selectZone = (int)result;
            }
            else
            {
                _selectZone = 0;
            }
            // Zone 0 reads from the record at index 1, which is where ApplyRealtime stores zone 0.
            if (_selectZone == 0)
            {
                zoneMode = ledProfile.Items[1];
                pulseMode = ledProfile.Items[1].Items[2];
            }
            else
            {
                zoneMode = ledProfile.Items[_selectZone];
                pulseMode = ledProfile.Items[_selectZone].Items[2];
            }

            // A _zoneSel of -1 marks a slot that has never been filled, so defaults are used
            // instead of the stored bytes.
            if (pulseMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                // Rebuilds each brush from its stored R, G and B bytes; FromRgb gives full
                // opacity.
                pulseColor1 = new SolidColorBrush(Color.FromRgb(pulseMode._colorA_R, pulseMode._colorA_G, pulseMode._colorA_B));
                pulseColor2 = new SolidColorBrush(Color.FromRgb(pulseMode._colorB_R, pulseMode._colorB_G, pulseMode._colorB_B));
                pulseColor3 = new SolidColorBrush(Color.FromRgb(pulseMode._colorC_R, pulseMode._colorC_G, pulseMode._colorC_B));
                pulseColor4 = new SolidColorBrush(Color.FromRgb(pulseMode._colorD_R, pulseMode._colorD_G, pulseMode._colorD_B));
                pulseColor5 = new SolidColorBrush(Color.FromRgb(pulseMode._colorE_R, pulseMode._colorE_G, pulseMode._colorE_B));
                pulseColor6 = new SolidColorBrush(Color.FromRgb(pulseMode._colorF_R, pulseMode._colorF_G, pulseMode._colorF_B));
                pulseColor7 = new SolidColorBrush(Color.FromRgb(pulseMode._colorG_R, pulseMode._colorG_G, pulseMode._colorG_B));
                // Brightness is read from slot A only. That is enough because ApplyRealtime always
                // stores the same value in all seven slots. Speed comes from the on time, which
                // equals the stored off time.
                brightness = pulseMode._brightnessA_34;
                speed = pulseMode._speedOnTime;
            }

            // Notifications are raised by hand because the fields above were set directly.
            RaisePropertyChanged("PulseColor1");
            RaisePropertyChanged("PulseColor2");
            RaisePropertyChanged("PulseColor3");
            RaisePropertyChanged("PulseColor4");
            RaisePropertyChanged("PulseColor5");
            RaisePropertyChanged("PulseColor6");
            RaisePropertyChanged("PulseColor7");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Speed");

            // Sends the loaded or default state and saves it. For a new slot, this also persists
            // the defaults and the cleared -1 marker.
            ApplyRealtime();
        }

        /// <summary>
        /// Fills the fields with pulse defaults and marks the stored slot as used.
        /// </summary>
        private void CreateNewProFileData()
        {
            // Sets _zoneSel to 0 whichever zone is selected, so the slot no longer reads as -1 on
            // the next visit.
            pulseMode._zoneSel = 0;
            // Defaults are speed 1750 for both on and off time, and brightness 0xcc, which is 204
            // of 255.
            speed = 1750;
            brightness = 0xcc;

            pulseColor1 = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            pulseColor2 = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0x00));
            pulseColor3 = new SolidColorBrush(Color.FromRgb(0x00, 0xff, 0x00));
            pulseColor4 = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0xff));
            pulseColor5 = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0x00));
            pulseColor6 = new SolidColorBrush(Color.FromRgb(0x00, 0xff, 0xff));
            pulseColor7 = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0xff));
        }
    }
}
