/*
 * Backs the speaker and headphone output page. It mirrors master, per-channel and mute speaker
 * state from the Nua2DeviceModel singleton, and headphone volumes and the headphone and RCA
 * switches through ThesyconModel, storing most choices in Properties.Settings. The shared fields
 * _selectSpeaker and _selectHP record which speaker channel or headphone side is selected, and
 * TitleSpeakerVolume writes go to whichever one is set. Per-channel writes also depend on the
 * device's SelectSpeakerChannel having been set first by an IsSpeaker* setter. The constructor
 * reconciles hardware with saved settings and then subscribes to device events. A speaker test
 * runs a 200 ms DispatcherTimer whose ticks blink indicators while their peak meters read above
 * zero.
 */
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using SYVITRA.Core;
using NuaiiLib.Models;
using System;
using System.Windows.Threading;

namespace NuaiiLib.ViewModels.Output
{
    public class SpeakerViewModel : BindableBase, INavigationAware
    {
        #region Model Field
        /// <summary>
        /// Shared singleton used for the headphone volume and enable calls, the RCA switch, the
        /// card-type flags and the firmware version check.
        /// </summary>
        private ThesyconModel thesycon = ThesyconModel.Instance;
        /// <summary>
        /// Shared singleton for speaker-side state: master and per-channel volume, mute, selected
        /// channel, channel layout, peak events and the speaker test itself.
        /// </summary>
        private Nua2DeviceModel _audiodevice = Nua2DeviceModel.Instance;
        private readonly AudioPlayer _audioPlayer = new AudioPlayer();
        #endregion

        private IApplicationCommands _applicationCommands;
        /// <summary>
        /// Drives the blinking of the speaker-test indicators. The constructor sets a 200 ms
        /// interval and wires _timer_Tick, SpeakerTest starts the timer, and the tick stops it once
        /// the layout's tick budget is used up.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// Index of the selected speaker, or -1 when none is selected or a headphone side is
        /// selected. Values follow the device channel numbering used by the IsSpeaker* setters: 0
        /// FL, 1 FR, 2 Center, 3 Bass, 4 BL, 5 BR, 6 SL, 7 SR. It also gates Speaker and the
        /// speaker branch of IsSpeakerLink, which only act when it is 0 or more.
        /// </summary>
        private int _selectSpeaker = -1;
        /// <summary>
        /// Selected headphone side: -1 none, 0 left, 1 right, and 2 both, which is set while
        /// linked. Any value of 0 or more makes TitleSpeakerVolume write headphone volume instead
        /// of speaker volume. The IsSpeaker* setters reset it to -1.
        /// </summary>
        private int _selectHP = -1;

        #region Card Camparison
        /// <summary>
        /// Card-type flags are read straight from the shared model on each get. They raise no
        /// change notification of their own.
        /// </summary>
        public bool IsNuaCard
        {
            get
            {
                return thesycon.IsNUA1Card;
            }
        }

        public bool IsNua2Card
        {
            get
            {
                return thesycon.IsNUA2Card;
            }
        }

        /// <summary>
        /// Of the three flags, only this one gates the multichannel paths here: layout detection in
        /// the constructor and in the device-change handler, and reading channels 2 to 7 in
        /// SpeakerVolumeUpdate.
        /// </summary>
        public bool IsNua2_71Card
        {
            get
            {
                return thesycon.IsNUA2_71Card;
            }
        }
        #endregion

        #region RCA Section
        /// <summary>
        /// Starts true while the other three layout flags start false, which matches stereo. The
        /// constructor recomputes all four.
        /// </summary>
        private bool is2Ch = true;
        /// <summary>
        /// Values 0 to 3 are compared with setSpeakerChannel, which stores the layout as an int.
        /// </summary>
        public enum SPEAKER_CH
        {
            _2ch,
            _4ch,
            _51ch,
            _71ch
        }
        /// <summary>
        /// 0:2ch. 1:4ch 2:51ch 3:71ch
        /// </summary>
        private int setSpeakerChannel;
        /// <summary>
        /// Turns a layout index into cumulative flags and a channel count. All flags are first
        /// reset to stereo, and each larger layout also sets the smaller ones. For example, value 2
        /// sets Is2Ch, Is4Ch and Is51Ch and stores SpeakerCh = 6. An index outside 0 to 3 gets only
        /// the stereo reset, and the previous SpeakerCh is still saved and sent to the device.
        /// </summary>
        public int SetSpeakerChannel
        {
            get { return setSpeakerChannel; }
            set
            {
                #region For UAC2 Render device only (used to match both NUA1 and UAC2 application usages)
                Is2Ch = true;
                Is4Ch = false;
                Is51Ch = false;
                Is71Ch = false;
                #endregion
                switch (value)
                {                  
                    case (int)SPEAKER_CH._2ch:
                        Properties.Settings.Default.SpeakerCh = 2;
                        break;
                    case (int)SPEAKER_CH._4ch:
                        Is4Ch = true;
                        Properties.Settings.Default.SpeakerCh = 4;
                        break;
                    case (int)SPEAKER_CH._51ch:
                        Is4Ch = true;
                        Is51Ch = true;
                        Properties.Settings.Default.SpeakerCh = 6;
                        break;
                    case (int)SPEAKER_CH._71ch:
                        Is4Ch = true;
                        Is51Ch = true;
                        Is71Ch = true;
                        Properties.Settings.Default.SpeakerCh = 8;
                        break;
                }
                // When channels are unlinked, assigning IsSpeakerFL moves the selection to FL. It
                // clears _selectHP, sets _selectSpeaker and the device channel to 0, and copies
                // FL's volume into the title.
                if (!IsSpeakerLink)
                {
                    IsSpeakerFL = true;
                }
                SetProperty(ref  setSpeakerChannel, value);
                // Settings are saved first. The device then receives the channel count (2, 4, 6 or
                // 8), not the layout index.
                Properties.Settings.Default.Save();
                _audiodevice.SpeakerChannel_2_4_51_71 = Properties.Settings.Default.SpeakerCh;
            }
        }
        
        /// <summary>
        /// Each of the four layout flags ignores the requested value while isRCAEnable is false and
        /// stores false instead. Code that turns RCA back on must therefore update isRCAEnable
        /// before assigning these flags, as IsRCAEnable does.
        /// </summary>
        public bool Is2Ch
        {
            get { return is2Ch; }
            set
            {
                if (!isRCAEnable)
                {
                    SetProperty(ref  is2Ch, false);
                }

                else
                {
                    SetProperty(ref  is2Ch, value);
                }

            }
        }
        private bool is4Ch = false;
        /// <summary>
        /// Same RCA clamp as Is2Ch. SetSpeakerChannel sets it for every layout of 4 channels and
        /// up.
        /// </summary>
        public bool Is4Ch
        {
            get { return is4Ch; }
            set
            {
                if (!isRCAEnable)
                {
                    SetProperty(ref  is4Ch, false);
                }
                else
                {
                    SetProperty(ref  is4Ch, value);
                }
            }
        }
        private bool is51Ch = false;
        /// <summary>
        /// Same RCA clamp. SetSpeakerChannel sets it for the 5.1 and 7.1 layouts.
        /// </summary>
        public bool Is51Ch
        {
            get { return is51Ch; }
            set
            {
                if (!isRCAEnable)
                {
                    SetProperty(ref  is51Ch, false);
                }
                else
                {
                    SetProperty(ref  is51Ch, value);
                }
            }
        }
        private bool is71Ch = false;
        /// <summary>
        /// Same RCA clamp. SetSpeakerChannel sets it only for 7.1.
        /// </summary>
        public bool Is71Ch
        {
            get { return is71Ch; }
            set
            {
                if (!isRCAEnable)
                {
                    SetProperty(ref  is71Ch, false);
                }
                else
                {
                    SetProperty(ref  is71Ch, value);
                }
            }
        }
        #endregion
        #region Speakerr Volume Section

