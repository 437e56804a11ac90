// Stand-in for the Nahimic audio-effects engine of the audio driver: one engine that keeps every state,
// gain, level and preset set on it.
namespace NuaiiLib.Models
{
    /// <summary>
    /// A single shared instance that keeps every effect value in memory. NahimicSDKStatus is fixed
    /// at true.
    /// </summary>
    public class NahimicAPOModel
    {
        private static readonly NahimicAPOModel _instance = new NahimicAPOModel();

        public static NahimicAPOModel Instance
        {
            get { return _instance; }
        }

        public bool NahimicSDKStatus
        {
            get { return true; }
        }

        public bool RenderGlobalState { get; set; }

        public bool CaptureGlobalState { get; set; }

        public bool BassBoostState { get; set; }

        public float BassBoostGain { get; set; } = 50.0f;

        public bool TrebleBoostState { get; set; }

        public float TrebleBoostGain { get; set; } = 33.0f;

        public bool VoiceClarityState { get; set; }

        public float VoiceClarityGain { get; set; } = 33.0f;

        public bool SurroundState { get; set; }

        public bool ReverbState { get; set; }

        public float ReverbGain { get; set; }

        public int ReverbFilter { get; private set; }

        public bool SmartVolumeState { get; set; }

        public float SmartVolumeGain { get; set; }

        public int SmartVolumePreset { get; private set; }

        public bool VolumeStabilizerState { get; set; }

        public float VolumeStabilizerLevel { get; set; }

        public bool NoiseReductionState { get; set; }

        public float NoiseReductionLevel { get; set; }

        public void MySetReverbFilter(int filter)
        {
            ReverbFilter = filter;
        }

        public void MySetSmartVolume(int preset)
        {
            SmartVolumePreset = preset;
        }
    }
}
