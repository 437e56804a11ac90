/*
 * Binds the firework LED effect's three colours, shared brightness and speed to the UI, and
 * mirrors every change to the device and to saved settings. OnNavigatedTo takes the zone from the
 * "LedZone" parameter and loads slot 11 of that zone. It seeds defaults when the slot is marked
 * -1, refreshes the bindings and applies once. ApplyRealtime runs on every property set: it fills
 * the shared Nua2LEDModel, sends a command, stores the values in the profile, saves settings and
 * publishes the mode name.
 */
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2FireworkViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Process-wide LED model; fields are written first and LEDSendCmd sends them together.
        /// </summary>
        readonly Nua2LEDModel _led = Nua2LEDModel.Instance;
        /// <summary>
        /// Assigned in OnNavigatedTo; ApplyRealtime writes into it, so navigation must come before
        /// any setter.
        /// </summary>
        LEDModeProfile fireworkMode;

        LedProfile ledProfile = Properties.Settings.Default.LED_mode;
        LedZone zoneMode = new LedZone();

        int _ledSelectMode = (int)iLedMode.Firework;
        int _selectZone = 0;

        /// <summary>
        /// Null until OnNavigatedTo; ApplyRealtime reads all three colours, so the setters depend
        /// on navigation having happened.
        /// </summary>
        SolidColorBrush color1;
        public SolidColorBrush Color1
        {
            get { return color1; }
            // Each change immediately sends a device command and saves settings.
            set { SetProperty(ref color1, value); ApplyRealtime(); }
        }
        SolidColorBrush color2;
        public SolidColorBrush Color2
        {
            get { return color2; }
            set { SetProperty(ref color2, value); ApplyRealtime(); }
        }
        SolidColorBrush color3;
        public SolidColorBrush Color3
        {
            get { return color3; }
            set { SetProperty(ref color3, value); ApplyRealtime(); }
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
        /// <summary>
        /// Sends the current state to the device, then writes it into slot 11 of the zone and
        /// persists the profile.
        /// </summary>
        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            // Only SpeedA is used here; the one Brightness value is applied to colours A, B and C.
            _led.SpeedA = Speed;
            _led.Brightness_A = Brightness;
            _led.Color_A = color1.Color;
            _led.Brightness_B = Brightness;
            _led.Color_B = color2.Color;
            _led.Brightness_C = Brightness;
            _led.Color_C = color3.Color;

            _led.LEDSendCmd();

            fireworkMode._speedATime = Speed;
            fireworkMode._brightnessA_34 = Brightness;
            fireworkMode._colorA_R = Color1.Color.R;
            fireworkMode._colorA_G = Color1.Color.G;
            fireworkMode._colorA_B = Color1.Color.B;
            fireworkMode._brightnessB_40 = Brightness;
            fireworkMode._colorB_R = Color2.Color.R;
            fireworkMode._colorB_G = Color2.Color.G;
            fireworkMode._colorB_B = Color2.Color.B;
            fireworkMode._brightnessC_46 = Brightness;
            fireworkMode._colorC_R = Color3.Color.R;
            fireworkMode._colorC_G = Color3.Color.G;
            fireworkMode._colorC_B = Color3.Color.B;

            // Slot 11 of a zone's item list holds the firework settings.
            zoneMode.Items[11] = fireworkMode;
            // Unlike the breathing and lightning-wave modes, zone 0 is written to its own entry
            // rather than fanned out to zones 1 to 3.
            ledProfile.Items[_selectZone] = zoneMode;

            // Reassigning the profile before Save makes the edited object the one that is
            // persisted.
            Properties.Settings.Default.LED_mode = ledProfile;
            Properties.Settings.Default.Save();
            // Publishes "Firework" so subscribers know which mode was applied.
            SendMessage();
        }
        private IEventAggregator _eaNua2LedFirework;

        public Nua2FireworkViewModel(IEventAggregator ea)
        {
            _eaNua2LedFirework = ea;
        }
        void SendMessage()
        {
            _eaNua2LedFirework.GetEvent<MessageSentEvent>().Publish(iLedMode.Firework.ToString());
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

            // The "LedZone" parameter must be supplied as a boxed int here; there is no fallback
            // zone, and unboxing null throws.
            _selectZone = (int)value;
            zoneMode = ledProfile.Items[_selectZone];
            fireworkMode = zoneMode.Items[11];
            // A _zoneSel of -1 marks an unsaved slot, which gets defaults instead of the stored
            // colours.
            if (fireworkMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                // Backing fields are set directly so loading does not trigger ApplyRealtime for
                // each property.
                color1 = new SolidColorBrush(
                    Color.FromRgb(
                        fireworkMode._colorA_R,
                        fireworkMode._colorA_G,
                        fireworkMode._colorA_B
                        ));
                color2 = new SolidColorBrush(
                    Color.FromRgb(
                        fireworkMode._colorB_R,
                        fireworkMode._colorB_G,
                        fireworkMode._colorB_B
                        ));
                color3 = new SolidColorBrush(
                    Color.FromRgb(
                        fireworkMode._colorC_R,
                        fireworkMode._colorC_G,
                        fireworkMode._colorC_B
                        ));
                brightness = fireworkMode._brightnessA_34;
                speed = fireworkMode._speedATime;                  
            }
            // Manual notifications refresh bindings because the setters were bypassed; the final
            // ApplyRealtime sends and saves once.
            RaisePropertyChanged("Color1");
            RaisePropertyChanged("Color2");
            RaisePropertyChanged("Color3");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Speed");
            ApplyRealtime();
        }

        private void CreateNewProFileData()
        {
            // Replaces the -1 marker so that, after ApplyRealtime saves, the next visit restores
            // these values.
            fireworkMode._zoneSel = _selectZone;
            color1 = new SolidColorBrush(
                   Color.FromRgb(
                       255,
                       0,
                       0
                       ));
            color2 = new SolidColorBrush(
                    Color.FromRgb(
                        0,
                        255,
                        0
                        ));
            color3 = new SolidColorBrush(
                   Color.FromRgb(
                       0,
                       0,
                       255
                       ));
            // Defaults: red, green and blue, brightness 204 of 255, speed 1750.
            brightness = 204;
            speed = 1750;
        }
    }
}