        /// <summary>
        /// The value shown and edited by the single volume control, standing for whichever target
        /// is selected. Many methods assign this field directly to change the display without
        /// writing any volume back to hardware.
        /// </summary>
        private uint titleSpeakerVolume = 100;
        public uint TitleSpeakerVolume
        {
            get
            {
                return titleSpeakerVolume;
            }
            set
            {
                // Stores the new value first, then routes it. A headphone selection wins over
                // speakers: _selectHP 0 writes the left side, 1 the right, and 2 both. Otherwise
                // linked channels write the master volume and unlinked ones write the channel in
                // _selectSpeaker. With _selectSpeaker at -1, nothing is written.
                SetProperty(ref titleSpeakerVolume, value);
                if (_selectHP >= 0)
                {
                    switch (_selectHP)
                    {
                        case 0:
                            HPLVolume = value;
                            break;
                        case 1:
                            HPRVolume = value;
                            break;
                        case 2:
                            HPLVolume = value;
                            HPRVolume = value;
                            break;
                    }
                    // Changing the headphone volume clears the speaker mute flag, and
                    // IsSpeakerMute passes that to the device.
                    if (_isSpeakerMute)
                    {
                        IsSpeakerMute = false;
                    }
                }
                else
                {
                    if (IsSpeakerLink)
                    {
                        MasterVolume = value;
                    }
                    else
                    {
                        // Example: unlinked with _selectSpeaker 4, a value of 60 goes to BLVolume.
                        // That writes 60 to SpeakerVolumeByChannel for whatever channel the device
                        // currently has selected, which IsSpeakerBL set to 4 when BL was chosen.
                        switch (_selectSpeaker)
                        {
                            case 0:
                                FLVolume = value;
                                break;
                            case 1:
                                FRVolume = value;
                                break;
                            case 2:
                                CenterVolume = value;
                                break;
                            case 3:
                                BassVolume = value;
                                break;
                            case 4:
                                BLVolume = value;
                                break;
                            case 5:
                                BRVolume = value;
                                break;
                            case 6:
                                SLVolume = value;
                                break;
                            case 7:
                                SRVolume = value;
                                break;
                            default: break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cached master volume. SpeakerVolumeUpdate refreshes it from the device without going
        /// through the setter.
        /// </summary>
        private uint masterVolume;


        public uint MasterVolume
        {
            get
            {
                return masterVolume;
            }
            set
            {
                // The device write happens before SetProperty, and it happens even when the value
                // is unchanged.
                _audiodevice.SpeakerMasterVolume = value;
                SetProperty(ref  masterVolume, value);
            }
        }
        private bool _isSpeakerMute;

        public bool IsSpeakerMute
        {
            get { return _isSpeakerMute; }
            set
            {
                // The notification is raised before the device is told. The device is written on
                // every set, including an unchanged value.
                SetProperty(ref _isSpeakerMute, value);
                if (_isSpeakerMute)
                {
                    _audiodevice.IsSpeakerMute = true;
                }
                else
                {
                    _audiodevice.IsSpeakerMute = false;
                }
            }
        }
        private uint fLVolume;

        public uint FLVolume
        {
            get
            {
                return fLVolume;
            }
            set
            {
                // SpeakerVolumeByChannel applies to the device's currently selected channel, not
                // to FL by name. This write is only correct after SelectSpeakerChannel was set to
                // 0, as the IsSpeakerFL setter does. The other seven channel setters have the same
                // precondition with their own index.
                _audiodevice.SpeakerVolumeByChannel = value;
                SetProperty(ref  fLVolume, value);
            }
        }
        private uint fRVolume;

        public uint FRVolume
        {
            get
            {
                return fRVolume;
            }
            set
            {
                // Expects the device channel to be 1.
                _audiodevice.SpeakerVolumeByChannel = value;
                SetProperty(ref  fRVolume, value);
            }
        }
        private uint bLVolume;
        public uint BLVolume
        {
            get
            {
                return bLVolume;
            }
            set
            {
                // Expects the device channel to be 4.
                _audiodevice.SpeakerVolumeByChannel = value;
                SetProperty(ref  bLVolume, value);
            }
        }
        private uint bRVolume;
        public uint BRVolume
        {
            get
            {
                return bRVolume;
            }
            set
            {
                // Expects the device channel to be 5.
                _audiodevice.SpeakerVolumeByChannel = value;
                SetProperty(ref bRVolume, value);
            }
        }
        private uint centerVolume;
        public uint CenterVolume
        {
            get
            {
                return centerVolume;
            }
            set
            {
                // Expects the device channel to be 2.
                _audiodevice.SpeakerVolumeByChannel = value;
                SetProperty(ref  centerVolume, value);
            }
        }
        private uint bassVolume;

        public uint BassVolume
        {
            get
            {
                return bassVolume;
            }
            set
            {
                // Expects the device channel to be 3.
                _audiodevice.SpeakerVolumeByChannel = value;
                SetProperty(ref  bassVolume, value);
            }
        }

        private uint sLVolume;

        public uint SLVolume
        {
            get
            {
                return sLVolume;
            }
            set
            {
                // Expects the device channel to be 6.
                _audiodevice.SpeakerVolumeByChannel = value;
                SetProperty(ref  sLVolume, value);
            }
        }
        private uint sRVolume;

        public uint SRVolume
        {
            get
            {
                return sRVolume;
            }
            set
            {
                // Expects the device channel to be 7.
                _audiodevice.SpeakerVolumeByChannel = value;
                SetProperty(ref  sRVolume, value);
            }
        }
        /// <summary>
        /// Starts linked, so the title volume drives MasterVolume until the user unlinks.
        /// </summary>
        private bool isSpeakerLink = true;

        public bool IsSpeakerLink
        {
            get { return isSpeakerLink; }
            set
            {
                // The flag is stored first because the IsHeadphone* setters called below read
                // isSpeakerLink to choose between both sides and a single side. Only one branch
                // runs: speakers when _selectSpeaker is 0 or more, otherwise headphones when
                // _selectHP is 0 or more. With both at -1, only the flag changes.
                SetProperty(ref  isSpeakerLink, value);
                #region Speaker Index >=0
                if (_selectSpeaker >= 0)
                {
                    if (value)//Speaker All ON
                    {
                        // Each setter here also moves the selection. After this sequence,
                        // _selectSpeaker and the device channel are left at 6, from IsSpeakerSL,
                        // the last one assigned.
                        IsSpeakerFL = true;
                        IsSpeakerFR = true;
                        IsSpeakerBR = true;
                        IsSpeakerBL = true;
                        IsSpeakerC = true;
                        IsSpeakerBass = true;
                        IsSpeakerSR = true;
                        IsSpeakerSL = true;
                        SpeakerStringInfo = "Speaker";
                    }
                    else
                    {
                        // Assigning false still runs each setter's selection code. FL is assigned
                        // last, so the selection ends on FL at channel 0 with FL's volume as the
                        // title.
                        IsSpeakerFR = false;
                        IsSpeakerBR = false;
                        IsSpeakerBL = false;
                        IsSpeakerC = false;
                        IsSpeakerBass = false;
                        IsSpeakerSR = false;
                        IsSpeakerSL = false;
                        IsSpeakerFL = true;

                    }
                }
                #endregion
                #region headphone
                else if (_selectHP >= 0)
                {
                    if (value)
                    {
                        // These setters reset _selectHP to -1 and select speaker channels. The
                        // IsHeadphoneL and IsHeadphoneR assignments must come after them to put
                        // the selection back on the headphones, with _selectHP 2 and
                        // _selectSpeaker -1.
                        IsSpeakerFL = false;
                        IsSpeakerFR = false;
                        IsSpeakerBR = false;
                        IsSpeakerBL = false;
                        IsSpeakerC = false;
                        IsSpeakerBass = false;
                        IsSpeakerSR = false;
                        IsSpeakerSL = false;
                        SpeakerStringInfo = "Headphone";
                        IsHeadphoneL = true;
                        IsHeadphoneR = true;
                    }
                    else //only use HPL Volume Control
                    {
                        // Order matters here. IsHeadphoneR sets _selectHP to 1, and IsHeadphoneL
                        // then sets it to 0, leaving only the left volume under the title control.
                        IsHeadphoneR = false;
                        IsHeadphoneL = true;
                    }
                }
                #endregion
            }
        }
        #endregion

        #region Speaker or HeadPhone VU Meter Information
        /// <summary>
        /// Label text that the selection setters and commands switch between "Speaker" and
        /// "Headphone".
        /// </summary>
        string speakerStringInfo = "Speaker";

        public string SpeakerStringInfo
        {
            get { return speakerStringInfo; }
            set
            {
                SetProperty(ref speakerStringInfo, value);
            }
        }
        #endregion
        #region HP Section
        /// <summary>
        /// Defaults to 38 until the constructor reconciles it with hardware and settings.
        /// OnNavigatedTo reloads it from settings.
        /// </summary>
        private uint hpLVolume = 38;
        public uint HPLVolume
        {
            get
            {
                return hpLVolume;
            }
            set
            {
                // An equal value is ignored, so no hardware write or settings save happens.
                // Otherwise the value is sent together with the current headphone enable state and
                // then saved.
                if (hpLVolume != value)
                {
                    SetProperty(ref  hpLVolume, value);
                    thesycon.ThesyconHP_Left(value, isHPEnable);
                    Properties.Settings.Default.HPVol_L = value;
                    Properties.Settings.Default.Save();
                }
            }
        }
        private uint hpRVolume = 38;

        public uint HPRVolume
        {
            get
            {
                return hpRVolume;
            }
            set
            {
                // Same pattern as HPLVolume, for the right side.
                if (hpRVolume != value)
                {
                    SetProperty(ref  hpRVolume, value);
                    thesycon.ThesyconHP_Right(value, isHPEnable);
                    Properties.Settings.Default.HPVol_R = value;
                    Properties.Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Read from hardware in the constructor and from settings in OnNavigatedTo. Both paths
        /// assign the field directly.
        /// </summary>
        private bool isHPEnable = true;
        public bool IsHPEnable
        {
            get { return isHPEnable; }
            set
            {
                // Both stored volumes are resent with the new enable flag on every set, unchanged
                // values included. The setting is saved before the field and the notification are
                // updated.
                if (value)
                {
                    thesycon.ThesyconHP_Left(hpLVolume, true);
                    thesycon.ThesyconHP_Right(hpRVolume, true);
                }
                else
                {
                    thesycon.ThesyconHP_Left(hpLVolume, false);
                    thesycon.ThesyconHP_Right(hpRVolume, false);
                }
                Properties.Settings.Default.HPEnable = value;
                Properties.Settings.Default.Save();
                SetProperty(ref  isHPEnable, value);
            }
        }

        /// <summary>
        /// Read from hardware in the constructor. While it is false, the four layout flags can only
        /// hold false.
        /// </summary>
        private bool isRCAEnable = true;
        public bool IsRCAEnable
        {
            get { return isRCAEnable; }
            set
            {
                // Hardware and settings are written first. The field is then updated before the
                // layout flags because their setters check isRCAEnable.
                thesycon.ThesyconSetRCA(value);
                Properties.Settings.Default.RCAEnable = value;
                Properties.Settings.Default.Save();
                SetProperty(ref isRCAEnable, value);
                if (isRCAEnable)
                {
                    Is2Ch = value;
                    // Enabling restores the flags from the stored channel count; for example, 6
                    // sets Is2Ch, Is4Ch and Is51Ch. Flags above the stored layout are not cleared
                    // here. A count of 2, or any unlisted count, only sets Is2Ch.
                    switch (Properties.Settings.Default.SpeakerCh)
                    {
                        case 4:
                            Is4Ch = value;
                            break;
                        case 6:
                            Is4Ch = value;
                            Is51Ch = value;
                            break;
                        case 8:
                            Is4Ch = value;
                            Is51Ch = value;
                            Is71Ch = value;
                            break;
                    }
                }
                else
                {
                    // Disabling clears all four flags, and their setters would force false anyway.
                    Is2Ch = value;
                    Is4Ch = value;
                    Is51Ch = value;
                    Is71Ch = value;
                }
            }
        }
        /// <summary>
        /// for update speaker volume
        /// </summary>
        private void MyCoreAudio_SpeakerVolumeUpdate(object sender, Nua2DeviceModel.SpeakerVolumeArgs e)
        {
            // Raised by the device model. It rereads every channel through SpeakerVolumeUpdate
            // instead of using the event arguments.
            SpeakerVolumeUpdate();
        }

        /// <summary>
        /// Reacts to a default-device change only when e.Plugged, as text, equals the fixed
        /// identifier string and the card is the 7.1 type. It writes backing fields directly, so
        /// neither the RCA clamp in the flag setters nor the device write in SetSpeakerChannel
        /// runs. It raises the notifications itself at the end.
        /// </summary>
        public void MyCoreAudio_DefRenderDeviceChange(object sender, Nua2DeviceModel.AudioDefaultDeviceChangedArgs e)
        {
            if (e.Plugged.ToString() == "1da5d803-d492-4edd-8c23-e0c0ffee7f0e" && IsNua2_71Card)
            {
                is2Ch = false;
                is4Ch = false;
                is51Ch = false;
                is71Ch = false;
                // Each recognised CheckSpeakerChannel result maps to a layout index and a channel
                // count; for example, 0x33 gives index 1 and SpeakerCh 4. Any other result leaves
                // all four flags false and keeps the previous setSpeakerChannel and SpeakerCh.
                switch (_audiodevice.CheckSpeakerChannel())
                {
                    
                    case 0x3:              
                        setSpeakerChannel = 0;
                        is2Ch = true;                       
                        Properties.Settings.Default.SpeakerCh = 2;
                        break;
                    case 0x33:
                        setSpeakerChannel = 1;
                        is2Ch = true;
                        is4Ch = true;
                        Properties.Settings.Default.SpeakerCh = 4;
                        break;
                    case 0x3f:
                        setSpeakerChannel = 2;
                        is2Ch = true;
                        is4Ch = true;
                        is51Ch = true;
                        Properties.Settings.Default.SpeakerCh = 6;
                        break;
                    case 0x63f:
                        setSpeakerChannel = 3;
                        is2Ch = true;
                        is4Ch = true;
                        is51Ch = true;
                        is71Ch = true;
                        Properties.Settings.Default.SpeakerCh = 8;
                        break;
                }
                // Applied after the mapping, so setSpeakerChannel and SpeakerCh still record the
                // detected layout while the flags show nothing enabled.
                if (!IsRCAEnable)
                {
                    is2Ch = false;
                    is4Ch = false;
                    is51Ch = false;
                    is71Ch = false;
                }
                RaisePropertyChanged("Is2Ch");
                RaisePropertyChanged("Is4Ch");
                RaisePropertyChanged("Is51Ch");
                RaisePropertyChanged("Is71Ch");
                RaisePropertyChanged("SetSpeakerChannel");
                // Saves the new channel count. Nothing is sent to the device here.
                Properties.Settings.Default.Save();
            }
        }
        #endregion
        #region VU Section
        /// <summary>
        /// The eight peak handlers only copy e.Volume into the matching meter property. _timer_Tick
        /// reads those properties and treats any value above zero as sound on that output.
        /// </summary>
        private void MyCoreAudio_Speaker_L_PeakChanged(object sender, Nua2DeviceModel.Speaker_L_Peak_Args e)
        {
            SPEAKER_L_Peak_Meter = e.Volume;
        }
        private void MyCoreAudio_Speaker_R_PeakChanged(object sender, Nua2DeviceModel.Speaker_R_Peak_Args e)
        {
            SPEAKER_R_Peak_Meter = e.Volume;
        }
        private void MyCoreAudio_Speaker_2_PeakChanged(object sender, Nua2DeviceModel.Speaker_2_Peak_Args e)
        {
            SPEAKER_2_Peak_Meter = e.Volume;
        }
        private void MyCoreAudio_Speaker_3_PeakChanged(object sender, Nua2DeviceModel.Speaker_3_Peak_Args e)
        {
            SPEAKER_3_Peak_Meter = e.Volume;
        }
        private void MyCoreAudio_Speaker_4_PeakChanged(object sender, Nua2DeviceModel.Speaker_4_Peak_Args e)
        {
            SPEAKER_4_Peak_Meter = e.Volume;
        }
        private void MyCoreAudio_Speaker_5_PeakChanged(object sender, Nua2DeviceModel.Speaker_5_Peak_Args e)
        {
            SPEAKER_5_Peak_Meter = e.Volume;
        }

        private void MyCoreAudio_Speaker_6_PeakChanged(object sender, Nua2DeviceModel.Speaker_6_Peak_Args e)
        {
            SPEAKER_6_Peak_Meter = e.Volume;
        }

        private void MyCoreAudio_Speaker_7_PeakChanged(object sender, Nua2DeviceModel.Speaker_7_Peak_Args e)
        {
            SPEAKER_7_Peak_Meter = e.Volume;
        }

        /// <summary>
        /// Runs every 200 ms during a speaker test. Indicators are toggled through backing fields,
        /// so the selection, the title volume and the device channel stay as they were.
        /// Notifications are raised at the end.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            // Tick budget for the layout is (index + 1) * 2 * 12. Stereo gives 24 ticks and 5.1
            // (index 2) gives 72. Because the counter is incremented before the check, a 5.1 test
            // ends on tick 73, about 14.6 s at 200 ms.
            _countTestSpeaker = (setSpeakerChannel + 1) * 2 * 12;
            #region FL 
            // A positive peak flips the indicator on each tick, so an active output blinks every
            // 200 ms. A silent output is held on.
            if (SPEAKER_L_Peak_Meter > 0)
            {
                if (isSpeakerFL)
                {
                    isSpeakerFL = false;
                }
                else
                {
                    isSpeakerFL = true;
                }
            }
            else
            {
                isSpeakerFL = true;
            }
            #endregion
            #region FR
            if (SPEAKER_R_Peak_Meter > 0)
            {
                if (isSpeakerFR)
                {
                    isSpeakerFR = false;
                }
                else
                {
                    isSpeakerFR = true;
                }
            }
            else
            {
                isSpeakerFR = true;
            }
            #endregion
            // Meter slots map to positions by layout. For 4 channels, slots 2 and 3 are BL and BR.
            // For 5.1 and 7.1, slots 2 to 5 are Center, Bass, BL and BR, and 7.1 adds slots 6 and
            // 7 as SL and SR. Stereo uses only the L and R meters.
            switch (setSpeakerChannel)
            {
                case (int)SPEAKER_CH._4ch:
                    #region BL
                    if (SPEAKER_2_Peak_Meter > 0)
                    {
                        if (isSpeakerBL)
                        {
                            isSpeakerBL = false;
                        }
                        else
                        {
                            isSpeakerBL = true;
                        }
                        RaisePropertyChanged("IsSpeakerBL");
                    }
                    else
                    {
                        isSpeakerBL = true;
                        RaisePropertyChanged("IsSpeakerBL");
                    }
                    #endregion
                    #region BR
                    if (SPEAKER_3_Peak_Meter > 0)
                    {
                        if (isSpeakerBR)
                        {
                            isSpeakerBR = false;
                        }
                        else
                        {
                            isSpeakerBR = true;
                        }
                        RaisePropertyChanged("IsSpeakerBR");
                    }
                    else
                    {
                        isSpeakerBR = true;
                        RaisePropertyChanged("IsSpeakerBR");
                    }
                    #endregion
                    break;
                case (int)SPEAKER_CH._51ch:
                    #region SPEAKER_2_Peak_Meter
                    if (SPEAKER_2_Peak_Meter > 0)
                    {
                        if (isSpeakerC)
                        {
                            isSpeakerC = false;
                        }
                        else
                        {
                            isSpeakerC = true;
                        }
                        RaisePropertyChanged("IsSpeakerC");
                    }
                    else
                    {
                        isSpeakerC = true;
                        RaisePropertyChanged("IsSpeakerC");
                    }
                    #endregion
                    #region SPEAKER_3_Peak_Meter
                    if (SPEAKER_3_Peak_Meter > 0)
                    {
                        if (isSpeakerBass)
                        {
                            isSpeakerBass = false;
                        }
                        else
                        {
                            isSpeakerBass = true;
                        }
                        RaisePropertyChanged("IsSpeakerBass");
                    }
                    else
                    {
                        isSpeakerBass = true;
                        RaisePropertyChanged("IsSpeakerBass");
                    }
                    #endregion
                    #region BL
                    if (SPEAKER_4_Peak_Meter > 0)
                    {
                        if (isSpeakerBL)
                        {
                            isSpeakerBL = false;
                        }
                        else
                        {
                            isSpeakerBL = true;
                        }
                        RaisePropertyChanged("IsSpeakerBL");
                    }
                    else
                    {
                        isSpeakerBL = true;
                        RaisePropertyChanged("IsSpeakerBL");
                    }
                    #endregion
                    #region BR
                    if (SPEAKER_5_Peak_Meter > 0)
                    {
                        if (isSpeakerBR)
                        {
                            isSpeakerBR = false;
                        }
                        else
                        {
                            isSpeakerBR = true;
                        }
                        RaisePropertyChanged("IsSpeakerBR");
                    }
                    else
                    {
                        isSpeakerBR = true;
                        RaisePropertyChanged("IsSpeakerBR");
                    }
                    #endregion
                    break;
                case (int)SPEAKER_CH._71ch:
                    #region SPEAKER_2_Peak_Meter
                    if (SPEAKER_2_Peak_Meter > 0)
                    {
                        if (isSpeakerC)
                        {
                            isSpeakerC = false;
                        }
                        else
                        {
                            isSpeakerC = true;
                        }
                        RaisePropertyChanged("IsSpeakerC");
                    }
                    else
                    {
                        isSpeakerC = true;
                        RaisePropertyChanged("IsSpeakerC");
                    }
                    #endregion
                    #region SPEAKER_3_Peak_Meter
                    if (SPEAKER_3_Peak_Meter > 0)
                    {
                        if (isSpeakerBass)
                        {
                            isSpeakerBass = false;
                        }
                        else
                        {
                            isSpeakerBass = true;
                        }
                        RaisePropertyChanged("IsSpeakerBass");
                    }
                    else
                    {
                        isSpeakerBass = true;
                        RaisePropertyChanged("IsSpeakerBass");
                    }
                    #endregion
                    #region BL
                    if (SPEAKER_4_Peak_Meter > 0)
                    {
                        if (isSpeakerBL)
                        {
                            isSpeakerBL = false;
                        }
                        else
                        {
                            isSpeakerBL = true;
                        }
                        RaisePropertyChanged("IsSpeakerBL");
                    }
                    else
                    {
                        isSpeakerBL = true;
                        RaisePropertyChanged("IsSpeakerBL");
                    }
                    #endregion
                    #region BR
                    if (SPEAKER_5_Peak_Meter > 0)
                    {
                        if (isSpeakerBR)
                        {
                            isSpeakerBR = false;
                        }
                        else
                        {
                            isSpeakerBR = true;
                        }
                        RaisePropertyChanged("IsSpeakerBR");
                    }
                    else
                    {
                        isSpeakerBR = true;
                        RaisePropertyChanged("IsSpeakerBR");
                    }
                    #endregion
                    #region SL
                    if (SPEAKER_6_Peak_Meter > 0)
                    {
                        if (isSpeakerSL)
                        {
                            isSpeakerSL = false;
                        }
                        else
                        {
                            isSpeakerSL = true;
                        }
                        RaisePropertyChanged("IsSpeakerSL");
                    }
                    else
                    {
                        isSpeakerSL = true;
                        RaisePropertyChanged("IsSpeakerSL");
                    }
                    #endregion
                    #region SR
                    if (SPEAKER_7_Peak_Meter > 0)
                    {
                        if (isSpeakerSR)
                        {
                            isSpeakerSR = false;
                        }
                        else
                        {
                            isSpeakerSR = true;
                        }
                        RaisePropertyChanged("IsSpeakerSR");
                    }
                    else
                    {
                        isSpeakerSR = true;
                        RaisePropertyChanged("IsSpeakerSR");
                    }
                    #endregion
                    break;
            }

            // Counts ticks since SpeakerTest reset the counter to 0.
            _countTestSpeakerSec++;
            if (_countTestSpeakerSec > _countTestSpeaker)
            {
                // At the end of the test, the timer stops, RenderGlobalState is restored to true,
                // IsTestSpeaker goes back to true, and each indicator used by the layout is left
                // on.
                _timer.Stop();
                nahimicAPOModel.RenderGlobalState = true;
                IsTestSpeaker = true;
                isSpeakerFL = true;
                isSpeakerFR = true;
                switch (setSpeakerChannel)
                {
                    case (int)SPEAKER_CH._4ch:
                        isSpeakerBL = true;
                        isSpeakerBR = true;
                        break;
                    case (int)SPEAKER_CH._51ch:
                        isSpeakerBass = true;
                        isSpeakerC = true;
                        isSpeakerBL = true;
                        isSpeakerBR = true;
                        break;
                    case (int)SPEAKER_CH._71ch:
                        isSpeakerBass = true;
                        isSpeakerC = true;
                        isSpeakerBL = true;
                        isSpeakerBR = true;
                        isSpeakerSR = true;
                        isSpeakerSL = true;
                        break;
                }
            }
            // All eight notifications are raised on each tick, including positions the layout does
            // not use.
            RaisePropertyChanged("IsSpeakerFL");
            RaisePropertyChanged("IsSpeakerFR");
            RaisePropertyChanged("IsSpeakerBL");
            RaisePropertyChanged("IsSpeakerBR");
            RaisePropertyChanged("IsSpeakerSL");
            RaisePropertyChanged("IsSpeakerSR");
            RaisePropertyChanged("IsSpeakerC");
            RaisePropertyChanged("IsSpeakerBass");
        }
        /// <summary>
        /// Peak values pushed from device events. Slots 2 to 7 stand for different positions per
        /// layout, as the switch in _timer_Tick shows.
        /// </summary>
        private int speaker_L_Peak_Meter;
        public int SPEAKER_L_Peak_Meter
        {
            get { return speaker_L_Peak_Meter; }
            set { SetProperty(ref speaker_L_Peak_Meter, value); }
        }
        private int speaker_R_Peak_Meter;
        public int SPEAKER_R_Peak_Meter
        {
            get { return speaker_R_Peak_Meter; }
            set { SetProperty(ref speaker_R_Peak_Meter, value); }
        }
        private int speaker_2_Peak_Meter;
        public int SPEAKER_2_Peak_Meter
        {
            get { return speaker_2_Peak_Meter; }
            set { SetProperty(ref speaker_2_Peak_Meter, value); }
        }

        private int speaker_3_Peak_Meter;
        public int SPEAKER_3_Peak_Meter
        {
            get { return speaker_3_Peak_Meter; }
            set { SetProperty(ref speaker_3_Peak_Meter, value); }
        }
        private int speaker_4_Peak_Meter;
        public int SPEAKER_4_Peak_Meter
        {
            get { return speaker_4_Peak_Meter; }
            set { SetProperty(ref speaker_4_Peak_Meter, value); }
        }
        private int speaker_5_Peak_Meter;
        public int SPEAKER_5_Peak_Meter
        {
            get { return speaker_5_Peak_Meter; }
            set { SetProperty(ref speaker_5_Peak_Meter, value); }
        }
        private int speaker_6_Peak_Meter;
        public int SPEAKER_6_Peak_Meter
        {
            get { return speaker_6_Peak_Meter; }
            set { SetProperty(ref speaker_6_Peak_Meter, value); }
        }
        private int speaker_7_Peak_Meter;
        public int SPEAKER_7_Peak_Meter
        {
            get { return speaker_7_Peak_Meter; }
            set { SetProperty(ref speaker_7_Peak_Meter, value); }
        }
        #endregion
        public SpeakerViewModel(IApplicationCommands applicationCommands)
        {
            // Order matters in the constructor. Headphone and RCA state are reconciled first and
            // the channel layout is read next. A speaker selection is then made so IsSpeakerLink
            // can light all speakers, and volumes are pulled from the device. Only after that are
            // the peak events and the timer wired.
            _applicationCommands = applicationCommands;
            SpeakerCommand = new DelegateCommand<string>(Speaker);
            HeadphoneCommand = new DelegateCommand<string>(Headphone);
            SpeakerTestCommand = new DelegateCommand(SpeakerTest);
            SpeakerTestCommand = new DelegateCommand(SpeakerTest);
            SpeakerLostFocusCommand = new DelegateCommand(SpeakerLostFocus);

            if (IsSpeakerLink)
            {
                IsSpeakerLink = true;
            }
            #region HP Section Set
            // For the left headphone, a hardware value within 2 of the saved one keeps the saved
            // value; saved 40 with hardware 41 keeps 40. A saved value below 2 with hardware at 0
            // keeps the saved value, and so does a disabled headphone output. Otherwise hardware
            // wins and is saved, so saved 40 with hardware 50 stores 50.
            if (thesycon.HeadphoneVolumeL <= Properties.Settings.Default.HPVol_L + 2 && thesycon.HeadphoneVolumeL >= Properties.Settings.Default.HPVol_L - 2)
            {
                hpLVolume = Properties.Settings.Default.HPVol_L;
            }
            else if (Properties.Settings.Default.HPVol_L < 2 && thesycon.HeadphoneVolumeL == 0)
            {
                hpLVolume = Properties.Settings.Default.HPVol_L;
            }
            else if (!thesycon.IsHeadphoneEnable)
            {
                hpLVolume = Properties.Settings.Default.HPVol_L;
            }
            else
            {
                hpLVolume = thesycon.HeadphoneVolumeL;
                Properties.Settings.Default.HPVol_L = hpLVolume;
                Properties.Settings.Default.Save();
            }

            // Same rule for the right side.
            if (thesycon.HeadphoneVolumeR <= Properties.Settings.Default.HPVol_R + 2 && thesycon.HeadphoneVolumeR >= Properties.Settings.Default.HPVol_R - 2)
            {
                hpRVolume = Properties.Settings.Default.HPVol_R;
            }
            else if (Properties.Settings.Default.HPVol_R < 2 && thesycon.HeadphoneVolumeR == 0)
            {
                hpRVolume = Properties.Settings.Default.HPVol_R;
            }
            else if (!thesycon.IsHeadphoneEnable)
            {
                hpRVolume = Properties.Settings.Default.HPVol_R;
            }
            else
            {
                hpRVolume = thesycon.HeadphoneVolumeR;
                Properties.Settings.Default.HPVol_R = hpRVolume;
                Properties.Settings.Default.Save();
            }

            // In the constructor, the enable flag comes from hardware. The setting is updated here
            // but written only by a later Save call in this constructor.
            isHPEnable = thesycon.IsHeadphoneEnable;
            Properties.Settings.Default.HPEnable = isHPEnable;

            isRCAEnable = thesycon.IsRCAEnable;

            // If hardware reports RCA off but the saved preference is on, the IsRCAEnable setter
            // turns it back on in hardware and saves. Otherwise the hardware state becomes the
            // saved preference.
            if ((!isRCAEnable) && (Properties.Settings.Default.RCAEnable==true))
            {
                IsRCAEnable = true;
            }
            else
            {
                Properties.Settings.Default.RCAEnable = isRCAEnable;
                Properties.Settings.Default.Save();
            }

            // These are needed because the fields above were assigned directly, bypassing the
            // setters and their hardware writes.
            RaisePropertyChanged("HPLVolume");
            RaisePropertyChanged("HPRVolume");
            RaisePropertyChanged("IsHPEnable");
            RaisePropertyChanged("IsRCAEnable");

            #endregion
            #region Set MyCoreAudio
            // From here on, volume changes from the device rerun SpeakerVolumeUpdate, and
            // default-device changes rerun layout detection.
            _audiodevice.SpeakerVolumeUpdate += MyCoreAudio_SpeakerVolumeUpdate;
            _audiodevice.AudioDefaultDeviceChange += MyCoreAudio_DefRenderDeviceChange;

            #endregion
            #region Set RCA
            // Flags are cleared through their setters and then set from the detected layout.
            // Unlike the device-change handler, these assignments go through the RCA clamp, so
            // with RCA off they all stay false.
            Is2Ch = false;
            Is4Ch = false;
            Is51Ch = false;
            Is71Ch = false;
            if (IsNua2_71Card)
            {
                // Same mapping as MyCoreAudio_DefRenderDeviceChange. An unrecognised result leaves
                // all flags false and keeps setSpeakerChannel and SpeakerCh as they were.
                switch (_audiodevice.CheckSpeakerChannel())
                {
                  
                    case 0x3:
                        Is2Ch = true;
                        setSpeakerChannel = 0;
                        Properties.Settings.Default.SpeakerCh = 2;
                        break;
                    case 0x33:
                        setSpeakerChannel = 1;
                        Is2Ch = true;
                        Is4Ch = true;
                        Properties.Settings.Default.SpeakerCh = 4;
                        break;
                    case 0x3f:
                        setSpeakerChannel = 2;
                        Is2Ch = true;
                        Is4Ch = true;
                        Is51Ch = true;
                        Properties.Settings.Default.SpeakerCh = 6;
                        break;
                    case 0x63f:                        
                        setSpeakerChannel = 3;
                        Is2Ch = true;
                        Is4Ch = true;
                        Is51Ch = true;
                        Is71Ch = true;
                        Properties.Settings.Default.SpeakerCh = 8;
                        break;
                }               
                Properties.Settings.Default.Save();
            }
            else
            {
                // Cards other than the 7.1 type are fixed to stereo, with count 2 and index 0.
                Properties.Settings.Default.SpeakerCh = 2;                              
                Properties.Settings.Default.Save();
                setSpeakerChannel = 0;
            }
            #endregion
            #region Speaker Section Set
            // _selectSpeaker must be 0 or more before IsSpeakerLink is assigned, or its speaker
            // branch would be skipped. With the value true, the setter lights all speaker
            // indicators and leaves channel 6 selected.
            _selectSpeaker = 0;
            IsSpeakerLink = true;
            #endregion
            // Raised by hand because setSpeakerChannel was assigned directly.
            RaisePropertyChanged("SetSpeakerChannel");
            // Reasserts stereo when RCA is on and clears all four flags again when it is off.
            if (isRCAEnable)
            {
                Is2Ch = true;
            }
            else
            {
                Is2Ch = false;
                Is4Ch = false;
                Is51Ch = false;
                Is71Ch = false;
            }
            // Pulls master, mute and channel volumes from the device and sets the title volume
            // from them.
            SpeakerVolumeUpdate();
            #region Set Speaker Peak Meter
            _audiodevice.Speaker_L_PeakChanged += MyCoreAudio_Speaker_L_PeakChanged;
            _audiodevice.Speaker_R_PeakChanged += MyCoreAudio_Speaker_R_PeakChanged;
            _audiodevice.Speaker_2_PeakChanged += MyCoreAudio_Speaker_2_PeakChanged;
            _audiodevice.Speaker_3_PeakChanged += MyCoreAudio_Speaker_3_PeakChanged;
            _audiodevice.Speaker_4_PeakChanged += MyCoreAudio_Speaker_4_PeakChanged;
            _audiodevice.Speaker_5_PeakChanged += MyCoreAudio_Speaker_5_PeakChanged;
            _audiodevice.Speaker_6_PeakChanged += MyCoreAudio_Speaker_6_PeakChanged;
            _audiodevice.Speaker_7_PeakChanged += MyCoreAudio_Speaker_7_PeakChanged;
            // The timer is configured here but not started; SpeakerTest starts it.
            _timer.Interval = TimeSpan.FromMilliseconds(200);
            _timer.Tick += _timer_Tick;
            #endregion

            // Any session switch, such as a lock or unlock, reruns the RCA reconciliation in
            // SystemEvents_SessionSwitch.
            Microsoft.Win32.SystemEvents.SessionSwitch += new Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
        }

        private void SpeakerVolumeUpdate()
        {
            // Reads each channel by selecting it on the device and reading SpeakerVolumeByChannel.
            // The current device channel is saved first because the reads change it, and later
            // per-channel writes must still reach the user's channel. Values go into backing
            // fields, so no setter writes them back to the device.
            int tmp = _audiodevice.SelectSpeakerChannel;
            masterVolume = _audiodevice.SpeakerMasterVolume;

            _isSpeakerMute = _audiodevice.IsSpeakerMute;

            _audiodevice.SelectSpeakerChannel = 0;

            fLVolume = _audiodevice.SpeakerVolumeByChannel;

            _audiodevice.SelectSpeakerChannel = 1;

            fRVolume = _audiodevice.SpeakerVolumeByChannel;

            // Only the 7.1 card reads channels 2 to 7; other cards get 0 for them.
            if (IsNua2_71Card)
            {
                _audiodevice.SelectSpeakerChannel = 2;

                centerVolume = _audiodevice.SpeakerVolumeByChannel;
                _audiodevice.SelectSpeakerChannel = 3;

                bassVolume = _audiodevice.SpeakerVolumeByChannel;

                _audiodevice.SelectSpeakerChannel = 4;

                bLVolume = _audiodevice.SpeakerVolumeByChannel;

                _audiodevice.SelectSpeakerChannel = 5;

                bRVolume = _audiodevice.SpeakerVolumeByChannel;

                _audiodevice.SelectSpeakerChannel = 6;
                sLVolume = _audiodevice.SpeakerVolumeByChannel;

                _audiodevice.SelectSpeakerChannel = 7;
                sRVolume = _audiodevice.SpeakerVolumeByChannel;
            }
            else
            {
                centerVolume = bassVolume = bLVolume = bRVolume = sLVolume = sRVolume = 0;
            }

            RaisePropertyChanged("MasterVolume");
            RaisePropertyChanged("FLVolume");
            RaisePropertyChanged("FRVolume");
            RaisePropertyChanged("BLVolume");
            RaisePropertyChanged("BRVolume");
            RaisePropertyChanged("SLVolume");
            RaisePropertyChanged("SRVolume");
            RaisePropertyChanged("BassVolume");
            RaisePropertyChanged("CenterVolume");
            RaisePropertyChanged("IsSpeakerMute");
            _audiodevice.SelectSpeakerChannel = tmp;
            // The title is refreshed only when no headphone side is selected. Linked channels show
            // the master volume, and unlinked ones show the channel that was selected on the
            // device. For example, unlinked with the device on channel 3, the title shows
            // bassVolume.
            if (isSpeakerLink)
            {
                if (_selectHP == -1)
                {
                    titleSpeakerVolume = masterVolume;
                }
            }
            else
            {
                if (_selectHP == -1)
                {
                    switch (tmp)
                    {
                        case 0:
                            titleSpeakerVolume = fLVolume;
                            break;
                        case 1:
                            titleSpeakerVolume = fRVolume;
                            break;
                        case 2:
                            titleSpeakerVolume = centerVolume;
                            break;
                        case 3:
                            titleSpeakerVolume = bassVolume;
                            break;
                        case 4:
                            titleSpeakerVolume = bLVolume;
                            break;
                        case 5:
                            titleSpeakerVolume = bRVolume;
                            break;
                        case 6:
                            titleSpeakerVolume = sLVolume;
                            break;
                        case 7:
                            titleSpeakerVolume = sRVolume;
                            break;
                    }
                }
            }
            RaisePropertyChanged("TitleSpeakerVolume");
        }

        private bool isSpeakerFL;

        /// <summary>
        /// Any assignment, true or false, makes FL the selection. It clears the headphone
        /// selection, sets _selectSpeaker and the device channel to 0, and copies FLVolume into the
        /// title without a title notification. The other seven IsSpeaker* setters do the same with
        /// their own index. To change an indicator without moving the selection, assign the backing
        /// field and raise the notification, as _timer_Tick and Speaker do.
        /// </summary>
        public bool IsSpeakerFL
        {
            get { return isSpeakerFL; }
            set
            {
                _selectHP = -1;
                SpeakerStringInfo = "Speaker";
                _selectSpeaker = 0;
                titleSpeakerVolume = FLVolume;
                _audiodevice.SelectSpeakerChannel = 0;
                SetProperty(ref  isSpeakerFL, value);
            }
        }
        private bool isSpeakerFR;

        public bool IsSpeakerFR
        {
            get { return isSpeakerFR; }
            set
            {
                _selectHP = -1;
                SpeakerStringInfo = "Speaker";
                _selectSpeaker = 1;
                titleSpeakerVolume = FRVolume;
                _audiodevice.SelectSpeakerChannel = _selectSpeaker;
                SetProperty(ref  isSpeakerFR, value);
            }
        }
        private bool isSpeakerBL;

        public bool IsSpeakerBL
        {
            get { return isSpeakerBL; }
            set
            {
                _selectHP = -1;
                SpeakerStringInfo = "Speaker";
                _selectSpeaker = 4;
                titleSpeakerVolume = BLVolume;
                _audiodevice.SelectSpeakerChannel = _selectSpeaker;
                SetProperty(ref  isSpeakerBL, value);
            }
        }
        private bool isSpeakerBR;

        public bool IsSpeakerBR
        {
            get { return isSpeakerBR; }
            set
            {
                _selectHP = -1;
                SpeakerStringInfo = "Speaker";
                _selectSpeaker = 5;
                titleSpeakerVolume = BRVolume;
                _audiodevice.SelectSpeakerChannel = _selectSpeaker;
                SetProperty(ref  isSpeakerBR, value);
            }
        }
        private bool isSpeakerSL;

        public bool IsSpeakerSL
        {
            get { return isSpeakerSL; }
            set
            {
                _selectHP = -1;
                SpeakerStringInfo = "Speaker";
                _selectSpeaker = 6;
                titleSpeakerVolume = SLVolume;
                _audiodevice.SelectSpeakerChannel = _selectSpeaker;
                SetProperty(ref  isSpeakerSL, value);
            }
        }
        private bool isSpeakerSR;

        public bool IsSpeakerSR
        {
            get { return isSpeakerSR; }
            set
            {
                _selectHP = -1;
                SpeakerStringInfo = "Speaker";
                _selectSpeaker = 7;
                titleSpeakerVolume = SRVolume;
                _audiodevice.SelectSpeakerChannel = _selectSpeaker;
                SetProperty(ref  isSpeakerSR, value);
            }
        }
        private bool isSpeakerC;
        public bool IsSpeakerC
        {
            get { return isSpeakerC; }
            set
            {
                _selectHP = -1;
                SpeakerStringInfo = "Speaker";
                _selectSpeaker = 2;
                titleSpeakerVolume = CenterVolume;
                _audiodevice.SelectSpeakerChannel = _selectSpeaker;
                SetProperty(ref  isSpeakerC, value);
            }
        }
        private bool isSpeakerBass;

        public bool IsSpeakerBass
        {
            get { return isSpeakerBass; }
            set
            {
                _selectHP = -1;
                SpeakerStringInfo = "Speaker";
                _selectSpeaker = 3;
                titleSpeakerVolume = BassVolume;
                _audiodevice.SelectSpeakerChannel = _selectSpeaker;
                SetProperty(ref  isSpeakerBass, value);
            }
        }


        private bool isHeadphoneL;


        /// <summary>
        /// Notifies first, then moves the selection to the headphones. _selectSpeaker becomes -1,
        /// and _selectHP becomes 2 while linked or 0 when not. Speaker indicators and the title
        /// volume are left for the caller to update.
        /// </summary>
        public bool IsHeadphoneL
        {
            get { return isHeadphoneL; }
            set
            {
                SetProperty(ref  isHeadphoneL, value);
                _selectSpeaker = -1;
                if (isSpeakerLink)
                {
                    _selectHP = 2;
                    SpeakerStringInfo = "Headphone";
                }
                else
                {
                    _selectHP = 0;
                    SpeakerStringInfo = "Headphone";
                }

            }
        }

        private bool isHeadphoneR;


        /// <summary>
        /// Works like IsHeadphoneL but selects side 1 when unlinked, and it updates the selection
        /// before notifying. Any assignment, false included, moves the selection.
        /// </summary>
        public bool IsHeadphoneR
        {
            get { return isHeadphoneR; }
            set
            {
                _selectSpeaker = -1;
                if (isSpeakerLink)
                {
                    _selectHP = 2;
                    SpeakerStringInfo = "Headphone";
                }
                else
                {
                    _selectHP = 1;
                    SpeakerStringInfo = "Headphone";
                }
                SetProperty(ref  isHeadphoneR, value);
            }
        }
        public DelegateCommand<string> HeadphoneCommand { get; private set; }
        /// <summary>
        /// When linked, the right volume is copied to the left; L 30 and R 36 makes HPLVolume 36,
        /// which writes the left side and saves. Both sides are then selected and the title shows
        /// that volume. When unlinked, "HPR" or "HPL" selects one side and shows its volume, and
        /// any other string selects nothing new.
        /// </summary>
        private void Headphone(string select)
        {
            if (isSpeakerLink)
            {
                SpeakerStringInfo = "Headphone";
                _selectHP = 2;
                _selectSpeaker = -1;
                HPLVolume = HPRVolume;
                titleSpeakerVolume = HPLVolume;
                RaisePropertyChanged("TitleSpeakerVolume");
                // Backing fields are set directly so the selection code in the headphone setters
                // does not run again.
                isHeadphoneL = true;
                isHeadphoneR = true;
                RaisePropertyChanged("IsHeadphoneL");
                RaisePropertyChanged("IsHeadphoneR");
            }
            else
            {
                if (select == "HPR")
                {
                    IsHeadphoneR = true;
                    isHeadphoneL = false;
                    titleSpeakerVolume = HPRVolume;
                }
                else if (select == "HPL")
                {
                    IsHeadphoneL = true;
                    isHeadphoneR = false;
                    titleSpeakerVolume = HPLVolume;
                }
                RaisePropertyChanged("TitleSpeakerVolume");
                RaisePropertyChanged("IsHeadphoneL");
                RaisePropertyChanged("IsHeadphoneR");
            }
            // Speaker indicators are cleared through fields because their setters would reset
            // _selectHP to -1 and undo the headphone selection.
            isSpeakerFL = false;
            isSpeakerFR = false;
            isSpeakerBL = false;
            isSpeakerBR = false;
            isSpeakerSL = false;
            isSpeakerSR = false;
            isSpeakerC = false;
            isSpeakerBass = false;
            RaisePropertyChanged("IsSpeakerFL");
            RaisePropertyChanged("IsSpeakerFR");
            RaisePropertyChanged("IsSpeakerBL");
            RaisePropertyChanged("IsSpeakerBR");
            RaisePropertyChanged("IsSpeakerSL");
            RaisePropertyChanged("IsSpeakerSR");
            RaisePropertyChanged("IsSpeakerC");
            RaisePropertyChanged("IsSpeakerBass");
        }

        private bool _isHeadphoneShowLight = false;
        public bool IsHeadphoneShowLight
        {
            get { return _isHeadphoneShowLight; }
            set
            {
                SetProperty(ref _isHeadphoneShowLight, value);
            }
        }

        public DelegateCommand<string> SpeakerCommand { get; private set; }
        /// <summary>
        /// Changes the selection only when a speaker is already selected, meaning _selectSpeaker is
        /// 0 or more. While a headphone side is selected, it only refreshes notifications and
        /// clears the headphone indicators. _selectHP keeps its value in that case, so the title
        /// control still drives the headphones.
        /// </summary>
        private void Speaker(string select)
        {
            if (_selectSpeaker >= 0)
            {
                if (!IsSpeakerLink)
                {
                    // All indicators are cleared through fields first, so only the setter of the
                    // chosen position below moves the selection. The FL case relies on its setter
                    // for the title and for device channel 0.
                    isSpeakerFR = false;
                    isSpeakerFL = false;
                    isSpeakerBL = false;
                    isSpeakerBR = false;
                    isSpeakerSL = false;
                    isSpeakerSR = false;
                    isSpeakerC = false;
                    isSpeakerBass = false;
                    isHeadphoneL = false;
                    isHeadphoneR = false;
                    switch (select)
                    {
                        case "FL":
                            {
                                IsSpeakerFL = true;
                            }
                            break;
                        case "FR":
                            {
                                IsSpeakerFR = true;
                                titleSpeakerVolume = FRVolume;
                                _audiodevice.SelectSpeakerChannel = 1;
                            }
                            break;
                        case "BL":
                            {
                                IsSpeakerBL = true;
                                titleSpeakerVolume = BLVolume;
                                _audiodevice.SelectSpeakerChannel = 4;
                            }
                            break;
                        case "BR":
                            {
                                IsSpeakerBR = true;
                                titleSpeakerVolume = BRVolume;
                                _audiodevice.SelectSpeakerChannel = 5;
                            }
                            break;
                        case "SL":
                            {
                                IsSpeakerSL = true;
                                titleSpeakerVolume = SLVolume;
                                _audiodevice.SelectSpeakerChannel = 6;
                            }
                            break;
                        case "SR":
                            {
                                IsSpeakerSR = true;
                                titleSpeakerVolume = SRVolume;
                                _audiodevice.SelectSpeakerChannel = 7;
                            }
                            break;
                        case "Bass":
                            {
                                IsSpeakerBass = true;
                                titleSpeakerVolume = BassVolume;
                                _audiodevice.SelectSpeakerChannel = 3;
                            }
                            break;
                        case "Center":
                            {
                                IsSpeakerC = true;
                                titleSpeakerVolume = CenterVolume;
                                _audiodevice.SelectSpeakerChannel = 2;
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // When linked, all speakers light up and the title shows the master volume.
                    // The selected index and the device channel are left unchanged.
                    SpeakerStringInfo = "Speaker";
                    isSpeakerFR = true;
                    isSpeakerFL = true;
                    isSpeakerBL = true;
                    isSpeakerBR = true;
                    isSpeakerSL = true;
                    isSpeakerSR = true;
                    isSpeakerC = true;
                    isSpeakerBass = true;
                    titleSpeakerVolume = MasterVolume;
                    RaisePropertyChanged("IsSpeakerFL");
                    RaisePropertyChanged("IsSpeakerFR");
                    RaisePropertyChanged("IsSpeakerBass");
                    RaisePropertyChanged("IsSpeakerC");
                    RaisePropertyChanged("IsSpeakerSR");
                    RaisePropertyChanged("IsSpeakerSL");
                    RaisePropertyChanged("IsSpeakerBR");
                    RaisePropertyChanged("IsSpeakerBL");
                }
            }

            RaisePropertyChanged("IsSpeakerFL");
            RaisePropertyChanged("IsSpeakerFR");
            RaisePropertyChanged("IsSpeakerC");
            RaisePropertyChanged("IsSpeakerBass");
            RaisePropertyChanged("IsSpeakerBL");
            RaisePropertyChanged("IsSpeakerBR");
            RaisePropertyChanged("IsSpeakerSL");
            RaisePropertyChanged("IsSpeakerSR");
            // Headphone indicators are cleared on both paths, whether or not a speaker was
            // selected.
            isHeadphoneL = false;
            isHeadphoneR = false;
            RaisePropertyChanged("IsHeadphoneL");
            RaisePropertyChanged("IsHeadphoneR");
            RaisePropertyChanged("TitleSpeakerVolume");
        }

        public DelegateCommand SpeakerLostFocusCommand { get; private set; }
        private void SpeakerLostFocus()
        {
            // Passes focus loss from the view to the device model.
            _audiodevice.SpeakerLostFocus();
        }

        public DelegateCommand SpeakerTestCommand { get; private set; }
        /// <summary>
        /// Its RenderGlobalState is switched off for the duration of a speaker test and back on
        /// when the tick that ends the test runs.
        /// </summary>
        private NahimicAPOModel nahimicAPOModel = NahimicAPOModel.Instance;
        private bool _isTestSpeaker = true;
        /// <summary>
        /// Ticks counted since the current test started.
        /// </summary>
        private int _countTestSpeakerSec = 0;
        /// <summary>
        /// Turns off the render effect state, clears IsTestSpeaker and resets the tick counter. It
        /// then restarts the timer, because Stop followed by Start restarts the interval, before
        /// asking the device model to run the test.
        /// </summary>
        private async void SpeakerTest()
        {
            nahimicAPOModel.RenderGlobalState = false;
            IsTestSpeaker = false;
            _countTestSpeakerSec = 0;
            _timer.Stop();
            _timer.Start();
            _audiodevice.SpeakerTestAsync();
        }

        /// <summary>
        /// Tick budget, recomputed at the start of every tick from the current layout.
        /// </summary>
        private int _countTestSpeaker = 0;

        /// <summary>
        /// False from the moment SpeakerTest starts until the tick that ends the test.
        /// </summary>
        public bool IsTestSpeaker
        {
            get { return _isTestSpeaker; }
            set { SetProperty(ref _isTestSpeaker, value); }
        }

        /// <summary>
        /// Restores defaults only while this page is active. Setters are used so that hardware and
        /// settings are written: each headphone to 38, and headphone and RCA output on. HPLVolume
        /// and HPRVolume skip the write if already 38. The title is set to 38 only when a headphone
        /// side is selected.
        /// </summary>
        private void Default()
        {
            if (IsNua2AudioDeviceSpeaker)
            {
                IsSpeakerLink = true;
                HPLVolume = 38;
                HPRVolume = 38;
                if (_selectHP >= 0)
                {
                    TitleSpeakerVolume = 38;
                }
                IsHPEnable = true;
                IsRCAEnable = true;
            }
        }

        #region INavigationAware Implementation
        /// <summary>
        /// Returning true lets Prism reuse this instance for every navigation to the view.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        /// <summary>
        /// Clearing the flag makes Default do nothing while the page is not shown.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            IsNua2AudioDeviceSpeaker = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The flag is set before Default so that its guard passes. The "Default" parameter is
            // optional; when present it is unboxed to bool, so a value of another type throws
            // InvalidCastException.
            IsNua2AudioDeviceSpeaker = true;
            object dataDefault = navigationContext.Parameters["Default"];
            if (dataDefault != null)
            {
                bool isDefault = (bool)dataDefault;
                if (isDefault)
                {
                    Default();
                }
            }

            // Headphone and switch state are reloaded from settings into fields, bypassing the
            // setters, so nothing is written to hardware here.
            hpLVolume = Properties.Settings.Default.HPVol_L;
            hpRVolume = Properties.Settings.Default.HPVol_R;
            RaisePropertyChanged("HPLVolume");
            RaisePropertyChanged("HPRVolume");

            isHPEnable = Properties.Settings.Default.HPEnable;
            isRCAEnable = Properties.Settings.Default.RCAEnable;

            RaisePropertyChanged("IsHPEnable");
            RaisePropertyChanged("IsRCAEnable");

            // With RCA off, the layout flags are cleared through their setters.
            if (!isRCAEnable)
            {
                Is2Ch = Is4Ch = Is51Ch = Is71Ch = false;
            }
        }

        private bool isNua2AudioDeviceSpeaker = false;

        /// <summary>
        /// True while this view is the navigation target; the navigation callbacks set it.
        /// </summary>
        public bool IsNua2AudioDeviceSpeaker
        {
            get { return isNua2AudioDeviceSpeaker; }
            set
            {
                SetProperty(ref isNua2AudioDeviceSpeaker, value);
            }
        }

        #endregion

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            // When FwVersion is at least 260, the RCA and headphone status is reread. The field is
            // first set to the hardware value, so the setter raises a change only if the saved
            // preference differs. The saved preference is then written back to hardware and
            // settings, and the explicit raise refreshes bindings in either case.
            if (thesycon.FwVersion >= 260)
            {
                thesycon.GetRca_HP_Status();
                isRCAEnable = thesycon.IsRCAEnable;
                if (Properties.Settings.Default.RCAEnable)
                {
                    IsRCAEnable = true;
                    RaisePropertyChanged("IsRCAEnable");
                }
                else
                {
                    IsRCAEnable = false;
                    RaisePropertyChanged("IsRCAEnable");
                }
            }
        }
    }
}
