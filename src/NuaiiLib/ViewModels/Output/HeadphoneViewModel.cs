/*
 * Binds the headphone output page to the device: the left and right headphone volumes, the
 * left/right link, and the headphone and RCA enable switches. Volume and enable changes go to the
 * device through the ThesyconModel singleton and are saved to Settings.Default. A single HPVolume
 * slider writes into one or both channel volumes, picked by the link flag and _selectHP. On
 * navigation the view model marks itself active, can reset to defaults, and reloads every value
 * from the saved settings.
 */
using NuaiiLib.Models;
using NuaiiLib.Properties;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;

namespace NuaiiLib.ViewModels.Output
{
    public class HeadphoneViewModel : BindableBase, INavigationAware
    {
        #region Method
        ThesyconModel thesycon = ThesyconModel.Instance;
        private Nua2DeviceModel _audiodevice = Nua2DeviceModel.Instance;

        /// <summary>
        /// Channel selector for the shared slider: HPVolume writes the left channel only when this
        /// is 0 and the link is off; any other value writes the right channel.
        /// </summary>
        private int _selectHP = 2;

        private bool isHeadphoneLink = true;

        public bool IsHeadphoneLink
        {
            get { return isHeadphoneLink; }
            set
            {
                SetProperty(ref isHeadphoneLink, value);
                // Unlinking leaves the left channel selected, so the slider starts out editing the
                // left volume.
                if (!value)
                {

                    IsHeadphoneR = false;
                    IsHeadphoneL = true;
                }
                else
                {
                    IsHeadphoneL = true;
                    IsHeadphoneR = true;
                    _selectHP = 2;
                }
            }
        }

        private bool isHeadphoneL = true;

        public bool IsHeadphoneL
        {
            get { return isHeadphoneL; }
            set
            {
                SetProperty(ref isHeadphoneL, value);
                // While linked, the right flag is forced back on through the field and announced
                // by hand, so both channels stay selected.
                if (isHeadphoneLink)
                {
                    isHeadphoneR = true;
                    _selectHP = 2;
                    RaisePropertyChanged(nameof(IsHeadphoneR));
                }
            
                if (value)
                {
                    _selectHP = 0;
               }
            }
        }

        private bool isHeadphoneR = true;
        public bool IsHeadphoneR
        {
            get { return isHeadphoneR; }
            set
            {
                SetProperty(ref isHeadphoneR, value);
                if (isHeadphoneLink)
                {
                    isHeadphoneL = true;
                    _selectHP = 2;
                    RaisePropertyChanged(nameof(IsHeadphoneL));
                }  
                if (value)
                {
                    _selectHP = 1;
                }
            }
        }

        private uint hpVolume = 38;

        public uint HPVolume
        {
            get { return hpVolume; }
            set
            {
                SetProperty(ref hpVolume, value);
            
                if (isHeadphoneLink) 
                {

                    // While linked, the channel setters also copy into each other, so these two
                    // calls and the setters' own cross-updates all settle on one value.
                    HPLVolume = value;
                    HPRVolume = value;
                }
                else if(_selectHP==0)
                {
                    HPLVolume = value;
                }
                else
                {
                    HPRVolume = value;
                }
            }
        }


        private uint hpLVolume = Settings.Default.HPVol_L;

        public uint HPLVolume
        {
            get { return hpLVolume; }
            set
            {
                // The equality check ends the linked back-and-forth: with link on and left
                // changing 38 to 40, the left is sent and saved, HPRVolume becomes 40 and calls
                // HPLVolume with 40, which now matches and stops.
                if (hpLVolume != value)
                {
                    SetProperty(ref hpLVolume, value);
                    // The current enable flag goes with every volume write.
                    thesycon.ThesyconHP_Left(value,isHPEnable);
                    Settings.Default.HPVol_L = value;
                    Settings.Default.Save();
                    if (isHeadphoneLink)
                    {
                        HPRVolume = value;
                    }
                }
            }
        }

        private uint hpRVolume = Settings.Default.HPVol_R;

        public uint HPRVolume
        {
            get { return hpRVolume; }
            set
            {
                if (hpRVolume != value)
                {
                    SetProperty(ref hpRVolume, value);
                    thesycon.ThesyconHP_Right(value, isHPEnable);
                    Settings.Default.HPVol_R = value;
                    Settings.Default.Save();
                    if (isHeadphoneLink)
                    {
                        HPLVolume = value;
                    }
                }

            }
        }

