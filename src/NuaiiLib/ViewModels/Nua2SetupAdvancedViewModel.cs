/*
 * Backs the advanced setup page, reading from and writing to the shared ThesyconModel instance. It
 * covers the PCM modes for output and line-in, the ASIO safe-mode flag, the buffer size, the
 * sample rate, the latency texts and an activity label. Several getters pull live values from the
 * SDK instead of their backing fields, so after a change the code raises PropertyChanged for those
 * names to make the view read them again. A one-second DispatcherTimer, running only between
 * OnNavigatedTo and OnNavigatedFrom, polls the ASIO state and reloads the rate-dependent values
 * when the sample rate changes. PCM choices are also saved to application settings.
 */
using NuaiiLib.Models;
using System;
using System.Collections.Generic;
using SYVITRA.Core;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace NuaiiLib.ViewModels
{
    public class Nua2SetupAdvancedViewModel : BindableBase, INavigationAware
    {
        private ThesyconModel audioSDK = ThesyconModel.Instance;
        private IApplicationCommands _applicationCommands;
        private readonly IRegionManager _regionManager;

        #region "Stero Mode" Setting
        /// <summary>
        /// Starts at 2 but is replaced in the constructor by the saved PCMout setting.
        /// </summary>
        private uint pcmModeSpeaker = 2;
        private uint pcmModeLinein;
        public uint PCMModeSpeaker
        {
            get
            {
                return pcmModeSpeaker;
            }

            set
            {
                // Both modes go to the SDK in one command, so changing either one resends the
                // other's current value too. The new value is then saved as PCMout.
                SetProperty(ref pcmModeSpeaker, value);

                // Controlhub PCM Command for Speaker and Headphone
                // [ 0: 16-bit 1. 24-bit, 2: 32-bit]

                audioSDK.ThesyconPCMCmd(pcmModeSpeaker, pcmModeLinein);

                // Profile
                Properties.Settings.Default.PCMout = pcmModeSpeaker;
                Properties.Settings.Default.Save();
            }
        }
        public uint PCMModeLinein
        {
            get
            {
                return pcmModeLinein;
            }

            set
            {
                // Sends the same pair command as PCMModeSpeaker and saves the line-in value as
                // PCMin.
                SetProperty(ref pcmModeLinein, value);

                // Controlhub PCM Command for Speaker and Headphone
                // [ 0: 16-bit 1. 24-bit, 2: 32-bit]

                audioSDK.ThesyconPCMCmd(pcmModeSpeaker, pcmModeLinein);

                // Profile
                Properties.Settings.Default.PCMin = pcmModeLinein;
                Properties.Settings.Default.Save();
            }
        }
        #endregion

        #region "ASIO Device" Setting
        //[Thesycon] Safe-Mode on quick buffer adjust so as to work
        private bool _safeMode = false;
        /// <summary>
        /// Holds the last value set; the SetupAsioSafeMode getter ignores it and reads the SDK
        /// instead.
        /// </summary>
        private ulong _setupAsioSafeMode = 0x10000;
        public bool SafeMode
        {
            get { return _safeMode; }
            set
            {
                SetProperty(ref _safeMode, value);

                // Safe mode on maps to the flag value 0x10000 and off maps to 0. GetASIOInfo
                // applies the reverse mapping when loading.
                if (value == true)
                {
                    SetupAsioSafeMode = 0x10000;
                }
                else
                {
                    SetupAsioSafeMode = 0x0;
                }
            }
        }

        //[Thesycon] Safe-Mode on quick buffer adjust so as to work
        public ulong SetupAsioSafeMode
        {
            // Read from the SDK on every get, so the view shows the device's value, not the
            // backing field.
            get { return audioSDK.ThesyconASIOsafemode; }
            set
            {
                SetProperty(ref _setupAsioSafeMode, value);
                audioSDK.ThesyconASIOsafemode = value;
                // The latency texts are raised so their getters read the SDK latencies again after
                // the safe-mode change.
                RaisePropertyChanged("ASIOInput");
                RaisePropertyChanged("ASIOOutput");
            }
        }
        #endregion
        #region "ASIO DEVICE" Setting
        //[Thesycon]  Sample-Rate Set & View

        private uint _asioSamplerate = 44100;
        private uint _asioSupportedSizesCount;
        private uint _asioInputLatency;
        private uint _asioOutputLatency;
        private string _asioSamplerateInfo = "44100 Hz";
        private string _asioInput = "";
        private string _asioOutput = "";
        private List<uint> _asioSupportSize = new List<uint>();
        private int _asioSupportListSelect;
        private string _asioonoffInfo = "ASIO not active";
        DispatcherTimer _timer = new DispatcherTimer();

        public uint ASIOSampleRate
        {
            get
            {
                // Reading the rate also refreshes ASIOSampleRateInfo, so any binding that reads
                // the rate keeps the text in step.
                ASIOSampleRateInfo = _asioSamplerate.ToString() + " Hz";
                return _asioSamplerate;
            }

            set
            {
                SetProperty(ref _asioSamplerate, value);
                ASIOSampleRateInfo = value.ToString() + " Hz";
            }
        }
        public string ASIOSampleRateInfo
        {
            get
            {
                return _asioSamplerateInfo;
            }
            set
            {

                if (_asioSamplerateInfo != value)
                {
                    SetProperty(ref _asioSamplerateInfo, value);
                }
            }
        }
        public uint ASIOSupportedSizesCount
        {
            get { return _asioSupportedSizesCount; }
            set
            {
                _asioSupportedSizesCount = value;
            }
        }

        public uint ASIOInputLatency
        {
            // The getter returns the SDK latency; the setter only updates a field the getter never
            // reads.
            get { return audioSDK.ThesyconASIOInputLatency; }
            set
            {
                SetProperty(ref _asioInputLatency, value);
            }
        }
        public string ASIOInput
        {
            get
            {
                // Latency in samples becomes microseconds by integer division, then splits into
                // whole milliseconds and a two-digit fraction rounded to tens of microseconds.
                // Example: 256 samples at 44100 Hz gives 5804 us, and 804 rounds to 80, giving
                // "256 samples ( 5.80 ms )". When rounding reaches 100, as for 5996 us, the
                // decimal division adds 1 to the whole part and the fraction prints 00, giving
                // 6.00 ms.
                ulong micro_secs = (ASIOInputLatency * 1000000ul) / ASIOSampleRate;
                decimal frac_part = DivAndRound(micro_secs % 1000, 10);
                _asioInput = ASIOInputLatency.ToString() + " samples ( " + ((uint)(micro_secs / 1000 + frac_part / 100)).ToString() + "." + ((uint)(frac_part % 100)).ToString("00") + " ms )";
                return _asioInput;
            }
            set
            {
                SetProperty(ref _asioInput, value);
            }
        }
        public uint ASIOOutputLatency
        {
            get { return audioSDK.ThesyconASIOOutLatency; }
            set
            {
                SetProperty(ref _asioOutputLatency, value);
            }

        }
        public string ASIOOutput
        {
            get
            {
                // Same conversion as ASIOInput, using the SDK output latency.
                ulong micro_secs = (ASIOOutputLatency * 1000000ul) / ASIOSampleRate;
                decimal frac_part = DivAndRound(micro_secs % 1000, 10);
                _asioOutput = ASIOOutputLatency.ToString() + " samples ( " + ((uint)(micro_secs / 1000 + frac_part / 100)).ToString() + "." + ((uint)(frac_part % 100)).ToString("00") + " ms )";
                return _asioOutput;
            }
            set
            {
                SetProperty(ref _asioOutput, value);
            }
        }

        /// <summary>
        /// Integer quotient of x by n, plus one when the remainder is greater than half of n. With
        /// n = 10, 804 gives 80 and 806 gives 81, while 805 stays at 80 because 5 is not greater
        /// than 5.
        /// </summary>
        private static decimal DivAndRound(ulong x, uint n)
        {
            decimal result = x / n;
            if ((x % n) > (n / 2))
                result = result + 1;
            return result;
        }

        public ObservableCollection<string> ASIOBufferSizeList { get; set; }

        public List<uint> ASIOSupportSize
        {
            get
            {
                // Each read refreshes the list from the SDK and rebuilds ASIOBufferSizeList in the
                // same order, so index i means the same size in both. The selected index becomes
                // the position of the SDK's preferred size, or keeps its old value if no size
                // matches.
                _asioSupportSize = audioSDK.ThesyconASIOSupportSize;

                // Clear and move
                ASIOBufferSizeList.Clear();
                for (int i = 0; i < _asioSupportSize.Count; i++)
                {
                    ASIOBufferSizeList.Add(_asioSupportSize[i].ToString() + " samples");
                    if (_asioSupportSize[i] == audioSDK.ThesyconASIOPreferredSize)
                    {
                        _asioSupportListSelect = i;
                    }
                }

                RaisePropertyChanged("ASIOBufferSizeList");
                RaisePropertyChanged("ASIOSupportListSelect");
                return _asioSupportSize;
            }
            set
            {
                _asioSupportSize = value;
                SetProperty(ref _asioSupportSize, value);
            }
        }
        public int ASIOSupportListSelect
        {
            get
            {
                return _asioSupportListSelect;
            }

            set
            {
                SetProperty(ref _asioSupportListSelect, value);

                _asioSupportSize = audioSDK.ThesyconASIOSupportSize;
                // The value indexes the SDK size list, which shares its order with
                // ASIOBufferSizeList, so it must lie within that list.
                audioSDK.ThesyconASIOPreferredSize = _asioSupportSize[value];

                RaisePropertyChanged("ASIOInput");
                RaisePropertyChanged("ASIOOutput");
            }
        }

        public string ASIOonoffInfo
        {
            get
            {
                return _asioonoffInfo;
            }
            set
            {
                SetProperty(ref _asioonoffInfo, value);
            }
        }
        #endregion

        public Nua2SetupAdvancedViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager)
        {
            _regionManager = regionManager;

            _applicationCommands = applicationCommands;
            ASIOBufferSizeList = new ObservableCollection<string>();

            // The ASIO state is queried first, then GetASIOInfo reads the rate, sizes and safe
            // mode from the SDK.
            audioSDK.GetASIOactive();
            GetASIOInfo();

            _timer.Interval = TimeSpan.FromMilliseconds(1000);
            // The timer is only configured here; OnNavigatedTo starts it and OnNavigatedFrom stops
            // it.
            _timer.Tick += _timer_Tick;

            // Fields are set directly, so loading the saved modes neither resends the PCM command
            // nor saves the settings again.
            pcmModeSpeaker = Properties.Settings.Default.PCMout;
            pcmModeLinein = Properties.Settings.Default.PCMin;
            RaisePropertyChanged("PCMModeSpeaker");
            RaisePropertyChanged("PCMModeLinein");

            ASIOSampleRate = audioSDK.ThesyconASIOsamplerate;
            ASIOSampleRateInfo = ASIOSampleRate.ToString() + " Hz";

            RaisePropertyChanged("ASIOInput");
            RaisePropertyChanged("ASIOOutput");
            RaisePropertyChanged("ASIOSupportSize");
            RaisePropertyChanged("ASIOBufferSizeList");
            RaisePropertyChanged("ASIOSupportListSelect");
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            audioSDK.GetASIOactive();
            // Nonzero flags take precedence, so DSD mode is reported even when the active value is
            // also set.
            if (audioSDK.ThesyconASIOflags != 0)
            {
                ASIOonoffInfo = "ASIO active (DSD mode)";
            }
            else if (audioSDK.ThesyconASIOActive != 0)
            {
                ASIOonoffInfo = "ASIO active (PCM mode)";
            }
            else
            {
                ASIOonoffInfo = "ASIO not active";
            }

            System.Console.WriteLine("Setup _timer_Tick 1 : " + audioSDK.ThesyconASIOsamplerate.ToString());
            System.Console.WriteLine("Setup _timer_Tick 2 : " + ASIOSampleRate.ToString());
            // A rate change alters the millisecond latencies. The rate is reloaded and every
            // dependent property raised again, and reading ASIOSupportSize first rebuilds the
            // buffer list from the SDK.
            if (ASIOSampleRate != audioSDK.ThesyconASIOsamplerate)
            {

                ASIOSupportSize.Clear();
                ASIOSampleRate = audioSDK.ThesyconASIOsamplerate;
                ASIOSampleRateInfo = ASIOSampleRate.ToString() + " Hz";
                RaisePropertyChanged("ASIOInput");
                RaisePropertyChanged("ASIOOutput");
                RaisePropertyChanged("ASIOSupportSize");
                RaisePropertyChanged("ASIOBufferSizeList");
                RaisePropertyChanged("ASIOSupportListSelect");
            }
        }

        public void GetASIOInfo()
        {
            // Reading ASIOSupportSize runs its getter, which rebuilds ASIOBufferSizeList and the
            // selected index from the SDK before Clear is applied to the list it returns.
            ASIOSupportSize.Clear();

            ASIOSampleRate = audioSDK.ThesyconASIOsamplerate;

            // The backing field is set directly so that loading does not write the flag back to
            // the SDK through SetupAsioSafeMode. Only the exact value 0x10000 counts as on.
            if (SetupAsioSafeMode == 0x10000)
            {
                _safeMode = true;
            }
            else
            {
                _safeMode = false;
            }

            RaisePropertyChanged("ASIOSupportSize");
            RaisePropertyChanged("SafeMode");
            RaisePropertyChanged("ASIOInput");
            RaisePropertyChanged("ASIOOutput");
            RaisePropertyChanged("ASIOBufferSizeList");
            RaisePropertyChanged("ASIOSupportListSelect");
        }

        private void Default()
        {
            // Reached only through OnNavigatedTo with Default=true, after IsNua2SetupAdvanced has
            // been set. Each assignment sends the PCM pair command and saves, so two commands go
            // out.
            if (IsNua2SetupAdvanced)
            {
                // Default
                PCMModeLinein = 0;
                PCMModeSpeaker = 2;
            }
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Stopping the timer ends SDK polling while the page is not shown.
            _timer.Stop();

            IsNua2SetupAdvanced = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            _timer.Start();

            IsNua2SetupAdvanced = true;

            object oStr = navigationContext.Parameters["Default"];
            if (oStr != null)
            {
                bool bDefault = (bool)oStr;
                if (bDefault == true)
                {
                    Default();
                }
            }
        }
        private bool _isNua2SetupAdvanced = false;

        public bool IsNua2SetupAdvanced
        {
            get { return _isNua2SetupAdvanced; }
            set { _isNua2SetupAdvanced = value; }
        }
    }
}
