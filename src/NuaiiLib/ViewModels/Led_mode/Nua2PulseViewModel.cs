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
        private LedProfile ledProfile = NuaiiLib.Properties.Settings.Default.LED_mode;
        private LedZone zoneMode = new LedZone();
        private int _selectZone = 0;
        private int _ledSelectMode = (int)iLedMode.Pulse;

        private LEDModeProfile plusMode;

        private SolidColorBrush plusColor1;
        private SolidColorBrush plusColor2;
        private SolidColorBrush plusColor3;
        private SolidColorBrush plusColor4;
        private SolidColorBrush plusColor5;
        private SolidColorBrush plusColor6;
        private SolidColorBrush plusColor7;

        private byte brightness = 0xff;
        private ulong speed = 3000;
        private IEventAggregator _eaNua2LedPulse;

        public SolidColorBrush PlusColor1
        {
            get { return plusColor1; }
            set
            {
                SetProperty(ref plusColor1, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PlusColor2
        {
            get { return plusColor2; }
            set
            {
                SetProperty(ref plusColor2, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PlusColor3
        {
            get { return plusColor3; }
            set
            {
                SetProperty(ref plusColor3, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PlusColor4
        {
            get { return plusColor4; }
            set
            {
                SetProperty(ref plusColor4, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PlusColor5
        {
            get { return plusColor5; }
            set
            {
                SetProperty(ref plusColor5, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PlusColor6
        {
            get { return plusColor6; }
            set
            {
                SetProperty(ref plusColor6, value);
                ApplyRealtime();
            }
        }
        public SolidColorBrush PlusColor7
        {
            get { return plusColor7; }
            set
            {
                SetProperty(ref plusColor7, value);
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

        private void ApplyRealtime()
        {
            _led.LEDMode = (byte)_ledSelectMode;
            _led.Zone = (byte)_selectZone;
            _led.SpeedON = Speed;
            _led.SpeedOFF = Speed;
            _led.Brightness_A = Brightness;
            _led.Color_A = plusColor1.Color;
            _led.Brightness_B = Brightness;
            _led.Color_B = plusColor2.Color;
            _led.Brightness_C = Brightness;
            _led.Color_C = plusColor3.Color;
            _led.Brightness_D = Brightness;
            _led.Color_D = plusColor4.Color;
            _led.Brightness_E = Brightness;
            _led.Color_E = plusColor5.Color;
            _led.Brightness_F = Brightness;
            _led.Color_F = plusColor6.Color;
            _led.Brightness_G = Brightness;
            _led.Color_G = plusColor7.Color;
            _led.LEDSendCmd();

            plusMode._speedOnTime = Speed;
            plusMode._speedOffTime = Speed;
            plusMode._brightnessA_34 = Brightness;
            plusMode._colorA_R = PlusColor1.Color.R;
            plusMode._colorA_G = PlusColor1.Color.G;
            plusMode._colorA_B = PlusColor1.Color.B;

            plusMode._brightnessB_40 = Brightness;
            plusMode._colorB_R = PlusColor2.Color.R;
            plusMode._colorB_G = PlusColor2.Color.G;
            plusMode._colorB_B = PlusColor2.Color.B;

            plusMode._brightnessC_46 = Brightness;
            plusMode._colorC_R = PlusColor3.Color.R;
            plusMode._colorC_G = PlusColor3.Color.G;
            plusMode._colorC_B = PlusColor3.Color.B;

            plusMode._brightnessD_52 = Brightness;
            plusMode._colorD_R = PlusColor4.Color.R;
            plusMode._colorD_G = PlusColor4.Color.G;
            plusMode._colorD_B = PlusColor4.Color.B;

            plusMode._brightnessE_58 = Brightness;
            plusMode._colorE_R = PlusColor5.Color.R;
            plusMode._colorE_G = PlusColor5.Color.G;
            plusMode._colorE_B = PlusColor5.Color.B;

            plusMode._brightnessF_64 = Brightness;
            plusMode._colorF_R = PlusColor6.Color.R;
            plusMode._colorF_G = PlusColor6.Color.G;
            plusMode._colorF_B = PlusColor6.Color.B;

            plusMode._brightnessG_70 = Brightness;
            plusMode._colorG_R = PlusColor7.Color.R;
            plusMode._colorG_G = PlusColor7.Color.G;
            plusMode._colorG_B = PlusColor7.Color.B;

            zoneMode.Items[2] = plusMode;
            if (_selectZone == 0)
            {
                ledProfile.Items[1] = zoneMode;
                ledProfile.Items[2].Items[2] = plusMode;
                ledProfile.Items[3].Items[2] = plusMode;
            }
            else
            {
                ledProfile.Items[_selectZone] = zoneMode;
            }
            NuaiiLib.Properties.Settings.Default.LED_mode = ledProfile;
            NuaiiLib.Properties.Settings.Default.Save();
            SendMessage();
        }

        public Nua2PulseViewModel(IEventAggregator ea)
        {
            _eaNua2LedPulse = ea;
        }

        private void SendMessage()
        {
            _eaNua2LedPulse.GetEvent<MessageSentEvent>().Publish(iLedMode.Pulse.ToString());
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
            var result = navigationContext.Parameters["LedZone"];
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
                plusMode = ledProfile.Items[1].Items[2];
            }
            else
            {
                zoneMode = ledProfile.Items[_selectZone];
                plusMode = ledProfile.Items[_selectZone].Items[2];
            }

            if (plusMode._zoneSel == -1)
            {
                CreateNewProFileDataPlue();
            }
            else
            {
                plusColor1 = new SolidColorBrush(Color.FromRgb(plusMode._colorA_R, plusMode._colorA_G, plusMode._colorA_B));
                plusColor2 = new SolidColorBrush(Color.FromRgb(plusMode._colorB_R, plusMode._colorB_G, plusMode._colorB_B));
                plusColor3 = new SolidColorBrush(Color.FromRgb(plusMode._colorC_R, plusMode._colorC_G, plusMode._colorC_B));
                plusColor4 = new SolidColorBrush(Color.FromRgb(plusMode._colorD_R, plusMode._colorD_G, plusMode._colorD_B));
                plusColor5 = new SolidColorBrush(Color.FromRgb(plusMode._colorE_R, plusMode._colorE_G, plusMode._colorE_B));
                plusColor6 = new SolidColorBrush(Color.FromRgb(plusMode._colorF_R, plusMode._colorF_G, plusMode._colorF_B));
                plusColor7 = new SolidColorBrush(Color.FromRgb(plusMode._colorG_R, plusMode._colorG_G, plusMode._colorG_B));
                brightness = plusMode._brightnessA_34;
                speed = plusMode._speedOnTime;
            }

            RaisePropertyChanged("PlusColor1");
            RaisePropertyChanged("PlusColor2");
            RaisePropertyChanged("PlusColor3");
            RaisePropertyChanged("PlusColor4");
            RaisePropertyChanged("PlusColor5");
            RaisePropertyChanged("PlusColor6");
            RaisePropertyChanged("PlusColor7");
            RaisePropertyChanged("Brightness");
            RaisePropertyChanged("Speed");

            ApplyRealtime();
        }

        private void CreateNewProFileDataPlue()
        {
            plusMode._zoneSel = 0;
            speed = 1750;
            brightness = 0xcc;

            plusColor1 = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0xff));
            plusColor2 = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0x00));
            plusColor3 = new SolidColorBrush(Color.FromRgb(0x00, 0xff, 0x00));
            plusColor4 = new SolidColorBrush(Color.FromRgb(0x00, 0x00, 0xff));
            plusColor5 = new SolidColorBrush(Color.FromRgb(0xff, 0xff, 0x00));
            plusColor6 = new SolidColorBrush(Color.FromRgb(0x00, 0xff, 0xff));
            plusColor7 = new SolidColorBrush(Color.FromRgb(0xff, 0x00, 0xff));
        }
    }
}
