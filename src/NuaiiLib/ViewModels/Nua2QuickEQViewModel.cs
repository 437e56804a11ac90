/*
 * Backs the quick EQ page with three effects: bass boost, treble boost and voice clarity. Each
 * effect has an on/off state, a gain and an ON/OFF label. Setters write straight through to the
 * shared NahimicAPOModel instance, then update the bound value and the label. The constructor
 * loads the model's current values without going through the setters. Default restores fixed
 * values when the shared Default command fires or a Default=true parameter arrives. The navigate
 * command switches MainRegion to the full Audio EQ page and saves that choice.
 */
using SYVITRA.Core;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;

using NuaiiLib.Models;
using NuaiiLib.Properties;

namespace NuaiiLib.ViewModels
{
    public class Nua2QuickEQViewModel : BindableBase, INavigationAware
    {
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Shared singleton, read only in the constructor; after that this class only writes to it.
        /// </summary>
        NahimicAPOModel nahimicAPOModel = NahimicAPOModel.Instance;

        #region "Bass Boost" Setting
        //  ON/OFF for Bass Boost
        private bool isnahimicbassBoostState = false;
        private string bassBoostOnOff = "ON";
        /// <summary>
        /// Label text kept in step with IsNahimicbassBoostState by that property's setter and by
        /// the constructor.
        /// </summary>
        public string BassBoostOnOff
        {
            get { return bassBoostOnOff; }
            set
            {
                SetProperty(ref bassBoostOnOff, value);
            }
        }

        public bool IsNahimicbassBoostState
        {
            get { return isnahimicbassBoostState; }
            set
            {
                // The model is written before the local field, so it is updated even when
                // SetProperty finds the value unchanged. The label is then refreshed from the
                // field.
                nahimicAPOModel.BassBoostState = value;
                SetProperty(ref isnahimicbassBoostState, value);

                if (isnahimicbassBoostState)
                {
                    BassBoostOnOff = "ON";
                }
                else
                {
                    BassBoostOnOff = "OFF";
                }
            }
        }

        // Gain for  Bass Boost
        private int nahimicbassBoostGain = 50;
        /// <summary>
        /// Default restores 50, which is also this field's starting value until the constructor
        /// loads the model's gain.
        /// </summary>
        public int NahimicBassBoostGain
        {
            get { return nahimicbassBoostGain; }
            set
            {
                nahimicAPOModel.BassBoostGain = value;
                SetProperty(ref nahimicbassBoostGain, value);
            }
        }

        #endregion

        #region "Treble Boost" Setting
        //  ON/OFF for  Treble Boost
        private bool isnahimicTrebleBoostState = false;
        public bool IsNahimicTrebleBoostState
        {
            get { return isnahimicTrebleBoostState; }
            set
            {
                nahimicAPOModel.TrebleBoostState = value;
                // Same write-through order as bass boost: model first, then field, then the
                // TrebleBoostOnOff label.
                SetProperty(ref isnahimicTrebleBoostState, value);

                if (isnahimicTrebleBoostState)
                {
                    TrebleBoostOnOff = "ON";
                }
                else
                {
                    TrebleBoostOnOff = "OFF";
                }
            }
        }

        private string trebleBoostOnOff = "ON";
        public string TrebleBoostOnOff
        {
            get { return trebleBoostOnOff; }
            set
            {
                SetProperty(ref trebleBoostOnOff, value);
            }
        }

        // Gain for  Treble Boost
        private int nahimictrebleBoostGain = 33;
        /// <summary>
        /// Default restores 33 for treble, as it does for voice clarity.
        /// </summary>
        public int NahimicTrebleBoostGain
        {
            get { return nahimictrebleBoostGain; }
            set
            {
                nahimicAPOModel.TrebleBoostGain = value;
                SetProperty(ref nahimictrebleBoostGain, value);
            }
        }
        #endregion

        #region "Voice Clarity" Setting
        //  ON/OFF for  Voice Clarity
        private string clarityOnOff = "OFF";

        public string ClarityOnOff
        {
            get { return clarityOnOff; }
            set
            {
                SetProperty(ref clarityOnOff, value);
            }
        }

        private bool isnahimicvoiceClarityState = false;
        public bool IsNahimicvoiceClarityState
        {
            get { return isnahimicvoiceClarityState; }
            set
            {
                nahimicAPOModel.VoiceClarityState = value;
                // Model first, then field; the ClarityOnOff label follows the stored state.
                SetProperty(ref isnahimicvoiceClarityState, value);

                if (isnahimicvoiceClarityState)
                {
                    ClarityOnOff = "ON";
                }
                else
                {
                    ClarityOnOff = "OFF";
                }

            }
        }

