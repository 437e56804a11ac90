/*
 * Edits the sonic effect of one LED zone: one colour, a brightness, a fade-out time and a filter
 * value. OnNavigatedTo loads slot 8 of the zone named by the LedZone parameter, or fills defaults
 * for an unused slot, then applies once. Each later setter calls ApplyRealtime, which sets those
 * values on the LED model, sends the command, writes the same values into the saved profile, saves
 * settings and publishes the mode name.
 */
using NuaiiLib.Models;
using SYVITRA.Core.Events;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Windows.Media;

namespace NuaiiLib.ViewModels.Led_mode
{
    public class Nua2SonicViewModel : BindableBase, INavigationAware
    {
        private Nua2LEDModel _led = Nua2LEDModel.Instance;
        private LedProfile ledProfile = NuaiiLib.Properties.Settings.Default.LED_mode;
        private LedZone zoneMode = new LedZone();
        private int _selectZone = 0;
        private int _ledSelectMode = (int)iLedMode.Sonic;

        private LEDModeProfile sonicMode;

        private SolidColorBrush color1;
        private byte brightness = 0xff;
        /// <summary>
        /// Field default only; navigation replaces it with the stored value or 2100.
        /// </summary>
        private ulong fadeout = 2000;
        private int filter = 0;
        private IEventAggregator _eaNua2LedSonic;


        public SolidColorBrush Color1
        {
            get
            {
                return color1;
            }
            set
            {
                // Setters store first, then send, save and publish through ApplyRealtime. Color1
                // must not be null, because its Color is read.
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
        public ulong Fadeout
        {
            get
            {
                return fadeout;
            }
            set
            {
                SetProperty(ref fadeout, value);
                ApplyRealtime();
            }
        }
        public int Filter
        {
            get
            {
                return filter;
            }
            set
            {
                SetProperty(ref filter, value);
                ApplyRealtime();
            }
        }

        /// <summary>
        /// Only slot A's colour and brightness, plus FadeOUT and Filter, are set on the device
        /// model before the command is sent.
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

            sonicMode._fadeOutTime = Fadeout;
            sonicMode._filter_29 = Filter;
            sonicMode._brightnessA_34 = Brightness;
            sonicMode._colorA_R = Color1.Color.R;
            sonicMode._colorA_G = Color1.Color.G;
            sonicMode._colorA_B = Color1.Color.B;

            // The zone record goes back at its own index for every zone number, including 0, with
            // no copying into other records.
            zoneMode.Items[8] = sonicMode;
            ledProfile.Items[_selectZone] = zoneMode;
            NuaiiLib.Properties.Settings.Default.LED_mode = ledProfile;
            NuaiiLib.Properties.Settings.Default.Save();
            SendMessage();
        }

        public Nua2SonicViewModel(IEventAggregator ea)
        {
            _eaNua2LedSonic = ea;
        }

        private void SendMessage()
        {
            _eaNua2LedSonic.GetEvent<MessageSentEvent>().Publish(iLedMode.Sonic.ToString());
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        /// <summary>
        /// LedZone must be supplied as an int; with no fallback, a missing value makes the unboxing
        /// cast throw.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            var result = navigationContext.Parameters["LedZone"];
            _selectZone = (int)result;

            zoneMode = ledProfile.Items[_selectZone];
            sonicMode = zoneMode.Items[8];

            // -1 marks an unused slot, which gets defaults instead of stored values.
            if (sonicMode._zoneSel == -1)
            {
                CreateNewProFileData();
            }
            else
            {
                color1 = new SolidColorBrush(Color.FromRgb(sonicMode._colorA_R, sonicMode._colorA_G, sonicMode._colorA_B));
                brightness = sonicMode._brightnessA_34;
                fadeout = sonicMode._fadeOutTime;
                filter = sonicMode._filter_29;
            }

            RaisePropertyChanged("Color1");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Fadeout");
            RaisePropertyChanged("Filter");

            // Applying right after loading also saves the defaults and the new _zoneSel for a
            // fresh slot.
            ApplyRealtime();
        }

        /// <summary>
        /// Defaults are brightness 0xcc (204), fade-out 2100 and filter 0, with the slot marked by
        /// the current zone number.
        /// </summary>
        private void CreateNewProFileData()
        {
            sonicMode._zoneSel = _selectZone;
            color1 = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            brightness = 0xcc;
            fadeout = 2100;
            filter = 0;
        }
    }
}
