/*
 * Binds the lightning LED effect's single colour, brightness, fade-out time and filter to the UI,
 * and mirrors each change to the device and to settings. OnNavigatedTo reads the zone from
 * "LedZone" and loads slot 9 of that zone, seeding defaults when the slot is marked -1. It
 * refreshes the bindings and applies once. Every setter then calls ApplyRealtime, which sends the
 * state through the shared Nua2LEDModel, stores it in the profile, saves settings and publishes
 * the mode name.
 */
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2LightingViewModel : BindableBase, INavigationAware
    {
        readonly Nua2LEDModel _led = Nua2LEDModel.Instance;
        LedProfile ledProfile = Properties.Settings.Default.LED_mode;
        LedZone zoneMode = new LedZone();
        /// <summary>
        /// Assigned in OnNavigatedTo; ApplyRealtime writes into it, so navigation must come first.
        /// </summary>
        LEDModeProfile lightingMode;

        int _ledSelectMode = (int)iLedMode.Lightning;
        int _selectZone = 0;

        /// <summary>
        /// Null until OnNavigatedTo; ApplyRealtime reads its Color, so the setters rely on
        /// navigation having run.
        /// </summary>
        SolidColorBrush color1;
        public SolidColorBrush Color1
        {
            get { return color1; }
            // Every change sends a device command and saves settings at once.
            set { SetProperty(ref color1, value); ApplyRealtime(); }
        }
        byte brightness = 255;
        public byte Brightness
        {
            get { return brightness; }
            set { SetProperty(ref brightness, value); ApplyRealtime(); }
        }
        ulong fadeout = 2000;
        public ulong Fadeout
        {
            get { return fadeout; }
            set { SetProperty(ref fadeout, value); ApplyRealtime(); }
        }
        int filter;
        public int Filter
        {
            get { return filter; }
            set { SetProperty(ref filter, value); ApplyRealtime(); }
        }

        /// <summary>
        /// Sends fade-out, filter, brightness and colour A, then copies the same values into slot 9
        /// and persists the profile.
        /// </summary>
        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            _led.FadeOUT = Fadeout;          
            _led.Filter = Filter;
            _led.Brightness_A = Brightness;
            _led.Color_A = color1.Color;
           
            _led.LEDSendCmd();

            lightingMode._fadeOutTime = Fadeout;
            lightingMode._filter_29 = Filter;
            lightingMode._brightnessA_34 = Brightness;
            lightingMode._colorA_R = Color1.Color.R;
            lightingMode._colorA_G = Color1.Color.G;
            lightingMode._colorA_B = Color1.Color.B;

            // Slot 9 of a zone's item list holds the lightning settings.
            zoneMode.Items[9] = lightingMode;
            // The zone's entry is replaced directly, including zone 0.
            ledProfile.Items[_selectZone] = zoneMode;

            Properties.Settings.Default.LED_mode = ledProfile;
            Properties.Settings.Default.Save();
            // Publishes "Lightning" so subscribers know which mode was applied.
            SendMessage();
        }
        private IEventAggregator _eaNua2LedLighting;

        public Nua2LightingViewModel(IEventAggregator ea)
        {
            _eaNua2LedLighting = ea;
        }
        void SendMessage()
        {
            _eaNua2LedLighting.GetEvent<MessageSentEvent>().Publish(iLedMode.Lightning.ToString());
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
            var value = navigationContext.Parameters["LedZone"];

            // "LedZone" must be present as a boxed int; there is no fallback, and unboxing null
            // throws.
            _selectZone = (int)value;
            zoneMode = ledProfile.Items[_selectZone];
            lightingMode = zoneMode.Items[9];
            
            // A _zoneSel of -1 marks an unsaved slot, so defaults are used.
            if (lightingMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                // Fields are set directly so loading does not call ApplyRealtime once per value.
                color1 = new SolidColorBrush(
                    Color.FromRgb(
                        lightingMode._colorA_R,
                        lightingMode._colorA_G,
                        lightingMode._colorA_B
                        ));

                brightness = lightingMode._brightnessA_34;
                fadeout = lightingMode._fadeOutTime;
                filter = lightingMode._filter_29;
            }
            // Bindings need manual notification because the setters were bypassed; ApplyRealtime
            // then sends and saves once.
            RaisePropertyChanged("Color1");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Fadeout");
            RaisePropertyChanged("Filter");
            ApplyRealtime();
        }

        private void CreateNewProFileData()
        {
            // Replaces the -1 marker so later visits restore the saved values.
            lightingMode._zoneSel = _selectZone;
            color1 = new SolidColorBrush(
                   Color.FromRgb(
                       0,
                       0,
                       255
                       ));
            // Defaults: blue, brightness 204 of 255, fade-out 1750, filter 0.
            brightness = 204;
            fadeout = 1750;
            filter = 0;
        }
    }
}
