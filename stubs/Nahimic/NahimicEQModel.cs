// Stand-in for the Nahimic equalizer of the audio driver: ten band gains, one engine however many
// NahimicEQModel objects are made.
namespace NuaiiLib.Models
{
    /// <summary>
    /// The band gains are static, so every instance reads and writes the same ten values.
    /// </summary>
    public class NahimicEQModel
    {
        private static readonly float[] _gains = new float[10];

        public float EQ31Hz { get { return _gains[0]; } set { _gains[0] = value; } }

        public float EQ62Hz { get { return _gains[1]; } set { _gains[1] = value; } }

        public float EQ125Hz { get { return _gains[2]; } set { _gains[2] = value; } }

        public float EQ250Hz { get { return _gains[3]; } set { _gains[3] = value; } }

        public float EQ500Hz { get { return _gains[4]; } set { _gains[4] = value; } }

        public float EQ1kHz { get { return _gains[5]; } set { _gains[5] = value; } }

        public float EQ2kHz { get { return _gains[6]; } set { _gains[6] = value; } }

        public float EQ4kHz { get { return _gains[7]; } set { _gains[7] = value; } }

        public float EQ8kHz { get { return _gains[8]; } set { _gains[8] = value; } }

        public float EQ16kHz { get { return _gains[9]; } set { _gains[9] = value; } }
    }
}
