/*
 * Binds the breathing LED effect's two colours, shared brightness and speed to the UI, and mirrors
 * every change to the device and to saved settings. OnNavigatedTo reads the "LedZone" parameter,
 * loads slot 3 of that zone from the stored profile, and restores it or seeds defaults when it has
 * never been set. It then refreshes the bindings and runs ApplyRealtime once. Each property setter
 * also runs ApplyRealtime. That method fills the shared Nua2LEDModel and sends a command, writes
 * the values back into the profile and saves it, and publishes the mode name on MessageSentEvent.
 */
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2BreathingViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Process-wide LED model; the view model sets its fields and only then calls LEDSendCmd,
        /// so the order of writes before the send matters.
        /// </summary>
        readonly Nua2LEDModel _led = Nua2LEDModel.Instance;

        /// <summary>
        /// Profile read from settings when the view model is created; ApplyRealtime writes it back
        /// after every change.
        /// </summary>
        LedProfile ledProfile = Properties.Settings.Default.LED_mode;
        LedZone zoneMode = new LedZone();
        /// <summary>
        /// Set in OnNavigatedTo; ApplyRealtime writes into it, so navigation must happen before any
        /// setter is used.
        /// </summary>
        LEDModeProfile breathingMode;

        int _ledSelectMode = (int)iLedMode.Breathing;
        int _selectZone = 0;

        /// <summary>
        /// Null until OnNavigatedTo assigns it, and ApplyRealtime reads Color1.Color and
        /// Color2.Color, so neither setter may run before navigation.
        /// </summary>
        SolidColorBrush color1;
        public SolidColorBrush Color1
        {
            get { return color1; }
            // Every UI change both updates the field and pushes the full state to the device and
            // settings.
            set { SetProperty(ref color1, value); ApplyRealtime(); }
        }
        SolidColorBrush color2;
        public SolidColorBrush Color2
        {
            get { return color2; }
            set { SetProperty(ref color2, value); ApplyRealtime(); }
        }
        byte brightness = 255;
        public byte Brightness
        {
            get { return brightness; }
            set { SetProperty(ref brightness, value); ApplyRealtime(); }
        }
        ulong speed = 3000;
        public ulong Speed
        {
            get { return speed; }
            set { SetProperty(ref speed, value); ApplyRealtime(); }
        }

        /// <summary>
        /// Sends the current values to the device first, then mirrors them into the profile slot
        /// and saves, so device and stored profile stay in step.
        /// </summary>
        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            // One Speed value drives both SpeedA and SpeedB, and one Brightness is used for both
            // colours.
            _led.SpeedA = Speed;
            _led.SpeedB = Speed;
            _led.Brightness_A = Brightness;
            _led.Color_A = Color1.Color;
            _led.Brightness_B = Brightness;
            _led.Color_B = Color2.Color;
            _led.LEDSendCmd();

            breathingMode._speedATime = Speed;
            breathingMode._speedBTime = Speed;
            breathingMode._brightnessA_34 = Brightness;
            breathingMode._colorA_R = Color1.Color.R;
            breathingMode._colorA_G = Color1.Color.G;
            breathingMode._colorA_B = Color1.Color.B;
            breathingMode._brightnessB_40 = Brightness;           
            breathingMode._colorB_R = Color2.Color.R;
            breathingMode._colorB_G = Color2.Color.G;
            breathingMode._colorB_B = Color2.Color.B;
            // Slot 3 of a zone's item list holds the breathing settings.
            zoneMode.Items[3] = breathingMode;
            // Zone 0 is stored as zone 1's entry, and its breathing slot is also copied into zones
            // 2 and 3; any other zone updates only its own entry.
            if (_selectZone == 0)
            {
               ledProfile.Items[1] = zoneMode;
               ledProfile.Items[2].Items[3] = breathingMode;
               ledProfile.Items[3].Items[3] = breathingMode;
            }
            else
            {
                ledProfile.Items[_selectZone] = zoneMode;
            }
            // The profile is assigned back before Save so the changed object is what gets
            // persisted.
            Properties.Settings.Default.LED_mode = ledProfile;
            Properties.Settings.Default.Save();
            // Publishes "Breathing" (the enum name) so subscribers learn which mode was just
            // applied.
            SendMessage();
        }
        private IEventAggregator _eaNua2LedBreathing;

        public Nua2BreathingViewModel(IEventAggregator ea)
        {
            _eaNua2LedBreathing = ea;
        }
        void SendMessage()
        {
            _eaNua2LedBreathing.GetEvent<MessageSentEvent>().Publish(iLedMode.Breathing.ToString());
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
           
            // Zone 0 has no entry of its own and reads from zone 1, matching where ApplyRealtime
            // stores it.
            if (_selectZone == 0)
            {
                zoneMode = ledProfile.Items[1];
                breathingMode = ledProfile.Items[1].Items[3];
            }
            else
            {
                zoneMode = ledProfile.Items[_selectZone];
                breathingMode = ledProfile.Items[_selectZone].Items[3];
            }
            
            // A _zoneSel of -1 marks a slot that has never been saved, so defaults are used
            // instead of the stored colours.
            if (breathingMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                // Backing fields are set directly so ApplyRealtime does not fire once per property
                // during loading.
                color1 = new SolidColorBrush(
                    Color.FromRgb(
                        breathingMode._colorA_R,
                        breathingMode._colorA_G,
                        breathingMode._colorA_B
                        ));
                color2 = new SolidColorBrush(
                    Color.FromRgb(
                        breathingMode._colorB_R,
                        breathingMode._colorB_G,
                        breathingMode._colorB_B
                        ));
                brightness = breathingMode._brightnessA_34;
                speed = breathingMode._speedATime;
            }
            // Bindings are refreshed by hand because the setters were bypassed; the single
            // ApplyRealtime then sends and saves the loaded state.
            RaisePropertyChanged("Color1");
            RaisePropertyChanged("Color2");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Speed");
            ApplyRealtime();
        }

        private void CreateNewProFileData()
        {
            // Stamping the zone replaces the -1 marker, so once ApplyRealtime saves, later visits
            // restore instead of resetting.
            breathingMode._zoneSel = _selectZone;
            color1 = new SolidColorBrush(
                   Color.FromRgb(
                       255,
                       255,
                       255
                       ));
            color2 = new SolidColorBrush(
                    Color.FromRgb(
                        255,
                        0,
                        0
                        ));
            // Defaults: white and red, brightness 204 of 255, speed 2500.
            brightness = 204;
            speed = 2500;
        }
    }
}
