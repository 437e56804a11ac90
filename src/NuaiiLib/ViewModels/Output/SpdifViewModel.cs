/*
 * Binds the S/PDIF output page to the Nua2DeviceModel singleton: left and right volume, mute, a
 * link flag, and two peak meters. Volume and mute setters write straight to the device, and with
 * link on either volume writes both device channels. Device events push new volume, mute and peak
 * values back into the view, and those updates go through the fields so nothing is written back.
 */
using NuaiiLib.Models;
using Prism.Mvvm;
using Prism.Regions;

namespace NuaiiLib.ViewModels.Output
{
    public class SpdifViewModel : BindableBase, INavigationAware
    {
        Nua2DeviceModel _audiodevice = Nua2DeviceModel.Instance;
        private uint _spdifVolumeL;

        public uint SpdifVolumeL
        {
            get { return _spdifVolumeL; }
            set
            {
                // With link on, both device channels get the value, but only this side's field and
                // notification change here.
                if (IsSpdifLink)
                {
                    _audiodevice.SpdifMasterVolumeL = value;
                    _audiodevice.SpdifMasterVolumeR = value;
                }
                else
                {
                    _audiodevice.SpdifMasterVolumeL = value;
                }
              
                SetProperty(ref _spdifVolumeL, value);
             }
        }

        private uint _spdifVolumeR;

        public uint SpdifVolumeR
        {
            get { return _spdifVolumeR; }
            set
            {
                if (IsSpdifLink)
                {
                    _audiodevice.SpdifMasterVolumeR = value;
                    _audiodevice.SpdifMasterVolumeL = value;
                }
                else
                {
                    _audiodevice.SpdifMasterVolumeR = value;
                }
                SetProperty(ref _spdifVolumeR, value);
            }
        }

        private bool isSpdifMute;

        public bool IsSpdifMute
        {
            get { return isSpdifMute; }   
            set
            {
                // Unlike the volume setters, the field changes before the device is written.
                SetProperty(ref isSpdifMute, value);
                _audiodevice.IsSpdifMute = value;
            }
        }


        private bool isSpdifLink=true;
        public  bool IsSpdifLink
        {
          get { return isSpdifLink; }
          set
            {
                SetProperty(ref isSpdifLink, value);
          
            }
         }

        private int spdif_L_Peak_Meter;
        public int SPDIF_L_Peak_Meter
        {
            get { return spdif_L_Peak_Meter; }
            set { SetProperty(ref spdif_L_Peak_Meter, value); }
        }
        private int spdif_R_Peak_Meter;
        public int SPDIF_R_Peak_Meter
        {
            get { return spdif_R_Peak_Meter; }
            set { SetProperty(ref spdif_R_Peak_Meter, value); }
        }

        #region Life Cycle

        public SpdifViewModel()
        {
            // Initial values are read from the device before the handlers are attached.
            SpdifVolumeUpdate();
            _audiodevice.SPDIFVolumeChanged += MyCoreAudio_SPDIFVolumeUpdate;
            _audiodevice.Spdif_L_PeakChanged += MyCoreAudio_Spdif_L_PeakChanged;
            _audiodevice.Spdif_R_PeakChanged += MyCoreAudio_Spdif_R_PeakChanged;
        }
        void SpdifVolumeUpdate()
        {
           // Fields are set directly and announced by hand so the setters do not send the same
           // values back to the device.
           _spdifVolumeL = _audiodevice.SpdifMasterVolumeL;
            _spdifVolumeR = _audiodevice.SpdifMasterVolumeR;
            isSpdifMute = _audiodevice.IsSpdifMute;
            RaisePropertyChanged(nameof(SpdifVolumeL));
            RaisePropertyChanged(nameof(SpdifVolumeR));
            RaisePropertyChanged(nameof(IsSpdifMute));

        }
        private void MyCoreAudio_SPDIFVolumeUpdate(object sender, Nua2DeviceModel.SPDIFVolumeArgs e)
        {
            // Any volume event reloads both channels and mute; the event arguments are not read.
            SpdifVolumeUpdate();
        }
        private void MyCoreAudio_Spdif_L_PeakChanged(object sender, Nua2DeviceModel.Spdif_L_Peak_Args e)
        {
            // Peaks come from the event's Volume value and go through the setter, which only
            // notifies the view.
            SPDIF_L_Peak_Meter = e.Volume;
        }
        private void MyCoreAudio_Spdif_R_PeakChanged(object sender, Nua2DeviceModel.Spdif_R_Peak_Args e)
        {
            SPDIF_R_Peak_Meter = e.Volume;
        }
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets navigation reuse this instance, so its event handlers stay
            // attached.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {

        }
        #endregion
    }
}
