/*
 * Keeps one shared model of the card's Windows audio endpoints (speaker, S/PDIF, line-in and
 * microphone), picked out by friendly name and form factor, and exposes their volume, mute,
 * enable, default-device and peak-meter state as properties and events. The constructor checks
 * firmware through gApi, fills the endpoint fields in InitAudioDeviceList, registers the instance
 * for endpoint notifications and starts a 30 ms timer that publishes peak levels. Property setters
 * push values to the endpoints. The per-endpoint volume callbacks and the IMMNotificationClient
 * methods copy changes made elsewhere back into the fields and raise events. Sample rate, channel
 * layout and default-device changes go through delegates bound from two native libraries, which
 * are loaded once into static fields.
 */
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace NuaiiLib.Models
{
    public class Nua2DeviceModel : IMMNotificationClient
    {
        #region Declare

        /// <summary>
        /// Holds this same instance once the constructor has registered it with DevEnum, so the
        /// enumerator and the callback registration refer to one object.
        /// </summary>
        private IMMNotificationClient notifyClient;
        /// <summary>
        /// The one enumerator used for the device list, the default-endpoint lookups and the
        /// notification callback registration.
        /// </summary>
        private MMDeviceEnumerator DevEnum = new MMDeviceEnumerator();
        /// <summary>
        /// Every active or disabled endpoint on the system, not only the card's;
        /// InitAudioDeviceList walks it to pick out the four endpoints below.
        /// </summary>
        private MMDeviceCollection _DevList;
        private MMDevice _defdevice;
        /// <summary>
        /// Each of these four stays null until InitAudioDeviceList finds a matching endpoint. The
        /// timer checks for null, but most volume and mute setters dereference them directly, so
        /// they need the endpoint to exist.
        /// </summary>
        private MMDevice _speakerMMDevice = null;
        private MMDevice _spdifMMDevice = null;
        private MMDevice _lineinMMDevice = null;
        private MMDevice _micMMDevice = null;
        /// <summary>
        /// Endpoint IDs copied from the matching devices. The notification callbacks and the native
        /// default-device and sample-rate calls compare against or pass these strings, and they
        /// stay null when no endpoint matched.
        /// </summary>
        private string _audioSpeakerID;
        private string _audioSpdifID;
        private string _audioMicID;
        private string _audioLineID;
        /// <summary>
        /// Static delegate into Channel.dll, bound only if that library loads; callers test
        /// _channelDLLFun before invoking it.
        /// </summary>
        static NUASetChannel _myChannel;

        /// <summary>
        /// Plays the speaker test clip; its TestAudioSpeaker flag is switched on by
        /// SpeakerTestAsync and off by SpeakerLostFocus.
        /// </summary>
        private AudioPlayer _audioplayer = new AudioPlayer();
        /// <summary>
        /// Created with the model itself, so the constructor can query it for the card type and
        /// firmware version before any endpoint is enumerated.
        /// </summary>
        private ThesyconModel gApi = new ThesyconModel();

        /// <summary>
        /// Win32 loader calls used to bind NUAudio.dll and Channel.dll at run time and to release
        /// them in the finalizer.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string path);
        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr lib);
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr lib, string funcname);
        /// <summary>
        /// Used only to start the external firmware tool from the constructor when the user agrees
        /// to update.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern int ShellExecute(IntPtr hwnd, StringBuilder lpszOp, StringBuilder lpszFile, StringBuilder lpszParams, StringBuilder lpszDir, int FsShowCmd);

        /// <summary>
        /// Report buffer for MicBoostFW; the setter replaces it with a fresh zeroed 128-byte array
        /// on every call, so no byte carries over from an earlier call.
        /// </summary>
        private byte[] _usbSetCommand = new byte[128];

        #endregion

        #region Property
        /// <summary>
        /// Lazy&lt;T&gt; with its default mode builds the instance at most once even when several
        /// threads read Instance at the same time, and not before the first read.
        /// </summary>
        private static readonly Lazy<Nua2DeviceModel>
            _lazyInstance =
            new Lazy<Nua2DeviceModel>(() => new Nua2DeviceModel());

        /// <summary>
        /// Shared entry point; the first read runs the full constructor, which includes the
        /// firmware prompt, device enumeration and timer start.
        /// </summary>
        public static Nua2DeviceModel Instance
        {
            get
            {
                return _lazyInstance.Value;
            }
        }

        #region Speaker Device
        /// <summary>
        /// Current speaker channel count (2, 4, 6 or 8). It is set from the endpoint's
        /// physical-speaker mask at start-up and from CheckSpeakerChannel, and it decides how many
        /// meter channels the timer reads.
        /// </summary>
        private int _speakerChannel_2_4_51_71 = 2;
        public int SpeakerChannel_2_4_51_71
        {
            get
            {
                return _speakerChannel_2_4_51_71;
            }

            // Writing here also sends the count as text to Channel.dll when that library was
            // bound, for example 6 becomes "6". Writes to the backing field elsewhere skip that
            // native call.
            set
            {
                _speakerChannel_2_4_51_71 = value;
                if (_channelDLLFun != IntPtr.Zero)
                {
                    _myChannel(value.ToString());
                }
            }
        }


        /// <summary>
        /// This flag and IsNUA2_71ch are set as a pair in InitAudioDeviceList from
        /// gApi.IsNUA2_71Card, and SpeakerVolumeByChannel uses them to pick how it reads channel
        /// volumes.
        /// </summary>
        private bool _isNUA2_2ch = true;
        public bool IsNUA2_2ch
        {
            get { return _isNUA2_2ch; }
            set
            {
                _isNUA2_2ch = value;
            }
        }

        private bool _isNUA2_71ch = false;
        public bool IsNUA2_71ch
        {
            get { return _isNUA2_71ch; }
            set
            {
                _isNUA2_71ch = value;
            }
        }

        /// <summary>
        /// Read live from gApi on each access rather than cached, so it reflects the latest
        /// Check71ExtCard result.
        /// </summary>
        public bool IsNUA2_71ch_Ext
        {
            get
            {
                return gApi.IsNUA2_71Card_Ext;
            }
        }

        /// <summary>
        /// Passes the value straight through to gApi; this model keeps no state for it.
        /// </summary>
        public void Set71CardSwitchTo2CH(int i2CH)
        {
            gApi.Set71CardSwitchTo2CH(i2CH);
        }

        /// <summary>
        /// Tracks whether the speaker endpoint is active. It is set during enumeration and by
        /// OnDeviceStateChanged, and it is only stored here, never pushed to the device.
        /// </summary>
        private bool isSpeakerEnable = true;
        public bool IsSpeakerEnable
        {
            get { return isSpeakerEnable; }
            set
            {
                isSpeakerEnable = value;
            }
        }
        /// <summary>
        /// Volume as a 0–100 percentage; the setter writes it to the endpoint as a 0.0–1.0 scalar,
        /// so 75 becomes 0.75.
        /// </summary>
        private uint _speakerMasterVolume = 0;
        public uint SpeakerMasterVolume
        {
            get { return _speakerMasterVolume; }
            set
            {
                // A volume change clears mute first, through the property, so the endpoint is
                // unmuted as well as the field.
                if (isSpeakerMute == true)
                {
                    IsSpeakerMute = false;
                }
                _speakerMasterVolume = value;
                // The setter writes to the device every time, even when the value is unchanged,
                // unlike the S/PDIF and line-in setters.
                _speakerMMDevice.AudioEndpointVolume.MasterVolumeLevelScalar = ((float)value) / 100;
            }
        }
        /// <summary>
        /// Channel index used by SpeakerVolumeByChannel; in 2-channel mode any non-zero value is
        /// treated as the right channel when reading.
        /// </summary>
        private int _selectSpeakerChannel = 0;
        public int SelectSpeakerChannel
        {
            get { return _selectSpeakerChannel; }
            set
            {
                _selectSpeakerChannel = value;
            }
        }

        /// <summary>
        /// The getter reads the endpoint's current channel level each time and caches the
        /// percentage; the setter writes the selected channel directly.
        /// </summary>
        private uint _speakerVolumeByChannel = 0;
        public uint SpeakerVolumeByChannel
        {
            get
            {
                // In 2-channel mode only channels 0 and 1 exist, so any selection other than 0
                // reads channel 1.
                if (IsNUA2_2ch == true)
                {
                    if (_selectSpeakerChannel == 0)
                    {
                        // The small offset rounds up scalars a hair below a whole percent before
                        // truncation: 0.4999 gives (0.5019×100) truncated to 50, whereas without
                        // it the result would be 49.
                        _speakerVolumeByChannel = (uint)((_speakerMMDevice.AudioEndpointVolume.Channels[0].VolumeLevelScalar + 0.002) * 100);
                    }
                    else
                    {
                        _speakerVolumeByChannel = (uint)((_speakerMMDevice.AudioEndpointVolume.Channels[1].VolumeLevelScalar + 0.002) * 100);
                    }
                }
                else if (IsNUA2_71ch == true)
                {
                    // The 7.1 path indexes the channel directly and uses a larger offset: 0.495
                    // gives 0.500×100 = 50.
                    _speakerVolumeByChannel = (uint)((_speakerMMDevice.AudioEndpointVolume.Channels[_selectSpeakerChannel].VolumeLevelScalar + 0.005) * 100);
                }
                
                // When neither mode flag is set, the getter returns the last cached value without
                // touching the device.
                return _speakerVolumeByChannel;
            }
            set 
            {
                // As with the master volume, any per-channel change first unmutes the endpoint.
                if (isSpeakerMute == true)
                {
                    IsSpeakerMute = false;
                }
                if (_speakerVolumeByChannel != value)
                {
                    _speakerVolumeByChannel = value;
                }

                // This write uses the raw selected index in both modes, so the selected channel
                // must exist on the endpoint.
                _speakerMMDevice.AudioEndpointVolume.Channels[_selectSpeakerChannel].VolumeLevelScalar = ((float)value) / 100;
            }
        }

        /// <summary>
        /// Mirror of the endpoint mute state; Speaker_OnVolumeNotification updates this field
        /// directly so that an external change does not write back to the device.
        /// </summary>
        private bool isSpeakerMute = false;

        public bool IsSpeakerMute
        {
            get { return isSpeakerMute; }
            set
            {
                // Stores the value and pushes it to the endpoint on every set; SpeakerMasterVolume
                // and SpeakerVolumeByChannel use this setter to unmute.
                isSpeakerMute = value;
                _speakerMMDevice.AudioEndpointVolume.Mute = value;
            }
        }

        /// <summary>
        /// Peak levels as integer percentages (0–100), filled by _timer_Tick from the meter's
        /// per-channel peaks; channels 2–7 are only refreshed for 4-, 6- or 8-channel layouts.
        /// </summary>
        private int speaker_L_peak = 0;
        public int Speaker_L_peak
        {
            get { return speaker_L_peak; }
            set
            {
                speaker_L_peak = value;
            }
        }
        private int speaker_R_peak = 0;
        public int Speaker_R_peak
        {
            get { return speaker_R_peak; }
            set
            {
                speaker_R_peak = value;
            }
        }
        private int speaker_2_peak = 0;
        public int Speaker_2_peak
        {
            get { return speaker_2_peak; }
            set
            {
                speaker_2_peak = value;
            }
        }
        private int speaker_3_peak = 0;
        public int Speaker_3_peak
        {
            get { return speaker_3_peak; }
            set
            {
                speaker_3_peak = value;
            }
        }
        private int speaker_4_peak = 0;
        public int Speaker_4_peak
        {
            get { return speaker_4_peak; }
            set
            {
                speaker_4_peak = value;
            }
        }
        private int speaker_5_peak = 0;
        public int Speaker_5_peak
        {
            get { return speaker_5_peak; }
            set
            {
                speaker_5_peak = value;
            }
        }
        private int speaker_6_peak = 0;
        public int Speaker_6_peak
        {
            get { return speaker_6_peak; }
            set
            {
                speaker_6_peak = value;
            }
        }
        private int speaker_7_peak = 0;
        public int Speaker_7_peak
        {
            get { return speaker_7_peak; }
            set
            {
                speaker_7_peak = value;
            }
        }

        /// <summary>
        /// Raised from Speaker_OnVolumeNotification with the rounded master percentage whenever the
        /// endpoint reports a volume or mute change.
        /// </summary>
        public event EventHandler<SpeakerVolumeArgs> SpeakerVolumeUpdate;
        /// <summary>
        /// Each On... method below follows the same pattern: it invokes the event only when there
        /// is at least one subscriber, passing this model as the sender.
        /// </summary>
        public void OnSpeakerVolumeUpdate(SpeakerVolumeArgs e)
        {
            if (SpeakerVolumeUpdate != null)
                SpeakerVolumeUpdate(this, e);
        }

        /// <summary>
        /// Per-channel speaker peak events, raised on each timer tick with the value just stored in
        /// the matching property.
        /// </summary>
        public event EventHandler<Speaker_L_Peak_Args> Speaker_L_PeakChanged;
        public void OnSpeaker_L_Peak_Changed(Speaker_L_Peak_Args e)
        {
            if (Speaker_L_PeakChanged != null)
                Speaker_L_PeakChanged(this, e);
        }
        public event EventHandler<Speaker_R_Peak_Args> Speaker_R_PeakChanged;
        public void OnSpeaker_R_Peak_Changed(Speaker_R_Peak_Args e)
        {
            if (Speaker_R_PeakChanged != null)
                Speaker_R_PeakChanged(this, e);
        }
        public event EventHandler<Speaker_2_Peak_Args> Speaker_2_PeakChanged;
        public void OnSpeaker_2_Peak_Changed(Speaker_2_Peak_Args e)
        {
            if (Speaker_2_PeakChanged != null)
                Speaker_2_PeakChanged(this, e);
        }
        public event EventHandler<Speaker_3_Peak_Args> Speaker_3_PeakChanged;
        public void OnSpeaker_3_Peak_Changed(Speaker_3_Peak_Args e)
        {
            if (Speaker_3_PeakChanged != null)
                Speaker_3_PeakChanged(this, e);
        }
        public event EventHandler<Speaker_4_Peak_Args> Speaker_4_PeakChanged;
        public void OnSpeaker_4_Peak_Changed(Speaker_4_Peak_Args e)
        {
            if (Speaker_4_PeakChanged != null)
                Speaker_4_PeakChanged(this, e);
        }
        public event EventHandler<Speaker_5_Peak_Args> Speaker_5_PeakChanged;
        public void OnSpeaker_5_Peak_Changed(Speaker_5_Peak_Args e)
        {
            if (Speaker_5_PeakChanged != null)
                Speaker_5_PeakChanged(this, e);
        }
        public event EventHandler<Speaker_6_Peak_Args> Speaker_6_PeakChanged;
        public void OnSpeaker_6_Peak_Changed(Speaker_6_Peak_Args e)
        {
            if (Speaker_6_PeakChanged != null)
                Speaker_6_PeakChanged(this, e);
        }
        public event EventHandler<Speaker_7_Peak_Args> Speaker_7_PeakChanged;
        public void OnSpeaker_7_Peak_Changed(Speaker_7_Peak_Args e)
        {
            if (Speaker_7_PeakChanged != null)
                Speaker_7_PeakChanged(this, e);
        }
        #endregion

        #region SPDIF Device
        /// <summary>
        /// Active state of the S/PDIF endpoint, kept in step by enumeration and
        /// OnDeviceStateChanged.
        /// </summary>
        private bool isSpdifEnable = true;
        public bool IsSpdifEnable
        {
            get { return isSpdifEnable; }
            set
            {
                isSpdifEnable = value;
            }
        }

        /// <summary>
        /// S/PDIF setters differ from the speaker ones: they only touch the device when the value
        /// actually changes, and they do not clear mute.
        /// </summary>
        private uint _spdifMasterVolume = 0;
        public uint SpdifMasterVolume
        {
            get { return _spdifMasterVolume; }
            set
            {
                // Skipping equal values means that setting the same percentage again after an
                // external change that was not mirrored here sends nothing to the device.
                if (_spdifMasterVolume != value)
                {
                    _spdifMasterVolume = value;
                    _spdifMMDevice.AudioEndpointVolume.MasterVolumeLevelScalar = ((float)value) / 100;

                }
            }
        }

        /// <summary>
        /// Left channel (index 0) as a percentage; SPDIF_OnVolumeNotification refreshes the field
        /// after external changes.
        /// </summary>
        private uint _spdifMasterVolumeL = 0;
        public uint SpdifMasterVolumeL
        {
            get { return _spdifMasterVolumeL; }
            set
            {
                if (_spdifMasterVolumeL != value)
                {
                    _spdifMasterVolumeL = value;
                    _spdifMMDevice.AudioEndpointVolume.Channels[0].VolumeLevelScalar = ((float)value) / 100;

                }
            }
        }

        /// <summary>
        /// Right channel (index 1), handled the same way as the left.
        /// </summary>
        private uint _spdifMasterVolumeR = 0;
        public uint SpdifMasterVolumeR
        {
            get { return _spdifMasterVolumeR; }
            set
            {
                if (_spdifMasterVolumeR != value)
                {
                    _spdifMasterVolumeR = value;
                    _spdifMMDevice.AudioEndpointVolume.Channels[1].VolumeLevelScalar = ((float)value) / 100;
                }
            }
        }

        /// <summary>
        /// Writes to the endpoint only on a real change; SPDIF_OnVolumeNotification updates the
        /// field directly, so mirrored values never write back.
        /// </summary>
        private bool isSpdifMute = false;
        public bool IsSpdifMute
        {
            get { return isSpdifMute; }
            set
            {
                if (isSpdifMute != value)
                {
                    isSpdifMute = value;
                    _spdifMMDevice.AudioEndpointVolume.Mute = value;
                }
            }
        }

        /// <summary>
        /// Stored flag only; nothing in this class reads it or changes it.
        /// </summary>
        private bool isSpdifLink = true;
        public bool IsSpdifLink
        {
            get { return isSpdifLink; }
            set
            {
                isSpdifLink = value;
            }
        }

        /// <summary>
        /// S/PDIF peak percentages from meter channels 0 and 1, refreshed every timer tick while
        /// the endpoint exists.
        /// </summary>
        private int spdif_L_peak = 0;
        public int Spdif_L_peak
        {
            get { return spdif_L_peak; }
            set
            {
                spdif_L_peak = value;
            }
        }
        private int spdif_R_peak = 0;
        public int Spdif_R_peak
        {
            get { return spdif_R_peak; }
            set {
                spdif_R_peak = value;
            }
        }
        
        /// <summary>
        /// Declared with its raiser, but no code in this class calls OnSPDIFMuted.
        /// </summary>
        public event EventHandler<SPDIFMutedArgs> SPDIFMuted;
        public void OnSPDIFMuted(SPDIFMutedArgs e)
        {
            if (SPDIFMuted != null)
                SPDIFMuted(this, e);
        }
        /// <summary>
        /// Raised from SPDIF_OnVolumeNotification with the master percentage after the channel
        /// fields have been refreshed.
        /// </summary>
        public event EventHandler<SPDIFVolumeArgs> SPDIFVolumeChanged;
        public void OnSPDIFVolumeChanged(SPDIFVolumeArgs e)
        {
            if (SPDIFVolumeChanged != null)
                SPDIFVolumeChanged(this, e);
        }
        public event EventHandler<Spdif_L_Peak_Args> Spdif_L_PeakChanged;
        public void OnSpdif_L_Peak_Changed(Spdif_L_Peak_Args e)
        {
            if (Spdif_L_PeakChanged != null)
                Spdif_L_PeakChanged(this, e);
        }
        public event EventHandler<Spdif_R_Peak_Args> Spdif_R_PeakChanged;
        public void OnSpdif_R_Peak_Changed(Spdif_R_Peak_Args e)
        {
            if (Spdif_R_PeakChanged != null)
                Spdif_R_PeakChanged(this, e);
        }
        #endregion

        #region LineIN Device
        /// <summary>
        /// Active state of the line-in endpoint, updated the same way as the other Enable flags.
        /// </summary>
        private bool isLineinEnable = true;
        public bool IsLineinEnable
        {
            get { return isLineinEnable; }
            set
            {
                isLineinEnable = value;
            }
        }
        /// <summary>
        /// Float, unlike the other volumes, but every internal assignment casts to uint first, so
        /// it only holds whole percentages unless a caller sets a fraction.
        /// </summary>
        private float _lineinMasterVolume = 0;
        public float LineinMasterVolume
        {
            get { return _lineinMasterVolume; }
            set
            {
                if (_lineinMasterVolume != value)
                {
                    _lineinMasterVolume = value;
                    // Float division with no cast needed; 42.5 from a caller would become 0.425.
                    _lineinMMDevice.AudioEndpointVolume.MasterVolumeLevelScalar = value / 100;
                }
            }
        }

        /// <summary>
        /// Line-in left and right channel percentages; each setter writes its own channel index
        /// only when the value changed.
        /// </summary>
        private uint _lineinVolumeL = 0;
        public uint LineinVolumeL
        {
            get { return _lineinVolumeL; }
            set
            {
                if (_lineinVolumeL != value)
                {
                    _lineinVolumeL = value;
                    _lineinMMDevice.AudioEndpointVolume.Channels[0].VolumeLevelScalar = ((float)value) / 100;

                }
            }
        }

        private uint _lineinVolumeR = 0;
        public uint LineinVolumeR
        {
            get { return _lineinVolumeR; }
            set
            {
                if (_lineinVolumeR != value)
                {
                    _lineinVolumeR = value;
                    _lineinMMDevice.AudioEndpointVolume.Channels[1].VolumeLevelScalar = ((float)value) / 100;

                }
            }
        }

        /// <summary>
        /// Writes the endpoint mute only on a change, matching the S/PDIF mute property.
        /// </summary>
        private bool isLineinMute = false;
        public bool IsLineinMute
        {
            get { return isLineinMute; }
            set
            {
                if (isLineinMute != value)
                {
                    isLineinMute = value;
                    _lineinMMDevice.AudioEndpointVolume.Mute = value;
                }
            }
        }

        /// <summary>
        /// Line-in peak percentages from meter channels 0 and 1, refreshed every timer tick while
        /// the endpoint exists.
        /// </summary>
        private int linein_L_peak = 0;
        public int Linein_L_peak
        {
            get { return linein_L_peak; }
            set
            {
                linein_L_peak = value;
            }
        }
        private int linein_R_peak = 0;
        public int Linein_R_peak
        {
            get { return linein_R_peak; }
            set
            {
                linein_R_peak = value;
            }
        }

        /// <summary>
        /// Raised from Linein_OnVolumeNotification carrying the master percentage as a float.
        /// </summary>
        public event EventHandler<LINEVolumeArgs> LINEVolumeUpdate;
        public void OnLINEVolumeUpdate(LINEVolumeArgs e)
        {
            if (LINEVolumeUpdate != null)
                LINEVolumeUpdate(this, e);
        }
        public event EventHandler<Linein_L_Peak_Args> Linein_L_PeakUpdate;
        public void OnLinein_L_Peak_Update(Linein_L_Peak_Args e)
        {
            if (Linein_L_PeakUpdate != null)
                Linein_L_PeakUpdate(this, e);
        }
        public event EventHandler<Linein_R_Peak_Args> Linein_R_PeakUpdate;
        public void OnLinein_R_Peak_Update(Linein_R_Peak_Args e)
        {
            if (Linein_R_PeakUpdate != null)
                Linein_R_PeakUpdate(this, e);
        }
        #endregion

        #region MIC Device
        private bool isMicEnable = true;
        public bool IsMicEnable
        {
            get { return isMicEnable; }
            set
            {
                isMicEnable = value;
            }
        }
        /// <summary>
        /// Always writes the master scalar, with no change check and no unmute step.
        /// </summary>
        private uint _micVolume = 0;
        public uint MicVolume
        {
            get { return _micVolume; }
            set
            {
                _micVolume = value;
                _micMMDevice.AudioEndpointVolume.MasterVolumeLevelScalar = ((float)value) / 100;
            }
        }
        /// <summary>
        /// Stores and pushes the mute on every set; MIC_OnVolumeNotification bypasses this to
        /// mirror external changes.
        /// </summary>
        private bool isMicMute = false;
        public bool IsMicMute
        {
            get { return isMicMute; }
            set
            {
                isMicMute = value;
                _micMMDevice.AudioEndpointVolume.Mute = value;
            }
        }
        public event EventHandler<MICVolumeArgs> MICVolumeUpdate;
        public void OnMICVolumeUpdate(MICVolumeArgs e)
        {
            if (MICVolumeUpdate != null)
                MICVolumeUpdate(this, e);
        }

        /// <summary>
        /// Microphone peak uses the meter's overall MasterPeakValue rather than per-channel values,
        /// scaled to 0–100.
        /// </summary>
        private int _mic_Peak = 0;
        public int Mic_Peak
        {
            get { return _mic_Peak; }
            set
            {
                _mic_Peak = value;
            }
        }
        public event EventHandler<MIC_Peak_Args> MIC_PeakUpdate;
        public void OnMIC_Peak_Update(MIC_Peak_Args e)
        {
            if (MIC_PeakUpdate != null)
                MIC_PeakUpdate(this, e);
        }

        /// <summary>
        /// Boost level 0–3 that is sent to the card as a report through gApi; the stored value is
        /// whatever was last set, with no range check.
        /// </summary>
        private uint _micBoostFW = 0;
        public uint MicBoostFW
        {
            get { return _micBoostFW; }
            set
            {
                _micBoostFW = value;
                // A fresh array guarantees that every byte not assigned below is zero in each
                // report.
                _usbSetCommand = new byte[128];

                _usbSetCommand[0] = 0xEA;
                _usbSetCommand[1] = 0x01;
                _usbSetCommand[2] = 0x11;
                _usbSetCommand[12] = 128; //Both channels >>128;
                _usbSetCommand[14] = 128; //Both channels >>128;
                // Levels 0 to 3 set bytes 13 and 15 to 0x00, 0x08, 0x10 or 0x18, i.e. eight times
                // the level; any other value leaves both bytes zero, the same as level 0.
                switch (value)
                {
                    case 0:
                        _usbSetCommand[13] = 0x0;
                        _usbSetCommand[15] = 0x0;
                        break;
                    case 1:
                        _usbSetCommand[13] = 0x8;
                        _usbSetCommand[15] = 0x8;
                        break;
                    case 2:
                        _usbSetCommand[13] = 0x10;
                        _usbSetCommand[15] = 0x10;
                        break;
                    case 3:
                            _usbSetCommand[13] = 0x18;
                            _usbSetCommand[15] = 0x18;
                        break;
                }
                   
                // The report is sent for every assignment, including values outside 0–3.
                gApi.ThesyconSetReport(_usbSetCommand);
            }
        }
        #endregion

        #region Others Parameters

        /// <summary>
        /// Default-device flags start true and are corrected during enumeration and by
        /// OnDefaultDeviceChanged; in each render or capture pair at most one is set true by those
        /// paths.
        /// </summary>
        private bool isSpeakerDefDevice = true;
        public bool IsSpeakerDefDevice
        {
            get { return isSpeakerDefDevice; }
            set
            {
                isSpeakerDefDevice = value;
            }
        }

        private bool isSpdifDefDevice = true;
        public bool IsSpdifDefDevice
        {
            get { return isSpdifDefDevice; }
            set
            {
                isSpdifDefDevice = value;
            }
        }

        private bool isLineinDefDevice = true;
        public bool IsLineinDefDevice
        {
            get { return isLineinDefDevice; }
            set
            {
                isLineinDefDevice = value;
            }
        }

        private bool isMicDefDevice = true;
        public bool IsMicDefDevice
        {
            get { return isMicDefDevice; }
            set
            {
                isMicDefDevice = value; 
            }
        }

        /// <summary>
        /// Raised on every default-device notification and for two property format IDs, with the
        /// device ID or the format ID string as its payload.
        /// </summary>
        public event EventHandler<AudioDefaultDeviceChangedArgs> AudioDefaultDeviceChange;
        public void OnAudioDefaultDeviceChange(AudioDefaultDeviceChangedArgs e)
        {
            if (AudioDefaultDeviceChange != null)
                AudioDefaultDeviceChange(this, e);
        }


        #endregion
        #endregion

        #region SPK/SPDIF Test

        /// <summary>
        /// Last known speaker format as strings; set from the native queries during enumeration and
        /// overwritten by Nua2DeviceModelSampleRate2.
        /// </summary>
        private string _currentSamplerate = "48000";
        private string _currentBit = "24";
        /// <summary>
        /// Combined index of bit depth and rate, computed in InitAudioDeviceList; its layout
        /// depends on the card type, see the speaker branch there.
        /// </summary>
        public int AudioSampleRateIndex = 7;

        /// <summary>
        /// Clears the player's test flag; it does not touch anything started by SpeakerTestAsync
        /// beyond that flag.
        /// </summary>
        public void SpeakerLostFocus()
        {
            _audioplayer.TestAudioSpeaker = false;
        }

        /// <summary>
        /// Plays a stock Windows sound on the card's speaker endpoint using the current channel
        /// count; it needs _speakerMMDevice to have been found.
        /// </summary>
        public async Task SpeakerTestAsync()
        {
            string windowsFile;
            // The path is built from the windir environment variable, so it resolves under the
            // Windows directory of the running system.
            windowsFile = Environment.GetEnvironmentVariable("windir") + @"\Media\Alarm05.wav";

            if (File.Exists(windowsFile) == false)
            {
                MessageBox.Show("Please check media file status !");
                return;
            }
            // The flag is raised before awaiting playback, so SpeakerLostFocus can clear it while
            // the clip is still playing.
            _audioplayer.TestAudioSpeaker = true;
            await _audioplayer.OpenFileAsync(windowsFile, 3000, this.SpeakerChannel_2_4_51_71, _speakerMMDevice.ID);

        }

        #endregion

        #region Audio Device Set
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher of the thread that created it, so peak
        /// events reach handlers on that thread.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Steps run in this order: firmware checks, extended-card check, endpoint discovery,
        /// notification registration, and finally the meter timer, so callbacks and ticks only see
        /// fields that have already been filled.
        /// </summary>
        public Nua2DeviceModel()
        {
            // The update prompt appears only for a card that is not reported as NUA1, with a
            // non-zero firmware version below 262.
            if (gApi.IsNUA1Card == false)
            {
                if (gApi.FwVersion != 0)
                {
                    if (gApi.FwVersion < 262)
                    {
                        if (System.Windows.Forms.MessageBox.Show("Proceed to update NU audio card firmware, please close all audio applications.", "NU Audio 7.1", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                        {
                            gApi.Release();
                            // Starts the updater from the working directory after gApi has been
                            // released, then asks the application to shut down.
                            ShellExecute(IntPtr.Zero, new StringBuilder("Open"), new StringBuilder("Nua2FW.exe"), new StringBuilder(""), new StringBuilder(""), 1);
                            Application.Current.Shutdown();
                        }
                    }
                }
            }
            // A firmware version of exactly 4 also requests shutdown, without any prompt.
            if (gApi.FwVersion == 4)
            {
                Application.Current.Shutdown();
            }

            // Waits 100 ms on the constructing thread before the extended-card check; that check
            // completes before any endpoint is enumerated.
            if (gApi != null)
            {
                System.Threading.Thread.Sleep(100);
                gApi.Check71ExtCard();
            }

            // Fills the endpoint fields, IDs, volumes and native delegates, all of which later
            // callbacks depend on.
            InitAudioDeviceList();

            // Registration comes after enumeration, so the notification callbacks compare against
            // IDs that are already filled in.
            notifyClient = this;
            DevEnum.RegisterEndpointNotificationCallback(notifyClient);

            // About 33 ticks per second; each tick reads every endpoint's meter and raises the
            // peak events.
            _timer.Interval = TimeSpan.FromMilliseconds(30);
            _timer.Tick += _timer_Tick;
            _timer.Start();
        }

        /// <summary>
        /// Samples meter peaks into the peak properties and raises their events. Any exception is
        /// caught and the tick simply ends, so the next tick tries again.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_speakerMMDevice != null)
                {
                    // Peak values are 0.0–1.0 and are truncated to a percentage, so 0.876 gives
                    // 87.
                    Speaker_L_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[0] * 100);
                    Speaker_R_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[1] * 100);

                    OnSpeaker_L_Peak_Changed(new Speaker_L_Peak_Args(Speaker_L_peak));
                    OnSpeaker_R_Peak_Changed(new Speaker_R_Peak_Args(Speaker_R_peak));

                    // Reads only as many extra meter channels as the current layout has: 4 reads
                    // 2–3, 6 reads 2–5, and 8 reads 2–7.
                    switch(_speakerChannel_2_4_51_71)
                    {
                        case 4:
                            Speaker_2_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[2] * 100);
                            Speaker_3_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[3] * 100);
                            break;
                        case 6:
                            Speaker_2_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[2] * 100);
                            Speaker_3_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[3] * 100);
                            Speaker_4_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[4] * 100);
                            Speaker_5_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[5] * 100);
                            break;
                        case 8:
                            Speaker_2_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[2] * 100);
                            Speaker_3_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[3] * 100);
                            Speaker_4_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[4] * 100);
                            Speaker_5_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[5] * 100);
                            Speaker_6_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[6] * 100);
                            Speaker_7_peak = (int)(_speakerMMDevice.AudioMeterInformation.PeakValues[7] * 100);
                            break;
                    }

                    // For any layout above two channels, all six extra-channel events are raised,
                    // each carrying whatever value its field last held.
                    if (_speakerChannel_2_4_51_71 > 2)
                    {
                        OnSpeaker_2_Peak_Changed(new Speaker_2_Peak_Args(Speaker_2_peak));
                        OnSpeaker_3_Peak_Changed(new Speaker_3_Peak_Args(Speaker_3_peak));
                        OnSpeaker_4_Peak_Changed(new Speaker_4_Peak_Args(Speaker_4_peak));
                        OnSpeaker_5_Peak_Changed(new Speaker_5_Peak_Args(Speaker_5_peak));
                        OnSpeaker_6_Peak_Changed(new Speaker_6_Peak_Args(Speaker_6_peak));
                        OnSpeaker_7_Peak_Changed(new Speaker_7_Peak_Args(Speaker_7_peak));
                    }
                }
                // S/PDIF is always read as two meter channels.
                if (_spdifMMDevice != null)
                {
                    Spdif_L_peak = (int)(_spdifMMDevice.AudioMeterInformation.PeakValues[0] * 100);
                    Spdif_R_peak = (int)(_spdifMMDevice.AudioMeterInformation.PeakValues[1] * 100);

                    OnSpdif_L_Peak_Changed(new Spdif_L_Peak_Args(Spdif_L_peak));
                    OnSpdif_R_Peak_Changed(new Spdif_R_Peak_Args(Spdif_R_peak));
                }
                // The microphone uses the single overall peak rather than per-channel peaks.
                if (_micMMDevice != null)
                {
                    Mic_Peak = (int)(_micMMDevice.AudioMeterInformation.MasterPeakValue * 100);
                    OnMIC_Peak_Update(new MIC_Peak_Args(Mic_Peak));
                }
                if (_lineinMMDevice != null)
                {
                    Linein_L_peak = (int)(_lineinMMDevice.AudioMeterInformation.PeakValues[0] * 100);
                    Linein_R_peak = (int)(_lineinMMDevice.AudioMeterInformation.PeakValues[1] * 100);

                    OnLinein_L_Peak_Update(new Linein_L_Peak_Args(Linein_L_peak));
                    OnLinein_R_Peak_Update(new Linein_R_Peak_Args(Linein_R_peak));
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Runs when the speaker endpoint reports a volume or mute change; it updates the fields
        /// directly, so no write goes back to the device.
        /// </summary>
        private void Speaker_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            if (isSpeakerMute != data.Muted)
                isSpeakerMute = data.Muted;
            // Re-reads the scalar from the device instead of using the notification data, with the
            // same +0.002 rounding as the channel getter: 0.6999 gives 70.
            _speakerMasterVolume = (uint)((_speakerMMDevice.AudioEndpointVolume.MasterVolumeLevelScalar + 0.002) * 100);
            OnSpeakerVolumeUpdate(new SpeakerVolumeArgs(_speakerMasterVolume));
        }
        /// <summary>
        /// Mirrors S/PDIF mute, master and both channel levels, then raises one volume event.
        /// </summary>
        private void SPDIF_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            if (isSpdifMute != data.Muted)
                isSpdifMute = data.Muted;
            // The master value from the notification is truncated with no rounding offset, so
            // 0.4999 gives 49.
            _spdifMasterVolume = (uint)(data.MasterVolume * 100);
            // The channel levels use a +0.005 offset, so a stored 0.495 reads back as 50.
            _spdifMasterVolumeL = (uint)((_spdifMMDevice.AudioEndpointVolume.Channels[0].VolumeLevelScalar + 0.005) * 100);
            _spdifMasterVolumeR = (uint)((_spdifMMDevice.AudioEndpointVolume.Channels[1].VolumeLevelScalar + 0.005) * 100);
            OnSPDIFVolumeChanged(new SPDIFVolumeArgs(_spdifMasterVolume));
        }
        /// <summary>
        /// Mirrors microphone mute and master volume, truncating the scalar to a percentage.
        /// </summary>
        private void MIC_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            if (isMicMute != data.Muted)
                isMicMute = data.Muted;
            // The constructor seeds this field from channel 0 with rounding, while this callback
            // uses the master level without rounding, so the two can differ by one.
            _micVolume = (uint)(data.MasterVolume * 100);
            OnMICVolumeUpdate(new MICVolumeArgs(_micVolume));
        }
        /// <summary>
        /// Mirrors line-in mute, master and both channel levels, then raises LINEVolumeUpdate.
        /// </summary>
        private void Linein_OnVolumeNotification(AudioVolumeNotificationData data)
        {
            if (isLineinMute != data.Muted)
                isLineinMute = data.Muted;
            // The cast to uint truncates before the value is stored in the float field, so 0.557
            // becomes 55.0.
            _lineinMasterVolume = (uint)(data.MasterVolume * 100);
            _lineinVolumeL = (uint)((_lineinMMDevice.AudioEndpointVolume.Channels[0].VolumeLevelScalar + 0.005) * 100);
            _lineinVolumeR = (uint)((_lineinMMDevice.AudioEndpointVolume.Channels[1].VolumeLevelScalar + 0.005) * 100);
            OnLINEVolumeUpdate(new LINEVolumeArgs(_lineinMasterVolume));
        }
        #endregion



        #region Nua2DeviceModel Functions

        /// <summary>
        /// Static handles, so both libraries are loaded at most once per process no matter how many
        /// instances are built.
        /// </summary>
        private static IntPtr _channelDLL = IntPtr.Zero;
        private static IntPtr _channelDLLFun = IntPtr.Zero;

        /// <summary>
        /// Signatures for exports of NUAudio.dll, marshalled with the stdcall convention; each
        /// takes the endpoint ID string as its first argument.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void SetDefaultAudio(string deviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void SetSampleRate(string deviceID, string Channel, string Bit, string samplerate);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate ulong GetSampleRate(string deviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int GetSampleRateBit(string deviceID);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate ulong GetSpeakerChannel(string deviceID);

        /// <summary>
        /// Export of Channel.dll that takes the channel count as text.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate ulong NUASetChannel(string channel);

        
        /// <summary>
        /// Static delegates bound in InitAudioDeviceList; each stays null when NUAudio.dll fails to
        /// load.
        /// </summary>
        private static GetSpeakerChannel _myAudioSpeakerChannel;
        private static GetSampleRate _myAudioSampleRate;
        private static GetSampleRateBit _myAudioBit;
        private static SetSampleRate _mySampleRate;
        private static SetDefaultAudio _myDevice;

        /// <summary>
        /// Releases the two native libraries when this instance is finalized; the handles are
        /// static, so they are shared with any other instance.
        /// </summary>
        ~Nua2DeviceModel()
        {
            if (_unDocPolicyConfigDLL != IntPtr.Zero)
            {
                FreeLibrary(_unDocPolicyConfigDLL);
            }
            if (_channelDLL != IntPtr.Zero)
            {
                FreeLibrary(_channelDLL);
            }
        }

        /// <summary>
        /// Static handle for NUAudio.dll; _unDocPolicyConfigDLLAddress is reused as scratch space
        /// for each export address in turn.
        /// </summary>
        private static IntPtr _unDocPolicyConfigDLL = IntPtr.Zero;
        private IntPtr _unDocPolicyConfigDLLAddress;
        /// <summary>
        /// Set true for the span of Nua2DeviceModelSampleRate2 and false afterwards; nothing in
        /// this class reads it.
        /// </summary>
        private bool _bSettingSampleRate = false;
        /// <summary>
        /// Binds the native helpers, then scans all endpoints for names containing "NU Audio",
        /// classifies each by form factor, caches its state and volumes and hooks its volume
        /// callback, and finally works out which card endpoints are the defaults.
        /// </summary>
        private void InitAudioDeviceList()
        {
            // Libraries are looked up in the process working directory, not the executable's
            // folder, so starting from another directory finds nothing.
            string tempPath = System.Environment.CurrentDirectory;
            // Binding happens only when the static handle is still zero, so later calls reuse the
            // delegates from the first successful load.
            if (_unDocPolicyConfigDLL == IntPtr.Zero)
            {
                _unDocPolicyConfigDLL = LoadLibrary(tempPath + @"\NUAudio.dll");
                if (_unDocPolicyConfigDLL != IntPtr.Zero)
                {
                    // GetProcAddress returns zero for a missing export, and
                    // Marshal.GetDelegateForFunctionPointer throws on a zero pointer, so every
                    // export listed here has to exist.
                    _unDocPolicyConfigDLLAddress = GetProcAddress(_unDocPolicyConfigDLL, "SetDefaultAudio");
                    _myDevice = (SetDefaultAudio)Marshal.GetDelegateForFunctionPointer(_unDocPolicyConfigDLLAddress, typeof(SetDefaultAudio));


                    _unDocPolicyConfigDLLAddress = GetProcAddress(_unDocPolicyConfigDLL, "SetSampleRate");
                    _mySampleRate = (SetSampleRate)Marshal.GetDelegateForFunctionPointer(_unDocPolicyConfigDLLAddress, typeof(SetSampleRate));

                    _unDocPolicyConfigDLLAddress = GetProcAddress(_unDocPolicyConfigDLL, "GetSampleRateBit");
                    _myAudioBit = (GetSampleRateBit)Marshal.GetDelegateForFunctionPointer(_unDocPolicyConfigDLLAddress, typeof(GetSampleRateBit));

                    _unDocPolicyConfigDLLAddress = GetProcAddress(_unDocPolicyConfigDLL, "GetSampleRate");
                    _myAudioSampleRate = (GetSampleRate)Marshal.GetDelegateForFunctionPointer(_unDocPolicyConfigDLLAddress, typeof(GetSampleRate));


                    _unDocPolicyConfigDLLAddress = GetProcAddress(_unDocPolicyConfigDLL, "GetSpeakerChannel");
                    _myAudioSpeakerChannel = (GetSpeakerChannel)Marshal.GetDelegateForFunctionPointer(_unDocPolicyConfigDLLAddress, typeof(GetSpeakerChannel));

                }
            }

            // Channel.dll is optional: if it does not load, _channelDLLFun stays zero and the
            // SpeakerChannel_2_4_51_71 setter skips the native call.
            if (_channelDLL == IntPtr.Zero)
            {
                _channelDLL = LoadLibrary(tempPath + @"\Channel.dll");
                if (_channelDLL != IntPtr.Zero)
                {
                    _channelDLLFun = GetProcAddress(_channelDLL, "NUASetChannel");
                    _myChannel = (NUASetChannel)Marshal.GetDelegateForFunctionPointer(_channelDLLFun, typeof(NUASetChannel));
                }
            }





            // Disabled endpoints are included so a disabled card endpoint is still found and
            // flagged not enabled; unplugged and not-present endpoints are excluded.
            _DevList = DevEnum.EnumerateAudioEndPoints(
                DataFlow.All, DeviceState.Active | DeviceState.Disabled);

            string n = "";

            // When several matching endpoints share a form factor, each assigns the same field in
            // turn, so the last one wins, and each has a volume handler attached.
            for (int i = 0; i < _DevList.Count; i++)
            {
                var z = _DevList[i].FriendlyName.ToString();
                n = _DevList[i].DeviceFriendlyName.ToString();
                
                if (n != null)
                {
                    // The match is a case-sensitive substring test on the device's friendly name.
                    if (n.IndexOf("NU Audio") >= 0)
                    {
                        // This is the standard endpoint form-factor property; only the values 1
                        // (speakers), 8 (S/PDIF), 4 (microphone) and 2 (line level) are used, and
                        // anything else is ignored.
                        var pForm = _DevList[i].Properties[PropertyKeys.PKEY_AudioEndpoint_FormFactor].Value;
                        if (pForm is uint)
                        {
                            // The value is checked for a uint type first, so an endpoint without a
                            // numeric form factor is skipped.
                            switch ((uint)pForm)
                            {
                                // Speaker endpoint: records the device, hooks volume callbacks,
                                // reads the channel layout from the speaker mask, and queries rate
                                // and bit depth through NUAudio.dll, which therefore must have
                                // loaded.
                                case 1:
                                    _speakerMMDevice = _DevList[i];
                                    _audioSpeakerID = _DevList[i].ID;

                                    if (_speakerMMDevice.State == DeviceState.Active)
                                        IsSpeakerEnable = true;
                                    else
                                        IsSpeakerEnable = false;

                                    // The handler is attached before the initial values are read,
                                    // so a change made at that moment still reaches the fields.
                                    _speakerMMDevice.AudioEndpointVolume.OnVolumeNotification += new AudioEndpointVolumeNotificationDelegate(Speaker_OnVolumeNotification);
                                    // Unlike the later notification path, the initial read
                                    // truncates without an offset: 0.4999 gives 49.
                                    _speakerMasterVolume = (uint)(_speakerMMDevice.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
                                    IsSpeakerMute = _speakerMMDevice.AudioEndpointVolume.Mute;

                                    // The physical-speaker mask is the standard channel bitmask: 3
                                    // is front left and right, 51 is quad, 63 is 5.1 and 1599 is
                                    // 7.1 surround; any other value or a missing property means 2
                                    // channels.
                                    var physicalSpeakers = _DevList[i].Properties[PropertyKeys.PKEY_AudioEndpoint_PhysicalSpeakers];
                                    object speakerMask = (physicalSpeakers != null) ? physicalSpeakers.Value : null;
                                    if (speakerMask is int)
                                    {
                                        // The backing field is assigned directly here, so
                                        // enumeration never calls Channel.dll.
                                        switch ((int)speakerMask)
                                        {
                                            case 3:
                                                _speakerChannel_2_4_51_71 = 2;
                                                break;
                                            case 51:
                                                _speakerChannel_2_4_51_71 = 4;
                                                break;
                                            case 63:
                                                _speakerChannel_2_4_51_71 = 6;
                                                break;
                                            case 1599:
                                                _speakerChannel_2_4_51_71 = 8;
                                                break;
                                            default:
                                                _speakerChannel_2_4_51_71 = 2;
                                                break;
                                        }
                                    }
                                    else
                                        _speakerChannel_2_4_51_71 = 2;
                                    // Maps the queried rate to an index 0–7 across the eight
                                    // listed rates; a rate not in the list leaves the index at 0,
                                    // the same as 44100.
                                    int tempSampleRateIndex = 0;
                                    string tempSampleRate = _myAudioSampleRate(_audioSpeakerID).ToString();
                                    if (tempSampleRate == "44100")
                                        tempSampleRateIndex = 0;
                                    if (tempSampleRate == "48000")
                                        tempSampleRateIndex = 1;
                                    if (tempSampleRate == "88200")
                                        tempSampleRateIndex = 2;
                                    if (tempSampleRate == "96000")
                                        tempSampleRateIndex = 3;
                                    if (tempSampleRate == "176400")
                                        tempSampleRateIndex = 4;
                                    if (tempSampleRate == "192000")
                                        tempSampleRateIndex = 5;
                                    if (tempSampleRate == "352800")
                                        tempSampleRateIndex = 6;
                                    if (tempSampleRate == "384000")
                                        tempSampleRateIndex = 7;
                                    // Bit depth of the speaker endpoint's current format, reported
                                    // by NUAudio.dll.
                                    int tempSampleRateBit = _myAudioBit(_audioSpeakerID);
                                    // On the 7.1 card the blocks are 6 wide: 16-bit uses 0+,
                                    // 24-bit uses 6+, anything else uses 12+. For example, 24-bit
                                    // at 96000 gives 6+3 = 9.
                                    if (gApi.IsNUA2_71Card == true)
                                    {
                                        IsNUA2_71ch = true;
                                        IsNUA2_2ch = false;
                                        if (tempSampleRateBit == 16)
                                            AudioSampleRateIndex = tempSampleRateIndex;
                                        else if (tempSampleRateBit == 24)
                                            AudioSampleRateIndex = 6 + tempSampleRateIndex;
                                        else
                                            AudioSampleRateIndex = 12 + tempSampleRateIndex;
                                    }
                                    else
                                    {
                                        IsNUA2_71ch = false;
                                        IsNUA2_2ch = true;
                                        // On the stereo card the blocks are 8 wide: 24-bit at
                                        // 48000 gives 8+1 = 9, and 32-bit at 384000 gives 16+7 =
                                        // 23.
                                        if (tempSampleRateBit == 16)
                                            AudioSampleRateIndex = tempSampleRateIndex; 
                                        else if (tempSampleRateBit == 24)
                                            AudioSampleRateIndex = 8 + tempSampleRateIndex;
                                        else
                                            AudioSampleRateIndex = 16 + tempSampleRateIndex;   
                                    }
                                    // Stores the format found at start-up as strings, which
                                    // replace the "24" and "48000" defaults.
                                    _currentBit = tempSampleRateBit.ToString();
                                    _currentSamplerate = tempSampleRate.ToString();
                                    break;
                                // S/PDIF endpoint: caches state, master volume, both channel
                                // levels and mute. The mute field is set directly, so nothing is
                                // written back.
                                case 8:
                                    _spdifMMDevice = _DevList[i];
                                    _audioSpdifID = _DevList[i].ID;
                                    if (_spdifMMDevice.State == DeviceState.Active)
                                        IsSpdifEnable = true;
                                    else
                                        IsSpdifEnable = false;

                                    _spdifMMDevice.AudioEndpointVolume.OnVolumeNotification += new AudioEndpointVolumeNotificationDelegate(SPDIF_OnVolumeNotification);
                                    _spdifMasterVolume = (uint)(_spdifMMDevice.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
                                    _spdifMasterVolumeL = (uint)(_spdifMMDevice.AudioEndpointVolume.Channels[0].VolumeLevelScalar * 100);
                                    _spdifMasterVolumeR = (uint)(_spdifMMDevice.AudioEndpointVolume.Channels[1].VolumeLevelScalar * 100);
                                    isSpdifMute = _spdifMMDevice.AudioEndpointVolume.Mute;
                                    break;
                                // Microphone endpoint: caches state and volume and hooks its
                                // callback; the volume is read from channel 0 with +0.005
                                // rounding.
                                case 4:
                                    _micMMDevice = _DevList[i];
                                    _audioMicID = _DevList[i].ID;

                                    if (_micMMDevice.State == DeviceState.Active)
                                        IsMicEnable = true;
                                    else
                                        IsMicEnable = false;

                                    _micMMDevice.AudioEndpointVolume.OnVolumeNotification += new AudioEndpointVolumeNotificationDelegate(MIC_OnVolumeNotification);
                                    _micVolume = (uint)((_micMMDevice.AudioEndpointVolume.Channels[0].VolumeLevelScalar + 0.005) * 100);
                                    isMicMute = _micMMDevice.AudioEndpointVolume.Mute;
                                    break;
                                // Line-in endpoint: caches state, master volume, both channel
                                // levels and mute, like the S/PDIF branch.
                                case 2:
                                    _lineinMMDevice = _DevList[i];
                                    _audioLineID = _DevList[i].ID;

                                    if (_lineinMMDevice.State == DeviceState.Active)
                                        IsLineinEnable = true;
                                    else
                                        IsLineinEnable = false;

                                    _lineinMMDevice.AudioEndpointVolume.OnVolumeNotification += new AudioEndpointVolumeNotificationDelegate(Linein_OnVolumeNotification);

                                    _lineinMasterVolume = (uint)(_lineinMMDevice.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
                                    _lineinVolumeL = (uint)((_lineinMMDevice.AudioEndpointVolume.Channels[0].VolumeLevelScalar + 0.005) * 100);
                                    _lineinVolumeR = (uint)((_lineinMMDevice.AudioEndpointVolume.Channels[1].VolumeLevelScalar + 0.005) * 100);
                                    isLineinMute = _lineinMMDevice.AudioEndpointVolume.Mute;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // The defaults are only examined when at least one endpoint was listed.
            if (_DevList.Count > 0)
            {
                // The render pair is only resolved when both the speaker and S/PDIF endpoints were
                // found; otherwise both flags keep their starting value of true.
                _defdevice = DevEnum.GetDefaultAudioEndpoint(DataFlow.Render, NAudio.CoreAudioApi.Role.Console);
                if ((_defdevice != null) && (_speakerMMDevice != null) && (_spdifMMDevice != null))
                {
                    if (_defdevice.ID == _speakerMMDevice.ID)
                    {
                        IsSpeakerDefDevice = true;
                        IsSpdifDefDevice = false;
                    }
                    else if (_defdevice.ID == _spdifMMDevice.ID)
                    {
                        IsSpeakerDefDevice = false;
                        IsSpdifDefDevice = true;
                    }
                    else
                    {
                        IsSpeakerDefDevice = false;
                        IsSpdifDefDevice = false;
                    }
                }

                // The capture pair uses the same rule: the microphone and line-in flags change
                // only when both endpoints exist.
                _defdevice = DevEnum.GetDefaultAudioEndpoint(DataFlow.Capture, NAudio.CoreAudioApi.Role.Console);
                if ((_defdevice != null) && (_micMMDevice != null) && (_lineinMMDevice != null))
                {
                    if (_defdevice.ID == _micMMDevice.ID)
                    {
                        IsMicDefDevice = true;
                        IsLineinDefDevice = false;
                    }
                    else if (_defdevice.ID == _lineinMMDevice.ID)
                    {
                        IsMicDefDevice = false;
                        IsLineinDefDevice = true;
                    }
                    else 
                    {
                        IsMicDefDevice = false;
                        IsLineinDefDevice = false;
                    }
                        
                }
            }
        }

        /// <summary>
        /// Asks NUAudio.dll for the speaker channel count, updates the cached count and returns the
        /// matching speaker mask: 2→3, 4→51, 6→63, 8→1599, and anything else→3 with 2 channels.
        /// </summary>
        public int CheckSpeakerChannel()
        {
            int physicalSpeakers = 2;
            // Needs the NUAudio.dll delegate to have been bound, and the speaker ID found, before
            // this is called.
            physicalSpeakers = (int)_myAudioSpeakerChannel(_audioSpeakerID);
            // The backing field is written directly, so Channel.dll is not told about the count
            // here.
            switch (physicalSpeakers)
            {
                case 2:
                    physicalSpeakers = 3;
                    _speakerChannel_2_4_51_71 = 2;
                    break;
                case 4:
                    physicalSpeakers = 51;
                    _speakerChannel_2_4_51_71 = 4;
                    break;
                case 6:
                    physicalSpeakers = 63;
                    _speakerChannel_2_4_51_71 = 6;
                    break;
                case 8:
                    physicalSpeakers = 1599;
                    _speakerChannel_2_4_51_71 = 8;
                    break;
                default:
                    physicalSpeakers = 3;
                    _speakerChannel_2_4_51_71 = 2;
                    break;
            }
            return physicalSpeakers;
        }


        /// <summary>
        /// The four SetDefault methods each hand one stored endpoint ID to NUAudio.dll, and do
        /// nothing if the library was not bound.
        /// </summary>
        public void SetDefaultSpeaker()
        {
            if (_myDevice != null)
            {
                _myDevice(_audioSpeakerID);
            }
        }
        public void SetDefaultSPDIF()
        {
            if (_myDevice != null)
            {
                _myDevice(_audioSpdifID);
            }
        }

        public void SetDefaultLinein()
        {
            if (_myDevice != null)
            {
                _myDevice(_audioLineID);
            }
        }

        public void SetDefaultMIC()
        {
            if (_myDevice != null)
            {
                _myDevice(_audioMicID);
            }
        }

        /// <summary>
        /// Applies one rate and bit depth to all four card endpoints, in the order line-in,
        /// microphone, speaker, S/PDIF, with 10 ms pauses between calls on the calling thread.
        /// </summary>
        public void Nua2DeviceModelSampleRate2(string bit, string samplerate)
        {
            // Records the requested format first, so the cached strings change even when the
            // native function was not bound.
            _bSettingSampleRate = true;
            _currentBit = bit;
            _currentSamplerate = samplerate;
            if (_mySampleRate != null)
            {
                // Line-in is always stereo, and a 16-bit request is sent to it as 24-bit.
                if (bit == "16")
                {
                    _mySampleRate(_audioLineID, "2", "24", samplerate);
                }
                else
                {
                    _mySampleRate(_audioLineID, "2", bit, samplerate);
                }

                System.Threading.Thread.Sleep(10);
                // At 352800 or 384000 the microphone is left unchanged; otherwise it is set to
                // 24-bit at the requested rate.
                if ((samplerate != "384000") && (samplerate != "352800"))
                {
                    _mySampleRate(_audioMicID, "2", "24", samplerate);
                    System.Threading.Thread.Sleep(10);
                }
#region For Speaker
                // The 7.1 card sends the current speaker channel count as text, for example "6";
                // the stereo card always sends "2".
                if (gApi.IsNUA2_71Card == true)
                {
                    _mySampleRate(_audioSpeakerID, SpeakerChannel_2_4_51_71.ToString(), bit, samplerate);
                    System.Threading.Thread.Sleep(10);
                }
                else
                {
                    _mySampleRate(_audioSpeakerID, "2", bit, samplerate);
                    System.Threading.Thread.Sleep(10);
                }
#endregion
                // S/PDIF is likewise skipped at the two highest rates and otherwise takes the
                // requested bit depth.
                if ((samplerate != "384000") && (samplerate != "352800"))
                {
                    _mySampleRate(_audioSpdifID, "2", bit, samplerate);
                }
            }
            // Cleared only on normal exit; an exception from a native call would leave it set.
            _bSettingSampleRate = false;
        }

        #endregion

        #region NAudio.CoreAudioApi.Interfaces.IMMNotificationClient Implementation

        /// <summary>
        /// Sets the default flags when the new default is one of the card's endpoints. If it is
        /// not, the flags keep their previous values, unlike start-up, which clears both.
        /// </summary>
        public void OnDefaultDeviceChanged(DataFlow flow,
                NAudio.CoreAudioApi.Role role,
                string defaultDeviceId)
        {
            // A null ID skips the flag updates but still raises the event below.
            if (defaultDeviceId != null)
            {
                if (flow == DataFlow.Render)
                {
                    if (_audioSpeakerID == defaultDeviceId)
                    {
                        IsSpeakerDefDevice = true;
                        IsSpdifDefDevice = false;
                    }
                    else if (_audioSpdifID == defaultDeviceId)
                    {
                        IsSpdifDefDevice = true;
                        IsSpeakerDefDevice = false;
                    }
                }
                else if (flow == DataFlow.Capture)
                {
                    if (_audioMicID == defaultDeviceId)
                    {
                        IsMicDefDevice = true;
                        IsLineinDefDevice = false;
                    }
                    else if (_audioLineID == defaultDeviceId)
                    {
                        IsLineinDefDevice = true;
                        IsMicDefDevice = false;
                    }
                }

            }

            // Raised for every notification, whatever the flow, role or device, so subscribers
            // should expect repeated and unrelated calls.
            OnAudioDefaultDeviceChange(new AudioDefaultDeviceChangedArgs(defaultDeviceId));
        }

        /// <summary>
        /// Additions and removals are only written to the console; the cached endpoint fields are
        /// not refreshed.
        /// </summary>
        public void OnDeviceAdded(string pwstrDeviceId)
        {
            Console.WriteLine("OnDeviceAdded  " + pwstrDeviceId);
        }

        public void OnDeviceRemoved(string deviceId)
        {
            Console.WriteLine("OnDeviceRemoved  " + deviceId);
        }

        /// <summary>
        /// Keeps the Enable flags in step: Active sets the matching flag, while Disabled and
        /// NotPresent clear it; other states such as Unplugged leave the flags unchanged.
        /// </summary>
        public void OnDeviceStateChanged(string deviceId, NAudio.CoreAudioApi.DeviceState newState)
        {
            if (deviceId != null)
            {
                if (newState == NAudio.CoreAudioApi.DeviceState.Active)
                {
                    if (_audioSpeakerID == deviceId)
                        IsSpeakerEnable = true;
                    if (_audioSpdifID == deviceId)
                        IsSpdifEnable = true;
                    if (_audioMicID == deviceId)
                        IsMicEnable = true;
                    if (_audioLineID == deviceId)
                        IsLineinEnable = true;
                }
                else if (newState == NAudio.CoreAudioApi.DeviceState.Disabled)
                {
                    if (_audioSpeakerID == deviceId)
                        IsSpeakerEnable = false;
                    if (_audioSpdifID == deviceId)
                        IsSpdifEnable = false;
                    if (_audioMicID == deviceId)
                        IsMicEnable = false;
                    if (_audioLineID == deviceId)
                        IsLineinEnable = false;
                }
                else if (newState == NAudio.CoreAudioApi.DeviceState.NotPresent)
                {
                    if (_audioSpeakerID == deviceId)
                        IsSpeakerEnable = false;
                    if (_audioSpdifID == deviceId)
                        IsSpdifEnable = false;
                    if (_audioMicID == deviceId)
                        IsMicEnable = false;
                    if (_audioLineID == deviceId)
                        IsLineinEnable = false;
                }
            }
            
        }

        /// <summary>
        /// Reacts only to properties from two format IDs, compared as lower-case GUID strings; both
        /// raise AudioDefaultDeviceChange with the format ID as its payload.
        /// </summary>
        public void OnPropertyValueChanged(string pwstrDeviceId, NAudio.CoreAudioApi.PropertyKey key)
        {
            if (key.formatId.ToString() == "9c119480-ddc2-4954-a150-5bd240d454ad")
            {
                OnAudioDefaultDeviceChange(new AudioDefaultDeviceChangedArgs(key.formatId.ToString()));
            }
            // For this format ID the speaker layout is re-read before the event, so subscribers
            // see the updated SpeakerChannel_2_4_51_71.
            if (key.formatId.ToString() == "1da5d803-d492-4edd-8c23-e0c0ffee7f0e")
            {
                CheckSpeakerChannel();
                OnAudioDefaultDeviceChange(new AudioDefaultDeviceChangedArgs(key.formatId.ToString()));
            }
        }

        #endregion


        /// <summary>
        /// Forwards the query to gApi; this class stores no result from it.
        /// </summary>
        public void GetRca_HP_Status()
        {
            if (gApi != null)
            {
                gApi.GetRca_HP_Status();
            }
        }
        /// <summary>
        /// Runs the same extended-card check as the constructor, after which IsNUA2_71ch_Ext
        /// reflects the new result.
        /// </summary>
        public void Check71ExtCard()
        {
            if (gApi != null)
            {
                gApi.Check71ExtCard();
            }
        }

        #region Event Args
        /// <summary>
        /// Payload classes for the events above. Peak arguments carry 0–100 integers, and volume
        /// arguments carry percentages.
        /// </summary>
        public class SpeakerVolumeArgs
        {
            public uint Volume { get; private set; }
            public SpeakerVolumeArgs(uint volume)
            {
                Volume = volume;
            }
        }
        public class Speaker_L_Peak_Args
        {
            public int Volume { get; private set; }
            public Speaker_L_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Speaker_R_Peak_Args
        {
            public int Volume { get; private set; }
            public Speaker_R_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Speaker_2_Peak_Args
        {
            public int Volume { get; private set; }
            public Speaker_2_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Speaker_3_Peak_Args
        {
            public int Volume { get; private set; }
            public Speaker_3_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Speaker_4_Peak_Args
        {
            public int Volume { get; private set; }
            public Speaker_4_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Speaker_5_Peak_Args
        {
            public int Volume { get; private set; }
            public Speaker_5_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Speaker_6_Peak_Args
        {
            public int Volume { get; private set; }
            public Speaker_6_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Speaker_7_Peak_Args
        {
            public int Volume { get; private set; }
            public Speaker_7_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }       

        /// <summary>
        /// One of only two argument classes here that derive from EventArgs; it carries the mute
        /// state for SPDIFMuted.
        /// </summary>
        public class SPDIFMutedArgs : EventArgs
        {
            public bool Muted { get; private set; }
            public SPDIFMutedArgs(bool muted)
            {
                Muted = muted;
            }
        }
        public class SPDIFVolumeArgs
        {
            public uint Volume { get; private set; }
            public SPDIFVolumeArgs(uint volume)
            {
                Volume = volume;
            }
        }
        public class Spdif_L_Peak_Args
        {
            public int Volume { get; private set; }
            public Spdif_L_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Spdif_R_Peak_Args
        {
            public int Volume { get; private set; }
            public Spdif_R_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }

        /// <summary>
        /// Carries a float because the line-in master field is a float, although internal updates
        /// only produce whole numbers.
        /// </summary>
        public class LINEVolumeArgs
        {
            public float Volume { get; private set; }
            public LINEVolumeArgs(float volume)
            {
                Volume = volume;
            }
        }
        public class Linein_L_Peak_Args
        {
            public int Volume { get; private set; }
            public Linein_L_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }
        public class Linein_R_Peak_Args
        {
            public int Volume { get; private set; }
            public Linein_R_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }

        public class MICVolumeArgs
        {
            public uint Volume { get; private set; }
            public MICVolumeArgs(uint volume)
            {
                Volume = volume;
            }
        }
        public class MIC_Peak_Args
        {
            public int Volume { get; private set; }
            public MIC_Peak_Args(int volume)
            {
                Volume = volume;
            }
        }

        /// <summary>
        /// Despite the property name, it carries either a default device ID, possibly null, or the
        /// format ID string from OnPropertyValueChanged.
        /// </summary>
        public class AudioDefaultDeviceChangedArgs : EventArgs
        {
            public string Plugged { get; private set; }
            public AudioDefaultDeviceChangedArgs(string plugged)
            {
                Plugged = plugged;
            }
        }
        #endregion

    }
}