        private bool isHPEnable = true;

        public bool IsHPEnable
        {
            get
            {
                return isHPEnable;
            }
            set
            {

                // Both channels are sent again with their stored volumes and the new flag; the
                // field changes only after the device call and the save.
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
                Settings.Default.HPEnable = value;
                Settings.Default.Save();
                SetProperty(ref isHPEnable, value);

            }
        }
        private bool isRCAEnable = true;

        public bool IsRCAEnable
        {
            get
            {
                return isRCAEnable;
            }
            set
            {
                // The device is set and the value saved before the field changes.
                thesycon.ThesyconSetRCA(value);
                Settings.Default.RCAEnable = value;
                Settings.Default.Save();
                SetProperty(ref isRCAEnable, value);
            }
        }

        public DelegateCommand<string> HeadphoneCommand { get; private set; }

        /// <summary>
        /// Handles the channel buttons with "HPL" or "HPR". When linked, the button only re-selects
        /// both channels and refreshes the display. When unlinked, "HPR" runs IsHeadphoneR (setting
        /// _selectHP to 1), clears the left flag through the field, then loads HPRVolume into the
        /// slider; because HPVolume then passes the same value to HPRVolume, the equality check
        /// means no device call. Any other string only raises the notifications.
        /// </summary>
        private void Headphone(string select)
        {
            if (isHeadphoneLink)
            {
                _selectHP = 2;
                RaisePropertyChanged(nameof(HPVolume));
                isHeadphoneL = true;
                isHeadphoneR = true;
                RaisePropertyChanged(nameof(IsHeadphoneL));
                RaisePropertyChanged(nameof(IsHeadphoneR));
            }
            else 
            {
                if (select == "HPR")
                {
                    IsHeadphoneR = true;
                    isHeadphoneL = false;
                    HPVolume = HPRVolume;
                }
                else if (select == "HPL")
                {
                    IsHeadphoneL = true;
                    isHeadphoneR = false;
                    HPVolume = HPLVolume;
                }
                RaisePropertyChanged(nameof(IsHeadphoneL));
                RaisePropertyChanged(nameof(IsHeadphoneR));
            }
        }



        #endregion

        #region Life Cycle

        public HeadphoneViewModel()
        {

            // Created here so the view can bind to the command.
            HeadphoneCommand = new DelegateCommand<string>(Headphone);

        }


        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true lets navigation reuse this instance rather than build a new one.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Cleared so that Default does nothing while the page is not shown.
            IsNua2Headphone = false;
    
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        { 
            // Set before Default runs, because Default only acts when this flag is true.
            IsNua2Headphone = true;
            var Default = navigationContext.Parameters["Default"];
            // The "Default" parameter is cast to bool, so a non-null value of any other type
            // throws here.
            if (Default != null && (bool)Default)
            {
                this.Default();
            }
            if (isHeadphoneL)
            {
                RaisePropertyChanged(nameof(IsHeadphoneL));
            }
            if (isHeadphoneR)
            {
           
                RaisePropertyChanged(nameof(IsHeadphoneR));
            }
            // Fields are loaded straight from settings and announced, which avoids the setters and
            // so sends nothing to the device.
            isHPEnable = Settings.Default.HPEnable;
            isRCAEnable = Settings.Default.RCAEnable;
            RaisePropertyChanged(nameof(IsHPEnable));
            RaisePropertyChanged(nameof(IsRCAEnable));

            hpLVolume = Settings.Default.HPVol_L;
            hpRVolume = Settings.Default.HPVol_R;
            RaisePropertyChanged(nameof(HPLVolume));
            RaisePropertyChanged(nameof(HPRVolume));

            // The shared slider always opens showing the left volume.
            hpVolume = hpLVolume;
            RaisePropertyChanged(nameof(HPVolume));
        }
        #endregion
        #region App任務
        private bool isNua2Headphone = false;

        public bool IsNua2Headphone
        {
            get { return isNua2Headphone; }
            set { SetProperty(ref isNua2Headphone, value); }
        }

        private void Default()
        {
       
            if (isNua2Headphone)
            {
                // Link is turned on first so the channel volume writes that follow mirror into
                // each other.
                IsHeadphoneLink = true;

                HPLVolume = 38;
                HPRVolume = 38;
                HPVolume = 38;

                IsHPEnable = true;
                IsRCAEnable = true;
            }
        }
        #endregion
    }
}
