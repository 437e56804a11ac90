/*
 * Data types for LED lighting. LEDModeProfile holds one mode's saved timings, direction, filter
 * and up to seven brightness-plus-RGB sets. iLedMode gives the mode numbers.
 */
namespace NuaiiLib.Models
{
    /// <summary>
    /// Saved values of one LED mode in one zone; _zoneSel -1 marks a slot never set.
    /// </summary>
    public struct LEDModeProfile
    {
        /// <summary>
        /// A default-constructed struct has 0 here, so the view model writes -1 explicitly when it
        /// builds empty slots.
        /// </summary>
        public int _zoneSel;
        public ulong _speedATime;
        public ulong _speedBTime;
        public ulong _speedOnTime;
        public ulong _speedOffTime;
        public ulong _fadeOutTime;
        public int _direction_27;
        public int _filter_29;
        public byte _brightnessA_34;
        public byte _colorA_R;
        public byte _colorA_G;
        public byte _colorA_B;
        public byte _brightnessB_40;
        public byte _colorB_R;
        public byte _colorB_G;
        public byte _colorB_B;
        public byte _brightnessC_46;
        public byte _colorC_R;
        public byte _colorC_G;
        public byte _colorC_B;
        public byte _brightnessD_52;
        public byte _colorD_R;
        public byte _colorD_G;
        public byte _colorD_B;
        public byte _brightnessE_58;
        public byte _colorE_R;
        public byte _colorE_G;
        public byte _colorE_B;
        public byte _brightnessF_64;
        public byte _colorF_R;
        public byte _colorF_G;
        public byte _colorF_B;
        public byte _brightnessG_70;
        public byte _colorG_R;
        public byte _colorG_G;
        public byte _colorG_B;
    }

    /// <summary>
    /// LED modes, by the mode number that the card takes.
    /// </summary>
    public enum iLedMode
    {
        /// <summary>
        /// These numbers have gaps and differ from the list positions 0 to 10 of
        /// Nua2LEDViewModel.LedModes, which is what that view model stores and saves for each zone.
        /// </summary>
        On = 1,
        Pulse = 2,
        Breathing = 3,
        Sonic = 8,
        Lightning = 9,
        Firework = 11,
        RainbowWave = 14,
        Wave = 15,
        LightningWave = 16,
        Star = 17
    }
}
