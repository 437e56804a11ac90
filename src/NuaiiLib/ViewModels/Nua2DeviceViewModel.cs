/*
 * Backs the Prism device settings view with state mirrored from three shared model objects: the
 * Nahimic effect model, the device model and the Thesycon model. The constructor reads effect
 * states, endpoint flags and the stored sample-rate index into fields. It also subscribes to
 * default-device changes and to system power and session events, and wires the commands. Setters
 * write user changes straight back to the models, while several getters request region navigation
 * or rewrite labels whenever they are read. The navigation callbacks choose which output and input
 * views to show, and the resume handler re-applies the stored sample rate.
 */
using NuaiiLib.Models;
using NuaiiLib.Notifications;
using SYVITRA.Core;
using SYVITRA.Core.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Prism.Regions;
using Microsoft.Win32;
using NuaiiLib.Properties;

namespace NuaiiLib.ViewModels
{
    public class Nua2DeviceViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Each reference is fetched once from its type's static Instance property. Every effect,
        /// device and firmware call in this class goes through these three fields.
        /// </summary>
        ThesyconModel thesycon = ThesyconModel.Instance;
        NahimicAPOModel nahimicAPOModel = NahimicAPOModel.Instance;
        Nua2DeviceModel _audiodevice = Nua2DeviceModel.Instance;

        private IApplicationCommands _applicationCommands;

        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Starts true, so the 2-channel layout is assumed until the constructor copies the device
        /// model's channel flags.
        /// </summary>
        private bool _is2ch = true;
        public bool Is2ch
        {
            get { return _is2ch; }
            set
            {
                SetProperty(ref _is2ch, value);
            }
        }

        private bool _is71ch;
        public bool Is71ch
        {
            get { return _is71ch; }
            set
            {
                SetProperty(ref _is71ch, value);
            }
        }

        private bool _is71ch_Ext = false;
        public bool Is71ch_Ext
        {
            get { return _is71ch_Ext; }
            set
            {
                SetProperty(ref _is71ch_Ext, value);
            }
        }

        /// <summary>
        /// The constructor sets this only when the device is not in 7.1 mode but reports the
        /// extended 7.1 flag. RaiseCustomInteraction turns it into the argument 1 or 0 for
        /// Set71CardSwitchTo2CH.
        /// </summary>
        private bool _is71ch_Switch_2ch = false;
        public bool Is71ch_Switch_2ch
        {
            get { return _is71ch_Switch_2ch; }
            set
            {
            }
        }


        /// <summary>
        /// Event aggregator used to publish MessageSentEvent strings to other parts of the program,
        /// such as NAHIMICDISABLE, ASIODSD, ASIODSDDISABLE, LineinEnable and MICEnable.
        /// </summary>
        private IEventAggregator _eaNua2DeviceVM;

        /// <summary>
        /// Selected index into the 18-entry 7.1 rate table of SampleRateIndex71. The default 7 maps
        /// to 24-bit 48000.
        /// </summary>
        private int sampleRateIndex71 = 7;

        /// <summary>
        /// Selected index into the 24-entry 2-channel table of SampleRateIndex2CH. The default 9
        /// maps to 24-bit 48000, and 6, 7, 14, 15, 22 and 23 are the 352800 and 384000 entries that
        /// count as over the limit.
        /// </summary>
        private int sampleRateIndex2CH = 9;

