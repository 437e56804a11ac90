/*
 * Binds the line-in left and right volume, mute and peak meters to the shared Nua2DeviceModel
 * instance. User edits flow through the property setters to the device. The device's update events
 * refill the fields directly, so nothing is written back. An event-aggregator message shows or
 * hides a mask according to whether line-in is enabled on the device.
 */
using Prism.Events;
using System;
using SYVITRA.Core.Events;

namespace NuaiiLib.ViewModels.Input
{
    public class LineinViewModel : Prism.Mvvm.BindableBase, Prism.Regions.INavigationAware
    {
        private uint _lineinVolumeL;
        public uint LineinVolumeL
        {
            get { return _lineinVolumeL; }
            set
            {
                // Writes the device only when the value changes, and does so before the field is
                // updated, so the comparison sees the old value.
                if (_lineinVolumeL != value)
                    _audiodevice.LineinVolumeL = value;

                SetProperty(ref _lineinVolumeL, value);
                // While linked, mirrors the value to the right channel, and the recursion stops
                // there because the left field already holds the value. For example, moving L from
                // 10 to 20 writes L=20 and then R=20, once each.
                if (isLineinLink && _lineinVolumeR != value)
                    LineinVolumeR = value;
            }
        }
        private uint _lineinVolumeR;
        public uint LineinVolumeR
        {
            get { return _lineinVolumeR; }
            set
            {
                if (_lineinVolumeR != value)
                    _audiodevice.LineinVolumeR = value;
                SetProperty(ref _lineinVolumeR, value);
                if (isLineinLink && _lineinVolumeL != value)
                    LineinVolumeL = value;
            }
        }

        private bool isLineinMute;
        public bool IsLineinMute
        {

            get { return isLineinMute; }
            set
            {
                // Written to the device on every set, even when the value is unchanged.
                _audiodevice.IsLineinMute = value;
                SetProperty(ref isLineinMute, value);
            }
        }

        /// <summary>
        /// Starts linked, so the two channels move together until the view turns this off.
        /// </summary>
        private bool isLineinLink = true;
        public bool IsLineinLink
        {
            get { return isLineinLink; }
            set { SetProperty(ref isLineinLink, value); }
        }

        private int _linein_L_Peak;
        public int Linein_L_Peak
        {
            get { return _linein_L_Peak; }
            set { SetProperty(ref _linein_L_Peak, value); }
        }

        private int _linein_R_Peak;
        public int Linein_R_Peak
        {
            get { return _linein_R_Peak; }
            set { SetProperty(ref _linein_R_Peak, value); }
        }

        private bool _isLineinMask;
        public bool IsLineinMask
        {
            get { return _isLineinMask; }
            set { SetProperty(ref _isLineinMask, value); }
        }

        private NuaiiLib.Models.Nua2DeviceModel _audiodevice = NuaiiLib.Models.Nua2DeviceModel.Instance;
        private Prism.Events.IEventAggregator _eanua2LineIn;
        public LineinViewModel(Prism.Events.IEventAggregator ea)
        {
            // Loads the device's current values before subscribing, so the view starts from the
            // hardware state.
            LineinVolumeUpdate();
            _audiodevice.LINEVolumeUpdate += MyCoreAudio_LINEINVolumeUpdate;
            _audiodevice.Linein_L_PeakUpdate += MyCoreAudio_LINE_L_Peak;
            _audiodevice.Linein_R_PeakUpdate += MyCoreAudio_LINE_R_Peak;
            _eanua2LineIn = ea;
            _eanua2LineIn.GetEvent<MessageSentEvent>().Subscribe(MessageReceived);
        }

        private void MyCoreAudio_LINE_L_Peak(object sender, NuaiiLib.Models.Nua2DeviceModel.Linein_L_Peak_Args e)
        {
            Linein_L_Peak = e.Volume;
        }

        private void MyCoreAudio_LINE_R_Peak(object sender, NuaiiLib.Models.Nua2DeviceModel.Linein_R_Peak_Args e)
        {
            Linein_R_Peak = e.Volume;
        }

        /// <summary>
        /// Assigns the backing fields rather than the properties, so device-driven refreshes
        /// neither write back to the device nor trigger the channel link. The raised names must
        /// match the property names for bindings to refresh.
        /// </summary>
        private void LineinVolumeUpdate()
        {
            _lineinVolumeL = _audiodevice.LineinVolumeL;
            _lineinVolumeR = _audiodevice.LineinVolumeR;
            isLineinMute = _audiodevice.IsLineinMute;
            RaisePropertyChanged("LineinVolumeL");
            RaisePropertyChanged("LineinVolumeR");
            RaisePropertyChanged("IsLineinMute");
        }

        private void MyCoreAudio_LINEINVolumeUpdate(object sender, NuaiiLib.Models.Nua2DeviceModel.LINEVolumeArgs e)
        {
            LineinVolumeUpdate();
        }

        public bool IsNavigationTarget(Prism.Regions.NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(Prism.Regions.NavigationContext navigationContext)
        {
            
        }

        public void OnNavigatedTo(Prism.Regions.NavigationContext navigationContext)
        {
            
        }
        /// <summary>
        /// Only the LineinEnable message is handled. The mask is shown while the device reports
        /// line-in as disabled and hidden otherwise.
        /// </summary>
        private void MessageReceived(string message)
        {

            if (message == "LineinEnable")
            {
                if (!_audiodevice.IsLineinEnable)
                {
                    IsLineinMask = true;
                }
                else
                {
                    IsLineinMask = false;
                }
            }
        }
    }
}
