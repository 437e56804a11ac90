/*
 * Backs a confirm dialog raised through a Prism interaction request. The constructor reads two
 * flags from the shared device model and picks the explanatory text for ChannelSettingInfo; when
 * the multi-channel extension flag is off, the text stays empty. Notification must be assigned by
 * the interaction before either command runs, because Accept and Cancel write Confirmed on it and
 * then call FinishInteraction to close the dialog.
 */
using System;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using NuaiiLib.Properties;
using NuaiiLib.Models;
using NuaiiLib.Notifications;

namespace NuaiiLib.ViewModels
{
	public class ChannelSelectViewModel : BindableBase, IInteractionRequestAware
    {
        private ICustomNotification _notification;
        #region Command
        /// <summary>
        /// Command OK
        /// </summary>
        public DelegateCommand AcceptCommand { get; private set; }

        /// <summary>
        /// Command Cancel
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// 通關與否的狀態處理
        /// </summary>
        public Action FinishInteraction { get; set; }


        #endregion
        private Nua2DeviceModel _audiodevice = Nua2DeviceModel.Instance;
        public ChannelSelectViewModel()
        {
            // Example: 2ch flag true and extension flag true gives the disabling text; 2ch flag
            // false with extension flag true gives the enabling text.
            if (_audiodevice.IsNUA2_2ch)
            {
                if (_audiodevice.IsNUA2_71ch_Ext)
                {
                    this.ChannelSettingInfo = "Disabling Hi-Res Mode will enable multi-channel mode, and allow you to set up to a 32-bit, 192kHz sample rate.";

                }

            }
            else
            {
                if (_audiodevice.IsNUA2_71ch_Ext)
                {
                    this.ChannelSettingInfo = "Enabling Hi-Res Mode will disable multi-channel mode, and allow you to set up to a 32-bit, 384kHz sample rate.";

                }

            }
            AcceptCommand = new DelegateCommand(Accept);
            CancelCommand = new DelegateCommand(Cancel);

        }


        private void Cancel()
        {
            // Confirmed false tells the requester that the change was declined.
            _notification.Confirmed = false;
            FinishInteraction?.Invoke();
        }



        private void Accept()
        {
            _notification.Confirmed = true;
            FinishInteraction?.Invoke();
        }



        public INotification Notification
        {
            get
            {
                return _notification;
            }
            set
            {
                // The cast means only ICustomNotification instances can be assigned; any other
                // INotification throws InvalidCastException.
                SetProperty(ref _notification, (ICustomNotification)value);
            }
        }

        private string _channelSettingInfo = "";

        public string ChannelSettingInfo
        {
            get { return _channelSettingInfo; }
            set {  SetProperty(ref _channelSettingInfo , value); }
        }

    }
}
