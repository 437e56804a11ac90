/*
 * Edits the wave LED effect, with its colour, brightness, speed and direction, for one LED zone or
 * for all of them. The effect is stored in slot 15 of each zone's profile. OnNavigatedTo loads or
 * creates the slot and sends it once. After that, each property change sends the effect through
 * Nua2LEDModel, writes it back into the profile, saves the settings and publishes a Wave message.
 * The slot is only loaded on navigation, so no property may be set before it.
 */
using System.Windows.Media;
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Prism.Regions;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2WaveViewModel : BindableBase, INavigationAware
    {
        private int _ledSelectMode = (int)iLedMode.Wave;
        private int _selectZone;
        /// <summary>
        /// Replaced on navigation by the stored value or by CreateNewProFileData's 204, as the
        /// initial speed is.
        /// </summary>
        private byte brightness = byte.MaxValue;

        private LEDModeProfile waveMode;

        private LedZone zoneMode = new LedZone();
        private LedProfile ledProfile = Properties.Settings.Default.LED_mode;
        private Nua2LEDModel _led = Nua2LEDModel.Instance;

        private SolidColorBrush color1;
        private ulong speed = 2000;
        private int direction = 0;
        public SolidColorBrush Color1
        {
            get { return color1; }
            set { SetProperty(ref color1, value); ApplyRealtime(); }
        }
        public byte Brightness
        {
            get { return brightness; }
            set { SetProperty(ref brightness, value); ApplyRealtime(); }
        }
        public ulong Speed
        {
            get { return speed; }
            set { SetProperty(ref speed, value); ApplyRealtime(); }
        }
        public int Direction
        {
            get { return direction; }
            set { SetProperty(ref direction, value); ApplyRealtime(); }
        }

        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            _led.SpeedA = Speed;
            // Direction 2 goes to the device as 3, while the profile keeps the value the view
            // chose, so Direction 2 sends 3 but stores 2. Other values pass through unchanged.
            if (Direction == 2)
            {
                _led.Direction = 3;
            }
            else
            {
                _led.Direction = Direction;
            }
            _led.Brightness_A = Brightness;
            _led.Color_A = color1.Color;
            _led.LEDSendCmd();
            waveMode._speedATime = Speed;
            waveMode._direction_27 = Direction;
            waveMode._brightnessA_34 = Brightness;
            waveMode._colorA_R = Color1.Color.R;
            waveMode._colorA_G = Color1.Color.G;
            waveMode._colorA_B = Color1.Color.B;
            zoneMode.Items[15] = waveMode;

            // Zone 0 stands for all zones. The whole zone object returns to zone 1, while zones 2
            // and 3 take only the wave slot and keep their other slots as they were.
            if (_selectZone == 0)
            {
                ledProfile.Items[1] = zoneMode;
                ledProfile.Items[2].Items[15] = waveMode;
                ledProfile.Items[3].Items[15] = waveMode;
            }
            else
            {
                ledProfile.Items[_selectZone] = zoneMode;
            }
            Properties.Settings.Default.LED_mode = ledProfile;
            Properties.Settings.Default.Save();
            SendMessage();
        }

        private Prism.Events.IEventAggregator _eaNua2LedWave;
        public Nua2WaveViewModel(Prism.Events.IEventAggregator ea)
        {
            _eaNua2LedWave = ea;
        }

        private void SendMessage()
        {
            _eaNua2LedWave.GetEvent<MessageSentEvent>().Publish(iLedMode.Wave.ToString());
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
            // When present, the zone must be an int. A missing zone means zone 0, which reads zone
            // 1's profile.
            var LedZone = navigationContext.Parameters["LedZone"];
            if(LedZone != null)
            {
                _selectZone = (int)LedZone;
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

            waveMode = zoneMode.Items[15];

            // A _zoneSel of -1 marks a slot that was never set, and it gets default values instead
            // of stored ones.
            if (waveMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                color1 = new SolidColorBrush(Color.FromRgb(waveMode._colorA_R, waveMode._colorA_G, waveMode._colorA_B));
                brightness = waveMode._brightnessA_34;
                speed = waveMode._speedATime;
                direction = waveMode._direction_27;
            }

            RaisePropertyChanged("Color1");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Speed");
            RaisePropertyChanged("Direction");
            // Raises change notifications for the fields assigned directly above, then sends and
            // saves the loaded values once.
            ApplyRealtime();
        }

        /// <summary>
        /// Claims the slot for the current zone and starts it white at brightness 204, speed 1750
        /// and direction 0. The slot keeps its old colour and speed until ApplyRealtime copies
        /// these values in.
        /// </summary>
        private void CreateNewProFileData()
        {
            waveMode._zoneSel = _selectZone;
            color1 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            brightness = 204;
            speed = 1750;
            direction = 0;
        }
    }
}
