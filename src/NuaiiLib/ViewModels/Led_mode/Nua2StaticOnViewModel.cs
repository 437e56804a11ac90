/*
 * Edits the static-on LED effect, a single colour and brightness, for one LED zone or for all of
 * them. Navigation loads the stored slot for the chosen zone. That load and every later colour or
 * brightness change send the effect to Nua2LEDModel, write it back into the LED profile, save the
 * settings and publish an On message. OnNavigatedTo must run before either property is set,
 * because the slot and colour that ApplyRealtime uses are only assigned there.
 */
using System.Windows.Media;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using NuaiiLib.Models;
using SYVITRA.Core.Events;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2StaticOnViewModel : BindableBase, INavigationAware
    {
        LEDModeProfile staticOnMode;
        /// <summary>
        /// Read once from settings when the view model is created, then edited and saved in place.
        /// </summary>
        private LedProfile ledProfile = Properties.Settings.Default.LED_mode;
        private int _ledSelectMode = (int)iLedMode.On;

        private byte _brightness = byte.MaxValue;
        public SolidColorBrush StaticOnColor
        {
            get { return staticOnColor; }
            set { SetProperty(ref staticOnColor, value); ApplyRealtime(); }
        }
        public byte Brightness
        {
            get { return _brightness; }
            set { SetProperty(ref _brightness, value); ApplyRealtime(); }
        }
        private SolidColorBrush staticOnColor;
        private Nua2LEDModel _led = Nua2LEDModel.Instance;

        public DelegateCommand SendMessageCommand { get; private set; }
        private int _selectZone;

        private Prism.Events.IEventAggregator _eaNua2LedStaticOn;
        public Nua2StaticOnViewModel(Prism.Events.IEventAggregator ea)
        {
            _eaNua2LedStaticOn = ea;
            SendMessageCommand = new DelegateCommand(SendMessage);
        }

        private void SendMessage()
        {
            _eaNua2LedStaticOn.GetEvent<MessageSentEvent>().Publish(iLedMode.On.ToString());
        }

        private void ApplyRealtime()
        {
            // Sends the hardware command first, then copies the same values into slot 1 of the
            // zone's profile.
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            _led.Color_A = staticOnColor.Color;
            _led.Brightness_A = Brightness;
            _led.LEDSendCmd();
            staticOnMode._brightnessA_34 = Brightness;
            staticOnMode._colorA_R = StaticOnColor.Color.R;
            staticOnMode._colorA_G = StaticOnColor.Color.G;
            staticOnMode._colorA_B = StaticOnColor.Color.B;

            // Zone 0 stands for all zones, so the effect is written to slot 1 of zones 1, 2 and 3.
            if (_selectZone == 0)
            {
                ledProfile.Items[1].Items[1] = staticOnMode;
                ledProfile.Items[2].Items[1] = staticOnMode;
                ledProfile.Items[3].Items[1] = staticOnMode;
            }
            else
            {
                ledProfile.Items[_selectZone].Items[1] = staticOnMode;
            }

            Properties.Settings.Default.LED_mode = ledProfile;
            Properties.Settings.Default.Save();
            SendMessage();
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
            // When present, the zone must be an int. Without it, the view edits all zones and
            // reads zone 1's stored slot.
            var LedZone = navigationContext.Parameters["LedZone"];
            if (LedZone != null)
            {
                _selectZone = (int)LedZone;
            }
            else
            {
                _selectZone = 0;
            }

            if (_selectZone == 0)
            {
                staticOnMode = ledProfile.Items[1].Items[1];
            }
            else
            {
                staticOnMode = ledProfile.Items[_selectZone].Items[1];
            }

            // A _zoneSel of -1 marks a slot that was never set. Such a slot is claimed for this
            // zone and starts white at brightness 204, which is 80 percent of 255.
            if (staticOnMode._zoneSel == -1)
            {
                staticOnMode._zoneSel = _selectZone;
                staticOnColor = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                _brightness = 204;
            }
            else
            {
                staticOnColor = new SolidColorBrush(Color.FromRgb(staticOnMode._colorA_R, staticOnMode._colorA_G, staticOnMode._colorA_B));
                _brightness = staticOnMode._brightnessA_34;
            }
            RaisePropertyChanged("StaticOnColor");
            RaisePropertyChanged("Brightness");
            ApplyRealtime();
        }
    }
}