        public Nua2DeviceViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager, IEventAggregator ea)
        {
            // Copies the SDK status into a bindable flag first, so the NAHIMICDISABLE publish
            // further down can test it.
            if (!nahimicAPOModel.NahimicSDKStatus)
            {
                IsNahimicSDKNotReady = true;
            }
            else
            {
                IsNahimicSDKNotReady = false;
            }

            // Upgrade migrates user settings, and clearing and saving the flag keeps this block to
            // a single run. The same run resets bass, treble and voice clarity to fixed gains and
            // switches those effects and both capture effects off in the model.
            if (Settings.Default.IsUpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.IsUpgradeRequired = false;
                Settings.Default.Save();
                nahimicAPOModel.BassBoostState = false;
                nahimicAPOModel.BassBoostGain = 50.0f;
                nahimicAPOModel.TrebleBoostState = false;
                nahimicAPOModel.TrebleBoostGain = 33.0f;
                nahimicAPOModel.VoiceClarityState = false;
                nahimicAPOModel.VoiceClarityGain = 33.0f;
                nahimicAPOModel.VolumeStabilizerState = false;
                nahimicAPOModel.NoiseReductionState = false;
            }

            // Cleared here. InitAudioSetting and the 2-channel branch below set it again from a
            // stored index.
            IsSampleRateOver = false;
            _regionManager = regionManager;
            _applicationCommands = applicationCommands;
            _eaNua2DeviceVM = ea;

            // This publish has to stay after the aggregator is stored above, because before that
            // assignment the field is still null.
            if (IsNahimicSDKNotReady)
            {
                _eaNua2DeviceVM.GetEvent<MessageSentEvent>().Publish("NAHIMICDISABLE");
            }

            // Global render and capture processing are switched on for each new instance.
            // OnPowerModeChanged turns both off on suspend and back on after resume.
            nahimicAPOModel.RenderGlobalState = true;
            nahimicAPOModel.CaptureGlobalState = true;

            // Writes the backing field rather than IsNahimicReverb, so the model's reverb state
            // and gain are not written back. The preset property set in the switch then passes its
            // IsNahimicReverb check because the field is already true. Example: a model
            // ReverbFilter of 2 sets IsNahimicReverbLive, which writes filter 2 back with gain 80
            // and labels the reverb LIVE. A value outside 0 to 5 selects no preset and leaves the
            // label at OFF.
            if (nahimicAPOModel.ReverbState)
            {
                isNahimicReverb = true;
                switch (NahimicReverbFilter)
                {
                    case 0:
                        IsNahimicReverbStudio = true;
                        break;
                    case 1:
                        IsNahimicReverbTheater = true;
                        break;
                    case 2:
                        IsNahimicReverbLive = true;
                        break;
                    case 3:
                        IsNahimicReverbCave = true;
                        break;
                    case 4:
                        IsNahimicReverbChurch = true;
                        break;
                    case 5:
                        IsNahimicReverbStadium = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                isNahimicReverb = false;
                NahimicReverbOnOff = "OFF";
            }

            // Fills the fields directly, so the model is not rewritten. The compressor label and
            // preset flags are derived later, when the IsNahimicCompressor getter is read.
            if (nahimicAPOModel.SmartVolumeState)
            {
                isNahimicCompressor = true;
                nahimicCompressorFilter = nahimicAPOModel.SmartVolumePreset;
            }
            else
            {
                NahimicCompressorOnOff = "OFF";
            }

            // Surround is taken from the model without going through its setter, so only the label
            // is set here.
            isNahimicSurround = nahimicAPOModel.SurroundState;
            if (isNahimicSurround)
            {
                NahimicSurroundOnOff = "ON";
            }
            else
            {
                NahimicSurroundOnOff = "OFF";
            }

            // The level is truncated to an int. When the stabilizer is off, the info label keeps
            // its initial OFF. The noise reduction block below follows the same rule.
            isNahimicCapVolume = nahimicAPOModel.VolumeStabilizerState;
            _nahimicVolume = (int)nahimicAPOModel.VolumeStabilizerLevel;
            if (isNahimicCapVolume)
            {
                NahimicVolumeInfo = _nahimicVolume.ToString() + " %";
            }

            isNahimicCapNoise = nahimicAPOModel.NoiseReductionState;
            _nahimicNoise = (int)nahimicAPOModel.NoiseReductionLevel;
            if (isNahimicCapNoise)
            {
                NahimicNoiseInfo = _nahimicNoise.ToString() + " %";
            }

            // Each command is bound to a private handler that updates the selection flags and
            // tells the device model which endpoint to make the default.
            SpeakerCommand = new DelegateCommand(SpeakerRegion);
            SpdifCommand = new DelegateCommand(SpdifRegion);
            LineinCommand = new DelegateCommand(LineinRegion);
            MicCommand = new DelegateCommand(MicRegion);
            HeadphoneCommand = new DelegateCommand(HeadphoneRegion);
            SampleRateCommand = new DelegateCommand(SampleRate);

            // Subscribed before InitAudioSetting runs, so from here on every default-device change
            // is routed to MyCoreAudio_DefRenderDeviceChange.
            _audiodevice.AudioDefaultDeviceChange += MyCoreAudio_DefRenderDeviceChange;

            // At this point InitAudioSetting tests sampleRateIndex2CH while it still holds its
            // default 9, so it leaves IsSampleRateOver false. The branch below re-evaluates that
            // flag after loading the device's index.
            InitAudioSetting();

            Is71ch = _audiodevice.IsNUA2_71ch;
            Is2ch = _audiodevice.IsNUA2_2ch;
            Is71ch_Ext = _audiodevice.IsNUA2_71ch_Ext;
            // The stored index goes into the backing field, followed by a manual notification,
            // instead of through the setter. The setter would call Nua2DeviceModelSampleRate2 and
            // write the rate back to the device.
            if (Is71ch)
            {
                _is71ch_Switch_2ch = false;
                sampleRateIndex71 = _audiodevice.AudioSampleRateIndex;
                RaisePropertyChanged("SampleRateIndex71");
            }
            else
            {
                if (Is71ch_Ext)
                {
                    _is71ch_Switch_2ch = true;
                }
                sampleRateIndex2CH = _audiodevice.AudioSampleRateIndex;
                RaisePropertyChanged("SampleRateIndex2CH");
                // Example: a stored 2-channel index of 15, which is 24-bit 384000, sets
                // IsSampleRateOver.
                if (sampleRateIndex2CH == 6 || sampleRateIndex2CH == 7 || sampleRateIndex2CH == 14 || sampleRateIndex2CH == 15 || sampleRateIndex2CH == 22 || sampleRateIndex2CH == 23)
                {
                    IsSampleRateOver = true;
                }
            }
            // Raised by hand because _is71ch_Switch_2ch was written through its field above.
            RaisePropertyChanged("Is71ch_Switch_2ch");

            // Created before the command, because RaiseCustomInteraction calls Raise on this
            // request.
            CustomNotificationRequest = new InteractionRequest<ICustomNotification>();
            CustomNotificationCommand = new DelegateCommand(RaiseCustomInteraction);

            // SystemEvents events are static, so these handlers run on every power-mode change and
            // session end while the process is alive.
            SystemEvents.PowerModeChanged += OnPowerModeChanged;
            SystemEvents.SessionEnding += SystemEvents_SessionEnding;
        }

        private bool isSampleRateOver = false;
        /// <summary>
        /// True while the 2-channel rate is one of the 352800 or 384000 entries. SampleRateIndex71
        /// always clears it, and SampleRateIndex2CH clears it and sets it again only for those
        /// entries.
        /// </summary>
        public bool IsSampleRateOver
        {
            get { return isSampleRateOver; }
            set
            {
                SetProperty(ref isSampleRateOver, value);
            }
        }

        #region privateCheckNahimicStatusbyState
        private bool _isnahimicSDKNotReady = false;
        public bool IsNahimicSDKNotReady
        {
            get { return _isnahimicSDKNotReady; }
            set
            {
                SetProperty(ref _isnahimicSDKNotReady, value);
            }
        }

        private bool isNahimicRender = true;
        /// <summary>
        /// Master switch for the playback effects. Switching it off saves surround, compressor and
        /// reverb and turns each off through its setter, so the model sees the change; switching it
        /// on restores the saved values. Two offs in a row save the already cleared values, so a
        /// later on leaves all three off.
        /// </summary>
        public bool IsNahimicRender
        {
            get { return isNahimicRender; }
            set
            {
                SetProperty(ref isNahimicRender, value);
                if (value == false)
                {
                    _beforeSetSurround = IsNahimicSurround;
                    _beforeSetCompressor = IsNahimicCompressor;
                    _beforeSetReverb = IsNahimicReverb; 
                    IsNahimicSurround = false;
                    IsNahimicCompressor = false;
                    IsNahimicReverb = false;
                }
                else
                {
                    IsNahimicSurround = _beforeSetSurround;
                    IsNahimicCompressor = _beforeSetCompressor;
                    IsNahimicReverb = _beforeSetReverb;
                }
                // Prompts bindings to re-read IsNahimicCompressor, whose getter rebuilds the
                // compressor label and preset flags from the current filter.
                RaisePropertyChanged("IsNahimicCompressor");
            }
        }

        private bool _isNahimicCapture = true;
        /// <summary>
        /// Same save-and-restore pattern as IsNahimicRender, applied to noise reduction and the
        /// volume stabilizer on the capture side.
        /// </summary>
        public bool IsNahimicCapture
        {
            get { return _isNahimicCapture; }
            set
            {
                SetProperty(ref _isNahimicCapture, value);
                if (value == false)
                {
                    _beforeSetCapNoise = IsNahimicCapNoise;
                    _beforeSetCapVolume = IsNahimicCapVolume;
                    IsNahimicCapNoise = false;
                    IsNahimicCapVolume = false;
                }
                else
                {
                    IsNahimicCapNoise = _beforeSetCapNoise;
                    IsNahimicCapVolume = _beforeSetCapVolume;
                }
            }
        }

        /// <summary>
        /// Snapshots taken when a master switch goes off. All start false, so switching a master on
        /// before it was ever switched off turns its effects off.
        /// </summary>
        private bool _beforeSetSurround = false;
        private bool _beforeSetCompressor = false;
        private bool _beforeSetReverb = false;
        private bool _beforeSetCapNoise = false;
        private bool _beforeSetCapVolume = false;

        private bool isNahimicSurround;
        /// <summary>
        /// Every set, even with an unchanged value, rewrites both the ON/OFF label and the model's
        /// SurroundState.
        /// </summary>
        public bool IsNahimicSurround
        {
            get { return isNahimicSurround; }
            set
            {
                SetProperty(ref isNahimicSurround, value);
                if (isNahimicSurround)
                {   
                    NahimicSurroundOnOff = "ON";
                    nahimicAPOModel.SurroundState = true;
                }
                else
                {
                    NahimicSurroundOnOff = "OFF";
                    nahimicAPOModel.SurroundState = false;
                }
            }
        }

        private string nahimicSurroundOnOff = "OFF";
        public string NahimicSurroundOnOff
        {
            get { return nahimicSurroundOnOff; }
            set
            {
                SetProperty(ref nahimicSurroundOnOff, value);
            }
        }
        #endregion

        #region privateCompressorRegion
        private bool isNahimicCompressor;
        /// <summary>
        /// The getter derives display state from nahimicCompressorFilter on every read. With the
        /// compressor on, it sets the label to the preset name and raises that preset's flag; with
        /// it off, it sets OFF and clears all three flags. It then notifies all three preset
        /// properties. Example: on with filter 1 yields BALANCED.
        /// </summary>
        public bool IsNahimicCompressor
        {
            get
            {
                if (isNahimicCompressor == true)
                {
                    switch (nahimicCompressorFilter)
                    {
                        case 0:
                            NahimicCompressorOnOff = "LOUDER";
                            isnahimicCompressorLOUDER = true;
                            break;
                        case 1:
                            NahimicCompressorOnOff = "BALANCED";
                            isnahimicCompressorBALANCED = true;
                            break;
                        case 2:
                            NahimicCompressorOnOff = "SOFTER";
                            isnahimicCompressorSOFTER = true;
                            break;
                    }
                }
                else
                {
                    NahimicCompressorOnOff = "OFF";
                    isnahimicCompressorLOUDER = false;
                    isnahimicCompressorSOFTER = false;
                    isnahimicCompressorBALANCED = false;
                }
                MyPropertyChangeCompressor();
                return isNahimicCompressor;
            }

            // Each set writes a fixed smart-volume gain of 100 and the new state to the model.
            // When on, the preset label is not rebuilt here but on the next read of the getter.
            set
            {
                SetProperty(ref isNahimicCompressor, value);
                isNahimicCompressor = value;
                nahimicAPOModel.SmartVolumeGain = 100.0f;
                nahimicAPOModel.SmartVolumeState = isNahimicCompressor;
                if (isNahimicCompressor==false)
                {
                    NahimicCompressorOnOff = "OFF";
                }
            }
        }

        private bool isnahimicCompressorLOUDER = false;
        /// <summary>
        /// Behaves like one radio button of three. Only true selects preset 0: this writes the
        /// preset to the model through NahimicCompressorFilter even while the compressor is off,
        /// clears the other two flags, and shows LOUDER if the compressor is on. False changes
        /// nothing but still raises the three notifications.
        /// </summary>
        public bool IsnahimicCompressorLOUDER
        {
            get
            {
                return isnahimicCompressorLOUDER;
            }
            set
            {
                if (value == true)
                {
                    NahimicCompressorFilter = 0;
                    isnahimicCompressorSOFTER = !value;
                    isnahimicCompressorBALANCED = !value;
                    isnahimicCompressorLOUDER = value;
                    if (IsNahimicCompressor)
                    {
                        NahimicCompressorOnOff = "LOUDER";
                    }
                }
                MyPropertyChangeCompressor();
            }
        }
        private bool isnahimicCompressorBALANCED = false;
        /// <summary>
        /// Same rules as the LOUDER selector, for preset 1 and the label BALANCED.
        /// </summary>
        public bool IsnahimicCompressorBALANCED
        {
            get
            {
                return isnahimicCompressorBALANCED;
            }
            set
            {  
                if (value == true)
                {
                    NahimicCompressorFilter = 1;
                    isnahimicCompressorSOFTER = !value;
                    isnahimicCompressorBALANCED = value;
                    isnahimicCompressorLOUDER = !value;
                    if (IsNahimicCompressor)
                    {
                        NahimicCompressorOnOff = "BALANCED";
                    }
                }
                MyPropertyChangeCompressor();
            }
        }
        private bool isnahimicCompressorSOFTER = false;
        /// <summary>
        /// Same rules as the LOUDER selector, for preset 2 and the label SOFTER.
        /// </summary>
        public bool IsnahimicCompressorSOFTER
        {
            get
            {

                return isnahimicCompressorSOFTER;
            }
            set
            {
                if (value == true)
                {
                    NahimicCompressorFilter = 2;
                    isnahimicCompressorSOFTER = value;
                    isnahimicCompressorBALANCED = !value;
                    isnahimicCompressorLOUDER = !value;
                    if (IsNahimicCompressor)
                    {
                        NahimicCompressorOnOff = "SOFTER";
                    }
                }
                MyPropertyChangeCompressor();
            }
        }

        private string _nahimicCompressorOnOff = "OFF";
        /// <summary>
        /// Displayed compressor text, either OFF or a preset name. Several getters write it as well
        /// as setters, so reading other properties can change it.
        /// </summary>
        public string NahimicCompressorOnOff
        {
            get
            {
                return _nahimicCompressorOnOff;
            }
            set
            {
                SetProperty(ref _nahimicCompressorOnOff, value);
            }
        }

        private int nahimicCompressorFilter = 0;
        /// <summary>
        /// Reading this also sets the label to the preset name for values 0 to 2, whether or not
        /// the compressor is on; other values leave the label alone. The setter stores the raw
        /// value without a range check, passes it with a gain of 100 to MySetSmartVolume, and
        /// raises no notification.
        /// </summary>
        public int NahimicCompressorFilter
        {
            get
            {
                switch (nahimicCompressorFilter)
                {
                    case 0:
                        NahimicCompressorOnOff = "LOUDER";
                        break;
                    case 1:
                        NahimicCompressorOnOff = "BALANCED";
                        break;
                    case 2:
                        NahimicCompressorOnOff = "SOFTER";
                        break;
                }
                return nahimicCompressorFilter;
            }

            set
            {
                nahimicCompressorFilter = value;
                nahimicAPOModel.SmartVolumeGain = 100.0f;
                nahimicAPOModel.MySetSmartVolume(nahimicCompressorFilter);
            }
        }

        private bool isSetNahimicCompressor;
        public bool IsSetNahimicCompressor
        {
            get { return isSetNahimicCompressor; }
            set
            {
                SetProperty(ref isSetNahimicCompressor, value);
            }
        }

        /// <summary>
        /// Raised together because selecting one preset changes all three flags.
        /// </summary>
        private void MyPropertyChangeCompressor()
        {
            RaisePropertyChanged("IsnahimicCompressorSOFTER");
            RaisePropertyChanged("IsnahimicCompressorBALANCED");
            RaisePropertyChanged("IsnahimicCompressorLOUDER");
        }
        #endregion

        #region privateReverbRegion
        private bool isNahimicReverb;
        /// <summary>
        /// Turning reverb off writes the state and a fixed gain of 80 to the model, sets the label
        /// to OFF, clears all six preset flags and notifies them. Turning it on re-selects the
        /// preset that matches the model's current ReverbFilter, which writes that filter back and
        /// sets the label.
        /// </summary>
        public bool IsNahimicReverb
        {
            get { return isNahimicReverb; }
            set
            {
                SetProperty(ref isNahimicReverb, value);
                isNahimicReverb = value;
                nahimicAPOModel.ReverbState = isNahimicReverb;
                nahimicAPOModel.ReverbGain = 80.0f;
                if (isNahimicReverb == false)
                {
                    NahimicReverbOnOff = "OFF";
                    isnahimicReverbStudio = false;
                    isnahimicReverbLive = false;
                    isnahimicReverbTheater = false;
                    isnahimicReverbCave = false;
                    isnahimicReverbChurch = false;
                    isnahimicReverbStadium = false;
                    MyPropertyChange();
                }
                else
                {
                    switch (NahimicReverbFilter)
                    {
                        case 0:
                            IsNahimicReverbStudio = true;
                            break;
                        case 1:
                            IsNahimicReverbTheater = true;
                            break;
                        case 2:
                            IsNahimicReverbLive = true;
                            break;
                        case 3:
                            IsNahimicReverbCave = true;
                            break;
                        case 4:
                            IsNahimicReverbChurch = true;
                            break;
                        case 5:
                            IsNahimicReverbStadium = true;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private bool isnahimicReverbStudio = false;
        /// <summary>
        /// Radio-style selector for reverb preset 0. It acts only while reverb is on and the value
        /// is true: it then writes filter 0 to the model, shows STUDIO and clears the other five
        /// flags. In every case all six notifications are raised, so bound controls re-read the
        /// flags even when nothing changed.
        /// </summary>
        public bool IsNahimicReverbStudio
        {
            get
            {
                return isnahimicReverbStudio;
            }
            set
            {
                if (IsNahimicReverb)
                {
                    if (value == true)
                    {
                        NahimicReverbFilter = 0;
                        NahimicReverbOnOff = "STUDIO";
                        isnahimicReverbStudio = true;
                        isnahimicReverbTheater = false;
                        isnahimicReverbLive = false;
                        isnahimicReverbCave = false;
                        isnahimicReverbChurch = false;
                        isnahimicReverbStadium = false;
                    }
                }
                MyPropertyChange();
            }
        }

        private bool isnahimicReverbTheater = false;
        /// <summary>
        /// Preset 1, shown as THEATER; same rules as the Studio selector.
        /// </summary>
        public bool IsNahimicReverbTheater
        {
            get
            {
                return isnahimicReverbTheater;
            }
            set
            {
                if (IsNahimicReverb)
                {
                    if (value == true)
                    {
                        NahimicReverbFilter = 1;
                        NahimicReverbOnOff = "THEATER";
                        isnahimicReverbStudio = false;
                        isnahimicReverbTheater = true;
                        isnahimicReverbLive = false;
                        isnahimicReverbCave = false;
                        isnahimicReverbChurch = false;
                        isnahimicReverbStadium = false;
                    }
                }
                MyPropertyChange();
            }
        }

        private bool isnahimicReverbLive = false;
        /// <summary>
        /// Preset 2, shown as LIVE; same rules as the Studio selector.
        /// </summary>
        public bool IsNahimicReverbLive
        {
            get
            {
                return isnahimicReverbLive;
            }
            set
            {
                if (IsNahimicReverb)
                {
                    if (value == true)
                    {
                        NahimicReverbFilter = 2;
                        NahimicReverbOnOff = "LIVE";
                        isnahimicReverbStudio = false;
                        isnahimicReverbTheater = false;
                        isnahimicReverbLive = true;
                        isnahimicReverbCave = false;
                        isnahimicReverbChurch = false;
                        isnahimicReverbStadium = false;
                    }
                }
                MyPropertyChange();
            }
        }

        private bool isnahimicReverbCave = false;
        /// <summary>
        /// Preset 3, shown as CAVE; same rules as the Studio selector.
        /// </summary>
        public bool IsNahimicReverbCave
        {
            get
            {
                return isnahimicReverbCave;
            }
            set
            {
                if (IsNahimicReverb)
                {
                    if (value == true)
                    {
                        NahimicReverbFilter = 3;
                        NahimicReverbOnOff = "CAVE";
                        isnahimicReverbStudio = false;
                        isnahimicReverbTheater = false;
                        isnahimicReverbLive = false;
                        isnahimicReverbCave = true;
                        isnahimicReverbChurch = false;
                        isnahimicReverbStadium = false;
                    }
                }
                MyPropertyChange();
            }
        }

        private bool isnahimicReverbChurch = false;
        /// <summary>
        /// Preset 4, shown as CHURCH; same rules as the Studio selector.
        /// </summary>
        public bool IsNahimicReverbChurch
        {
            get
            {
                return isnahimicReverbChurch;
            }
            set
            {
                if (IsNahimicReverb)
                {
                    if (value == true)
                    {
                        NahimicReverbFilter = 4;
                        NahimicReverbOnOff = "CHURCH";
                        isnahimicReverbStudio = false;
                        isnahimicReverbTheater = false;
                        isnahimicReverbLive = false;
                        isnahimicReverbCave = false;
                        isnahimicReverbChurch = true;
                        isnahimicReverbStadium = false;
                    }
                }
                MyPropertyChange();
            }
        }

        private bool isnahimicReverbStadium = false;
        /// <summary>
        /// Preset 5, shown as STADIUM; same rules as the Studio selector.
        /// </summary>
        public bool IsNahimicReverbStadium
        {
            get
            {
                return isnahimicReverbStadium;
            }
            set
            {
                if (IsNahimicReverb)
                {
                    if (value == true)
                    {
                        NahimicReverbFilter = 5;
                        NahimicReverbOnOff = "STADIUM";
                        isnahimicReverbStudio = false;
                        isnahimicReverbTheater = false;
                        isnahimicReverbLive = false;
                        isnahimicReverbCave = false;
                        isnahimicReverbChurch = false;
                        isnahimicReverbStadium = true;
                    }
                }
                MyPropertyChange();
            }
        }

        private int nahimicReverbFilter = 0;
        /// <summary>
        /// The getter returns the model's live ReverbFilter cast to int, not the backing field. The
        /// setter stores the field and forwards the value with a fixed gain of 80 to
        /// MySetReverbFilter, without a notification.
        /// </summary>
        public int NahimicReverbFilter
        {
            get
            {
                return (int)nahimicAPOModel.ReverbFilter;
            }

            set
            {
                nahimicReverbFilter = value;
                nahimicAPOModel.ReverbGain = 80.0f;
                nahimicAPOModel.MySetReverbFilter(nahimicReverbFilter);
            }
        }

        private string _nahimicReverbOnOff = "OFF";
        public string NahimicReverbOnOff
        {
            get
            {
                return _nahimicReverbOnOff;
            }
            set
            {
                SetProperty(ref _nahimicReverbOnOff, value);
            }
        }
        /// <summary>
        /// Raised together because any reverb preset change rewrites all six flags.
        /// </summary>
        private void MyPropertyChange()
        {
            RaisePropertyChanged("IsNahimicReverbStudio");
            RaisePropertyChanged("IsNahimicReverbTheater");
            RaisePropertyChanged("IsNahimicReverbLive");
            RaisePropertyChanged("IsNahimicReverbCave");
            RaisePropertyChanged("IsNahimicReverbChurch");
            RaisePropertyChanged("IsNahimicReverbStadium");
        }
        #endregion

        #region captureVolume

        private bool isNahimicCapVolume;
        /// <summary>
        /// Each set writes the state to the model and rebuilds the info label. Example: on with
        /// NahimicVolume 40 gives "40 %"; off gives "OFF".
        /// </summary>
        public bool IsNahimicCapVolume
        {
            get { return isNahimicCapVolume; }
            set
            {
                SetProperty(ref isNahimicCapVolume, value);
                nahimicAPOModel.VolumeStabilizerState = value;
                if (isNahimicCapVolume)
                {
                    NahimicVolumeInfo = NahimicVolume.ToString() + " %";
                }
                else
                {
                    NahimicVolumeInfo = "OFF";
                }
            }
        }


        private int _nahimicVolume;
        /// <summary>
        /// Moving the level also switches the stabilizer on if it was off. The label is written
        /// before that switch, and the switch then writes the same text again.
        /// </summary>
        public int NahimicVolume
        {
            get { return _nahimicVolume; }
            set
            {
                SetProperty(ref _nahimicVolume, value);
                nahimicAPOModel.VolumeStabilizerLevel = value;
                NahimicVolumeInfo = NahimicVolume.ToString() + " %";
                if (!IsNahimicCapVolume)
                {
                    IsNahimicCapVolume = true;
                }
            }
        }

        private string _NahimicVolumeInfo = "OFF";
        public string NahimicVolumeInfo
        {
            get
            {
                return _NahimicVolumeInfo;
            }
            set
            {
                SetProperty(ref _NahimicVolumeInfo, value);
            }
        }

        #endregion

        #region captureNoise

        private bool isNahimicCapNoise;
        /// <summary>
        /// Same pattern as IsNahimicCapVolume, using NahimicNoise for the label and
        /// NoiseReductionState in the model.
        /// </summary>
        public bool IsNahimicCapNoise
        {
            get { return isNahimicCapNoise; }
            set
            {
                SetProperty(ref isNahimicCapNoise, value);
                nahimicAPOModel.NoiseReductionState = value;
                if (isNahimicCapNoise)
                {
                    NahimicNoiseInfo = NahimicNoise.ToString() + " %";
                }
                else
                {
                    NahimicNoiseInfo = "OFF";
                }
            }
        }


        private int _nahimicNoise;
        /// <summary>
        /// Moving the level turns noise reduction on if it was off, then writes the label from the
        /// new level, e.g. 25 gives "25 %".
        /// </summary>
        public int NahimicNoise
        {
            get { return _nahimicNoise; }
            set
            {
                SetProperty(ref _nahimicNoise, value);
                nahimicAPOModel.NoiseReductionLevel = value;
                if (!IsNahimicCapNoise)
                {
                    IsNahimicCapNoise = true;
                }
                NahimicNoiseInfo = _nahimicNoise.ToString() + " %";
            }
        }

        private string _NahimicNoiseInfo = "OFF";
        public string NahimicNoiseInfo
        {
            get
            {
                return _NahimicNoiseInfo;
            }
            set
            {
                SetProperty(ref _NahimicNoiseInfo, value);
            }
        }

        #endregion

        #region Default
        /// <summary>
        /// Resets the device when navigation carries a true Default parameter.
        /// </summary>
        private void Default()
        {
            // Does nothing unless this view is the active navigation target, as tracked by
            // IsNua2Device.
            if (IsNua2Device)
            {

                // With all four endpoints disabled, only the headphone output view is requested,
                // with the Default flag passed on. The effects are not switched off in this
                // branch.
                if (IsSpeakerEnable == false && IsSpdifEnable == false && IsMicEnable == false && IsLineinEnable == false)
                {
                    NavigationParameters param = new NavigationParameters();
                    param.Add("Default", true);
                    _regionManager.RequestNavigate("OutputRegion", "Headphone", param);
                }
                else
                {
                    // Each effect is switched off through its setter, so every off state is
                    // written to the model.
                    IsNahimicSurround = false;
                    IsNahimicReverb = false;
                    IsNahimicCompressor = false;
                    IsNahimicCapVolume = false;
                    IsNahimicCapNoise = false;
                    NavigationParameters param = new NavigationParameters();
                    param.Add("Default", true);
                    // Speaker is shown when the speaker is selected, or when neither speaker nor
                    // S/PDIF is. With S/PDIF selected, no output navigation is requested. The
                    // input side applies the same rule to mic and line-in.
                    if (_isSpeaker == true)
                    {
                        _regionManager.RequestNavigate("OutputRegion", "Speaker", param);
                    }
                    else if (_isSpeaker == false && _isSpdif==false)
                    {
                        _regionManager.RequestNavigate("OutputRegion", "Speaker", param);
                    }

                    if (_isMic == true)
                    {
                        _regionManager.RequestNavigate("InputRegion", "Mic", param);
                    }
                    else if (_isLinein == false && _isMic == false)
                    {
                        _regionManager.RequestNavigate("InputRegion", "Mic", param);
                    }
                }

                // The hardware reset runs in both branches and is followed by a blocking
                // two-second pause on the calling thread.
                thesycon.ThesyconHWReset();
                System.Threading.Thread.Sleep(2000);
            }
        }
        #endregion

        /// <summary>
        /// Backing field for IsSpdif. _checkAudioDeviceState also writes it directly, which
        /// bypasses the setter.
        /// </summary>
        private bool _isSpdif;

        #region ASIOAudioRegion

        /// <summary>
        /// Instantialize notification request
        /// </summary>
        public InteractionRequest<ICustomNotification> CustomNotificationRequest { get; set; }
        /// <summary>
        /// Bound command that shows the custom notification through RaiseCustomInteraction.
        /// </summary>
        public DelegateCommand CustomNotificationCommand { get; set; }

        public DelegateCommand HeadphoneCommand { get; private set; }

        /// <summary>
        /// Navigates the output region to Headphone directly, then clears the S/PDIF selection.
        /// </summary>
        private void HeadphoneRegion()
        {
            _regionManager.RequestNavigate("OutputRegion", "Headphone");
            IsSpdif = false;
        }
        public DelegateCommand SpeakerCommand { get; private set; }
        /// <summary>
        /// Marks the speaker as the selected output and asks the device model to make it the
        /// default. The 2-channel sample-rate setter also calls this after a high-rate change.
        /// </summary>
        private void SpeakerRegion()
        {
            IsSpeaker = true;
            IsSpdif = false;
            _audiodevice.SetDefaultSpeaker();
        }

        public DelegateCommand SampleRateCommand { get; private set; }
        /// <summary>
        /// Only re-applies the speaker as the default device. The rate itself is changed by the
        /// SampleRateIndex setters.
        /// </summary>
        private void SampleRate()
        {

            _audiodevice.SetDefaultSpeaker();
        }


        public DelegateCommand SpdifCommand { get; private set; }
        /// <summary>
        /// Marks S/PDIF as the selected output, clears the speaker flag, and makes S/PDIF the
        /// default in the device model.
        /// </summary>
        private void SpdifRegion()
        {
            IsSpdif = true;
            IsSpeaker = false;
            _audiodevice.SetDefaultSPDIF();
        }

        public DelegateCommand LineinCommand { get; private set; }
        /// <summary>
        /// Selects line-in over mic and makes it the default input. The 2-channel sample-rate
        /// setter also calls this for the highest rates.
        /// </summary>
        private void LineinRegion()
        {
            IsLinein = true;
            IsMic = false;
            _audiodevice.SetDefaultLinein();
        }
        public DelegateCommand MicCommand { get; private set; }

        /// <summary>
        /// Selects mic over line-in and makes it the default input.
        /// </summary>
        private void MicRegion()
        {
            IsLinein = false;
            IsMic = true;
            _audiodevice.SetDefaultMIC();
        }

        private bool _isSpeaker = true;
        /// <summary>
        /// Reading this while it is true requests navigation of the output region to Speaker. Any
        /// binding refresh can therefore trigger navigation. The setter only stores the value.
        /// </summary>
        public bool IsSpeaker
        {
            get { if (_isSpeaker)
                {
                    _regionManager.RequestNavigate("OutputRegion", "Speaker");
                }
                return _isSpeaker;
            }
            set { SetProperty(ref _isSpeaker, value); }
        }

        /// <summary>
        /// Same pattern as IsSpeaker: a read while true requests the Spdif view in the output
        /// region.
        /// </summary>
        public bool IsSpdif
        {
            get
            {
                if (_isSpdif)
                {
                    _regionManager.RequestNavigate("OutputRegion", "Spdif");
                }
                return _isSpdif;
            }
            set { SetProperty(ref _isSpdif, value); }
        }

        private bool _isMic=true;
        /// <summary>
        /// A read while true requests the Mic view in the input region.
        /// </summary>
        public bool IsMic
        {
            get { if (_isMic)
                {
                    _regionManager.RequestNavigate("InputRegion", "Mic");
                }
                return _isMic; }
            set { SetProperty(ref _isMic, value); }
        }

        private bool _isLinein;
        /// <summary>
        /// Besides navigating to Linein when true, each read turns global capture processing off
        /// while line-in is selected and back on otherwise.
        /// </summary>
        public bool IsLinein
        {
            get {
                if (_isLinein)
                {
                    _regionManager.RequestNavigate("InputRegion", "Linein");
                    nahimicAPOModel.CaptureGlobalState = false;
                }
                else
                {
                    nahimicAPOModel.CaptureGlobalState = true;
                }
                return _isLinein; }
            set { SetProperty(ref _isLinein, value); }
        }
        /// <summary>
        /// Refreshes the endpoint state after a matching device-change event and tells other parts
        /// of the program whether only the ASIO/DSD path is left.
        /// </summary>
        private void _checkAudioDeviceState()
        {
            IsSpeakerEnable = _audiodevice.IsSpeakerEnable;
            IsSpdifEnable = _audiodevice.IsSpdifEnable;
            IsMicEnable = _audiodevice.IsMicEnable;
            IsLineinEnable = _audiodevice.IsLineinEnable;
            // When all four endpoints are disabled, it sets IsDeviceEnable, whose getter sends the
            // output region to Headphone, and publishes ASIODSD.
            if (IsSpeakerEnable == false && IsSpdifEnable == false && IsMicEnable == false && IsLineinEnable == false)
            {
                IsDeviceEnable = true;
                _eaNua2DeviceVM.GetEvent<MessageSentEvent>().Publish("ASIODSD");
     
            }
            else
            {
                _eaNua2DeviceVM.GetEvent<MessageSentEvent>().Publish("ASIODSDDISABLE");
                IsDeviceEnable = false;
                // The fields are set directly, and a notification is raised only for whichever one
                // is true. A binding re-reading that getter then requests its navigation.
                _isSpeaker = _audiodevice.IsSpeakerDefDevice;
                _isSpdif = _audiodevice.IsSpdifDefDevice;
                if (_isSpeaker == true)
                {
                    RaisePropertyChanged("IsSpeaker");
                }
                if (_isSpdif == true)
                {
                    RaisePropertyChanged("IsSpdif");
                }
            }

            // Published in both branches, after the enabled flags have been refreshed.
            _eaNua2DeviceVM.GetEvent<MessageSentEvent>().Publish("LineinEnable");
            _eaNua2DeviceVM.GetEvent<MessageSentEvent>().Publish("MICEnable");
        }
        private bool _isSpeakerEnable = true;
        public bool IsSpeakerEnable
        {
            get { return _isSpeakerEnable; }
            set { SetProperty(ref _isSpeakerEnable, value); }
        }
        private bool _isSpdifEnable = true;
        public bool IsSpdifEnable
        {
            get { return _isSpdifEnable; }
            set { SetProperty(ref _isSpdifEnable, value); }
        }
        private bool _isMicEnable = true;
        public bool IsMicEnable
        {
            get { return _isMicEnable; }
            set { SetProperty(ref _isMicEnable, value); }
        }
        private bool _isLineinEnable = true;
        public bool IsLineinEnable
        {
            get { return _isLineinEnable; }
            set { SetProperty(ref _isLineinEnable, value); }
        }
        #endregion

        #region ASIOSampleRateRegion
        /// <summary>
        /// Copies each endpoint's enabled and default flags from the device model through the
        /// setters, then derives IsSampleRateOver from the current 2-channel index. It runs from
        /// the constructor and from MyCoreAudio_DefRenderDeviceChange.
        /// </summary>
        private void InitAudioSetting()
        {
            IsSpeakerEnable = _audiodevice.IsSpeakerEnable;
            IsSpeaker = _audiodevice.IsSpeakerDefDevice;
            IsSpdifEnable = _audiodevice.IsSpdifEnable;
            IsSpdif = _audiodevice.IsSpdifDefDevice;
            IsMicEnable = _audiodevice.IsMicEnable;
            IsMic = _audiodevice.IsMicDefDevice;
            IsLineinEnable = _audiodevice.IsLineinEnable;
            IsLinein = _audiodevice.IsLineinDefDevice;
            if (sampleRateIndex2CH == 6 || sampleRateIndex2CH == 7 || sampleRateIndex2CH == 14 || sampleRateIndex2CH == 15 || sampleRateIndex2CH == 22 || sampleRateIndex2CH == 23)
            {
                IsSampleRateOver = true;
            }
            else
            {
                IsSampleRateOver = false;
            }
        }

        /// <summary>
        /// Shows the notification. Only a confirmed result switches the card, passing 1 when
        /// _is71ch_Switch_2ch is set and 0 otherwise.
        /// </summary>
        private void RaiseCustomInteraction()
        {
            //Instantiating the CustomNotification instance and raising the IntractionalRequest
            CustomNotificationRequest.Raise(new CustomNotification { Title = "Custom Notification" }, r =>
                {
                    if (r.Confirmed == true)
                    {
                        if (_is71ch_Switch_2ch == true)
                        {
                            _audiodevice.Set71CardSwitchTo2CH(1);
                        }
                        else
                        {
                            _audiodevice.Set71CardSwitchTo2CH(0);
                        }
                    }
                }
            );
        }


        /// <summary>
        /// Index into the 7.1 rate table. Setting it reprograms the device and always clears
        /// IsSampleRateOver, because this table has no rate above 192000.
        /// </summary>
        public int SampleRateIndex71
        {
            get { return sampleRateIndex71; }
            set
            {               
                SetProperty(ref sampleRateIndex71, value);
                IsSampleRateOver = false;
                // Indices map in blocks of six to 16, 24 and 32 bits, each block listing 44100,
                // 48000, 88200, 96000, 176400 and 192000. For example, 9 is 24-bit 96000. An index
                // outside 0 to 17 sends nothing to the device but is still stored below.
                switch (value)
                {
                    case 0:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "44100");
                        break;
                    case 1:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "48000");
                        break;
                    case 2:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "88200");
                        break;
                    case 3:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "96000");
                        break;
                    case 4:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "176400");
                        break;
                    case 5:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "192000");
                        break;
                    case 6:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "44100");
                        break;
                    case 7:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "48000");
                        break;
                    case 8:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "88200");
                        break;
                    case 9:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "96000");
                        break;
                    case 10:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "176400");
                        break;
                    case 11:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "192000");
                        break;
                    case 12:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "44100");
                        break;
                    case 13:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "48000");
                        break;
                    case 14:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "88200");
                        break;
                    case 15:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "96000");
                        break;
                    case 16:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "176400");
                        break;
                    case 17:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "192000");
                        break;
                }
                
                // The constructor reads this value back from the device model to restore the
                // selection.
                _audiodevice.AudioSampleRateIndex = value;
            }
        }

        /// <summary>
        /// Index into the 2-channel rate table. Every set reprograms the device, even when the
        /// value is unchanged.
        /// </summary>
        public int SampleRateIndex2CH
        {
            get { return sampleRateIndex2CH; }
            set
            {
           
                SetProperty(ref sampleRateIndex2CH, value);
                IsSampleRateOver = false;
                // Indices map in blocks of eight to 16, 24 and 32 bits, each block adding 352800
                // and 384000 to the six rates of the 7.1 table. For example, 14 is 24-bit 352800.
                switch (value)
                    {
                        case 0:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "44100");
                        break;
                    case 1:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "48000");
                        break;
                    case 2:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "88200");
                        break;
                    case 3:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "96000");
                        break;
                    case 4:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "176400");
                        break;
                    case 5:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "192000");
                        break;
                    case 6:
                        // For the two highest rates in each block, after a 100 ms pause, line-in
                        // and speaker are reselected as defaults and IsSampleRateOver is set.
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "352800");
                        System.Threading.Thread.Sleep(100);
                        LineinRegion();
                        SpeakerRegion();
                        IsSampleRateOver = true;
                        break;
                    case 7:
                        _audiodevice.Nua2DeviceModelSampleRate2("16", "384000");
                        System.Threading.Thread.Sleep(100);
                        LineinRegion();
                        SpeakerRegion();
                        IsSampleRateOver = true;
                        break;
                    case 8:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "44100");
                        break;
                    case 9:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "48000");
                        break;
                    case 10:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "88200");
                        break;
                    case 11:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "96000");
                        break;
                    case 12:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "176400");
                        break;
                    case 13:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "192000");
                        break;
                    case 14:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "352800");
                        System.Threading.Thread.Sleep(100);
                        LineinRegion();
                        SpeakerRegion();
                        IsSampleRateOver = true;
                        break;
                    case 15:
                        _audiodevice.Nua2DeviceModelSampleRate2("24", "384000");
                        System.Threading.Thread.Sleep(100);
                        LineinRegion();
                        SpeakerRegion();
                        IsSampleRateOver = true;
                        break;
                    case 16:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "44100");
                        break;
                    case 17:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "48000");
                        break;
                    case 18:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "88200");
                        break;
                    case 19:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "96000");
                        break;
                    case 20:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "176400");
                        break;
                    case 21:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "192000");
                        break;
                    case 22:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "352800");
                        System.Threading.Thread.Sleep(100);
                        LineinRegion();
                        SpeakerRegion();
                        IsSampleRateOver = true;
                        break;
                    case 23:
                        _audiodevice.Nua2DeviceModelSampleRate2("32", "384000");
                        System.Threading.Thread.Sleep(100);
                        LineinRegion();
                        SpeakerRegion();
                        IsSampleRateOver = true;
                        break;
                    default:
                        break;
                }

                // Stored even for values outside 0 to 23, which hit the default case and send
                // nothing.
                _audiodevice.AudioSampleRateIndex = value;
            }
        }

        #endregion

        #region MCOAudioGetGlobalVolumeRegion

        /// <summary>
        /// A read while true sends the output region to Headphone. _checkAudioDeviceState and
        /// OnNavigatedTo set it when every endpoint is disabled.
        /// </summary>
        bool _isDeviceEnable = false;
        public bool IsDeviceEnable
        {
            get
            {
                if (_isDeviceEnable)
                {
                    _regionManager.RequestNavigate("OutputRegion", "Headphone");
                }
                return _isDeviceEnable;
            }
            set { SetProperty(ref _isDeviceEnable, value); }
        }

        #endregion

        #region isNavigationTarget
        
        /// <summary>
        /// Returning true lets Prism reuse this single instance for every navigation to the view
        /// instead of creating a new one.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }
        #endregion

        #region isNavigatedFrom,isNavigatedTo
        
        /// <summary>
        /// Clearing this makes Default a no-op while the view is not the navigation target.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            IsNua2Device = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsNua2Device = true;           
            // A Default parameter of true runs the reset, and a false one does nothing more. With
            // no parameter, the views are chosen from the current endpoint flags.
            var o = navigationContext.Parameters["Default"];
            if (o != null)
            {
                if ((bool)o)
                {
                    Default();
                }
            }
            else
            {
                #region Default audio device check
                if (IsSpeakerEnable == false && IsSpdifEnable == false && IsMicEnable == false && IsLineinEnable == false)
                {
                    _regionManager.RequestNavigate("OutputRegion", "Headphone");
                    _eaNua2DeviceVM.GetEvent<MessageSentEvent>().Publish("ASIODSD");
                    IsDeviceEnable = true;
                }
                else
                {
                    // Reading IsSpeaker, IsSpdif and IsLinein here runs their getters, which
                    // request the same navigations themselves. IsLinein's getter also sets the
                    // capture state.
                    if (IsSpeaker)
                    {
                        _regionManager.RequestNavigate("OutputRegion", "Speaker");
                    }
                    else if (IsSpdif)
                    {
                        _regionManager.RequestNavigate("OutputRegion", "Spdif");
                    }
                    else
                    {
                        _regionManager.RequestNavigate("OutputRegion", "Speaker");
                    }
                    // The mic test reads the field, so its getter's navigation is not triggered
                    // here.
                    if (_isMic == true)
                    {
                        _regionManager.RequestNavigate("InputRegion", "Mic");
                    }
                    else if (IsLinein == true)
                    {
                        _regionManager.RequestNavigate("InputRegion", "Linein");
                    }
                    else
                    {
                        _regionManager.RequestNavigate("InputRegion", "Mic");
                    }

                }
                #endregion
            }
        }
        #endregion

        #region Nua2DeviceName


        private bool isNua2Device;
        /// <summary>
        /// Set true by OnNavigatedTo and false by OnNavigatedFrom. Default checks it before
        /// resetting anything.
        /// </summary>
        public bool IsNua2Device
        {
            get { return isNua2Device; }
            set
            {
                SetProperty(ref isNua2Device, value);
            }
        }
        #endregion

        #region MyCoreAudio_DefRenderDeviceChange

        /// <summary>
        /// Raised by the device model when the default audio device changes.
        /// </summary>
        public void MyCoreAudio_DefRenderDeviceChange(object sender, Nua2DeviceModel.AudioDefaultDeviceChangedArgs e)
        {
            // Compares the string form of Plugged with one fixed GUID string. A match re-checks
            // which endpoints are enabled and default; any other value reloads the full endpoint
            // settings.
            if (e.Plugged.ToString() == "9c119480-ddc2-4954-a150-5bd240d454ad")
            {
                _checkAudioDeviceState();
            }
            else
            {
                InitAudioSetting();
            }
        }

        #endregion

        private void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {
                // Waits five seconds on the calling thread before touching the device, then
                // re-enables global render and capture processing.
                System.Threading.Thread.Sleep(5000);
                nahimicAPOModel.RenderGlobalState = true;
                nahimicAPOModel.CaptureGlobalState = true;
                // Re-applies the saved rate by switching to a different index and back, so the
                // device receives two rate writes that end on the saved one. Example: a 7.1 index
                // of 6 goes 6, 7, 6, and any other index i goes to 6 and back to i. The 2-channel
                // side uses 8 and 9 the same way, and restoring an over-limit index reselects
                // line-in and speaker. Both blocks run if both channel flags are true.
                int sampleRateIndex = 0;
                if (Is71ch)
                {
                    sampleRateIndex = sampleRateIndex71;
                    if (sampleRateIndex == 6)
                    {
                        SampleRateIndex71 = 7;
                    }
                    else
                    {
                        SampleRateIndex71 = 6;
                    }
                    SampleRateIndex71 = sampleRateIndex;
                }
                if (Is2ch)
                {
                    sampleRateIndex = sampleRateIndex2CH;
                    if (sampleRateIndex == 8)
                    {
                        SampleRateIndex2CH = 9;
                    }
                    else
                    {
                        SampleRateIndex2CH = 8;
                    }
                    SampleRateIndex2CH = sampleRateIndex;
                }
            }
            // On suspend, global render and capture processing are switched off.
            if (e.Mode == PowerModes.Suspend)
            {
                // The relay call is made only when FwVersion is at least the fixed threshold.
                if (thesycon.FwVersion >= 0x104)
                {
                    thesycon.SetSpeakerRCARelay();
                }                
                nahimicAPOModel.RenderGlobalState = false;
                nahimicAPOModel.CaptureGlobalState = false;
            }
        }

        /// <summary>
        /// Makes the same firmware-gated relay call as on suspend, but leaves the global processing
        /// states unchanged.
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            if (thesycon.FwVersion >= 0x104)
            {
                thesycon.SetSpeakerRCARelay();
            }
        }
    }
}