        // Gain for  Voice Clarity
        private int nahimicVoiceClarityGain = 33;
        public int NahimicVoiceClarityGain
        {
            get { return nahimicVoiceClarityGain; }
            set
            {
                nahimicAPOModel.VoiceClarityGain = value;
                SetProperty(ref nahimicVoiceClarityGain, value);
            }
        }
        #endregion

        #region Default All Slider
        private IApplicationCommands _applicationCommands;
        #endregion

        public Nua2QuickEQViewModel(IApplicationCommands applicationCommands, IRegionManager regionManager)
        {
            _regionManager = regionManager;

            _applicationCommands = applicationCommands;
            DefaultCommand = new DelegateCommand(Default);
            // Registered with the composite command, so every press of the shared Default button
            // calls Default here; the IsNua2QuickEQ guard decides whether it acts.
            _applicationCommands.DefaultCommand.RegisterCommand(DefaultCommand);

            #region "Bass Boost" Setting
            // Bass Boost
            isnahimicbassBoostState = nahimicAPOModel.BassBoostState;
            // Fields are assigned directly so no setter writes back during loading. The gain is
            // converted to int and that value is written back, so the model and the slider hold
            // the same number.
            nahimicbassBoostGain = (int)nahimicAPOModel.BassBoostGain;
            nahimicAPOModel.BassBoostGain = nahimicbassBoostGain;

            // The label is set from the loaded state because the setter that normally keeps it in
            // step was bypassed.
            if (isnahimicbassBoostState)
            {
                BassBoostOnOff = "ON";
            }
            else
            {
                BassBoostOnOff = "OFF";
            }
            #endregion

            #region "Voice Clarity" Setting
            // Voice Clarity
            isnahimicvoiceClarityState = nahimicAPOModel.VoiceClarityState;
            nahimicVoiceClarityGain = (int)nahimicAPOModel.VoiceClarityGain;
            nahimicAPOModel.VoiceClarityGain = nahimicVoiceClarityGain;

            if (isnahimicvoiceClarityState)
            {
                ClarityOnOff = "ON";
            }
            else
            {
                ClarityOnOff = "OFF";
            }
            #endregion

            #region "Treble Boost" Setting
            // Treble Boost
            isnahimicTrebleBoostState = nahimicAPOModel.TrebleBoostState;
            nahimictrebleBoostGain = (int)nahimicAPOModel.TrebleBoostGain;
            nahimicAPOModel.TrebleBoostGain = nahimictrebleBoostGain;

            if (isnahimicTrebleBoostState)
            {
                TrebleBoostOnOff = "ON";
            }
            else
            {
                TrebleBoostOnOff = "OFF";
            }
            #endregion

            // Navigation
            NavigateCommand = new DelegateCommand<string>(Navigate);
        }

        #region "Audio EQ" Button
        public DelegateCommand<string> NavigateCommand { get; private set; }
        private void Navigate(string navigatePath)
        {
            // Any non-null parameter, whatever its text, switches to Nua2AudioEQ; null does
            // nothing.
            if (navigatePath != null)
            {
                _regionManager.RequestNavigate("MainRegion", "Nua2AudioEQ");

                // Write EQ profile.
                Settings.Default.EQQuick = false;
                Settings.Default.Save();
            }

            return;
        }
        #endregion

        public bool IsNua2QuickEQ
        {
            get { return isNua2QuickEQ; }
            set { SetProperty(ref isNua2QuickEQ, value); }
        }

        public DelegateCommand DefaultCommand { get; private set; }
        private void Default()
        {
            // Set by the navigation callbacks, so the composite Default command resets values only
            // while this page is shown. Going through the setters pushes each default to the model
            // and updates the labels.
            if (IsNua2QuickEQ)
            {
                IsNahimicbassBoostState = false;
                NahimicBassBoostGain = 50;
                IsNahimicTrebleBoostState = false;
                NahimicTrebleBoostGain = 33;
                IsNahimicvoiceClarityState = false;
                NahimicVoiceClarityGain = 33;
            }
        }


        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            IsNua2QuickEQ = false;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsNua2QuickEQ = true;
            // The main view's Default command passes Default=true; plain navigations carry no such
            // parameter and leave settings alone. IsNua2QuickEQ is set first so the guard in
            // Default passes.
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
        /// <summary>
        /// Starts true, so Default can act before the first OnNavigatedTo.
        /// </summary>
        private bool isNua2QuickEQ = true;
    }
}
