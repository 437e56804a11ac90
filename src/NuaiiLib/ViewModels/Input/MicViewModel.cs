/*
 * Binds microphone volume, mute, peak level and a four-step boost setting to the shared device
 * models. Volume and mute go straight to Nua2DeviceModel, whose events refresh the fields without
 * writing back. Boost is read from ThesyconModel at construction; when changed, it is sent to the
 * device firmware and saved in user settings. Navigation marks the view active, a Default
 * parameter resets boost to off, and an aggregator message toggles a mask from the device's
 * mic-enable state.
 */
using System;
using NuaiiLib.Models;
using SYVITRA.Core.Events;

namespace NuaiiLib.ViewModels.Input
{
    public class MicViewModel : Prism.Mvvm.BindableBase, Prism.Regions.INavigationAware
    {
        private uint _micVolume;
        public uint MicVolume
        {
            get { return _micVolume; }
            set
            {
                // Pushed to the device on every set, before the field changes.
                _audiodevice.MicVolume = value;
                SetProperty(ref _micVolume, value);
            }
        }
        private bool isMicMute;
        public bool IsMicMute
        {
            get { return isMicMute; }
            set
            {
                _audiodevice.IsMicMute = value;
                SetProperty(ref isMicMute, value);
            }
        }

        private int _mic_Peak;
        public int Mic_Peak
        {
            get { return _mic_Peak; }
            set { SetProperty(ref _mic_Peak, value); }
        }

        private bool _isMICMask;
        public bool IsMICMask
        {
            get { return _isMICMask; }
            set { SetProperty(ref _isMICMask, value); }
        }

        private Nua2DeviceModel _audiodevice = Nua2DeviceModel.Instance;
        private Prism.Events.IEventAggregator _eanua2MIC;
        private ThesyconModel thesycon = ThesyconModel.Instance;
        public MicViewModel(Prism.Events.IEventAggregator ea)
        {
            MicVolumeUpdate();
            // Assigned to the field, not the property, so startup neither rewrites the firmware
            // nor saves settings. The switch below must stay in step with the one in the MicBoost
            // setter.
            _micBoost = thesycon.MicVolume;
            RaisePropertyChanged("MicBoost");
            // Level 0 shows Off with no boost image, and levels 1 to 3 show Lv1 to Lv3 with only
            // the matching image on; for example, 2 shows Lv2 with BoostImage2 alone. Any other
            // value leaves the initial Off text with all three images on.
            switch (_micBoost)
            {
                case 0:
                    MicBoostInfo = "Off";
                    BoostImage1 = false;
                    BoostImage2 = false;
                    BoostImage3 = false;
                    break;

                case 1:
                    MicBoostInfo = "Lv1";
                    BoostImage1 = true;
                    BoostImage2 = false;
                    BoostImage3 = false;
                    break;

                case 2:
                    MicBoostInfo = "Lv2";
                    BoostImage1 = false;
                    BoostImage2 = true;
                    BoostImage3 = false;
                    break;

                case 3:
                    MicBoostInfo = "Lv3";
                    BoostImage1 = false;
                    BoostImage2 = false;
                    BoostImage3 = true;
                    break;
            }

            _audiodevice.MICVolumeUpdate += MyCoreAudio_MICVolumeUpdate;
            _audiodevice.MIC_PeakUpdate += MyCoreAudio_MIC_Peak;
            _eanua2MIC = ea;
            _eanua2MIC.GetEvent<MessageSentEvent>().Subscribe(MessageReceived);
        }

        private void MyCoreAudio_MIC_Peak(object sender, Nua2DeviceModel.MIC_Peak_Args e)
        {
            Mic_Peak = e.Volume;
        }

        /// <summary>
        /// Fills the backing fields directly, so device-driven refreshes do not send the same
        /// values back to the device.
        /// </summary>
        private void MicVolumeUpdate()
        {
            _micVolume = _audiodevice.MicVolume;
            isMicMute = _audiodevice.IsMicMute;
            RaisePropertyChanged("MicVolume");
            RaisePropertyChanged("IsMicMute");
        }

        private void MyCoreAudio_MICVolumeUpdate(object sender, Nua2DeviceModel.MICVolumeArgs e)
        {
            MicVolumeUpdate();
        }
        uint _micBoost;
        public uint MicBoost
        {
            get { return _micBoost; }
            set
            {
                // A value outside 0 to 3 keeps the current label and images but is still sent to
                // the device and saved.
                switch (value)
                {
                    case 0:
                        MicBoostInfo = "Off";
                        BoostImage1 = false;
                        BoostImage2 = false;
                        BoostImage3 = false;
                        break;

                    case 1:
                        MicBoostInfo = "Lv1";
                        BoostImage1 = true;
                        BoostImage2 = false;
                        BoostImage3 = false;
                        break;

                    case 2:
                        MicBoostInfo = "Lv2";
                        BoostImage1 = false;
                        BoostImage2 = true;
                        BoostImage3 = false;
                        break;

                    case 3:
                        MicBoostInfo = "Lv3";
                        BoostImage1 = false;
                        BoostImage2 = false;
                        BoostImage3 = true;
                        break;
                }

                _audiodevice.MicBoostFW = value;
                Properties.Settings.Default.MICboost = value;
                // Persists on every set, so each boost change is written to the user settings.
                Properties.Settings.Default.Save();
                SetProperty(ref _micBoost, value);
            }
        }
        private string _micBoostInfo = "Off";
        public string MicBoostInfo
        {
            get { return _micBoostInfo; }
            set { SetProperty(ref _micBoostInfo, value); }
        }
        /// <summary>
        /// All three images start on; the constructor's switch turns them off for levels 0 to 3.
        /// </summary>
        private bool _boostImage1 = true;
        public bool BoostImage1
        {
            get { return _boostImage1; }
            set { SetProperty(ref _boostImage1, value); }
        }
        private bool _boostImage2 = true;
        public bool BoostImage2
        {
            get { return _boostImage2; }
            set { SetProperty(ref _boostImage2, value); }
        }
        private bool _boostImage3 = true;
        public bool BoostImage3
        {
            get { return _boostImage3; }
            set { SetProperty(ref _boostImage3, value); }
        }
        private bool isNua2AudioMic = true;
        /// <summary>
        /// Resets boost to off only while this view is the active one.
        /// </summary>
        private void Default()
        {
            if (IsNua2AudioMic)
            {
                MicBoost = 0;
            }
        }
        public bool IsNavigationTarget(Prism.Regions.NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(Prism.Regions.NavigationContext navigationContext)
        {
            IsNua2AudioMic = false;
        }

        /// <summary>
        /// Marks the view active before checking the Default parameter, so a default request made
        /// here always reaches Default. When present, the parameter must be a bool, or the cast
        /// throws.
        /// </summary>
        public void OnNavigatedTo(Prism.Regions.NavigationContext navigationContext)
        {
            IsNua2AudioMic = true;
            var isDefault = navigationContext.Parameters["Default"];
            if (isDefault != null)
            {
                if ((bool)isDefault == true)
                {
                    Default();
                }
            }
        }
        public bool IsNua2AudioMic
        {
            get { return isNua2AudioMic; }
            set { SetProperty(ref isNua2AudioMic, value); }
        }

        private void MessageReceived(string message)
        {

            // Only MICEnable is handled; the mask is shown while the device reports the microphone
            // as disabled.
            if (message == "MICEnable")
            {
                if (!_audiodevice.IsMicEnable)
                {
                    IsMICMask = true;
                }
                else
                {
                    IsMICMask = false;
                }
            }
        }
    }

}
