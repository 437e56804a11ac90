/*
 * Lists the kinds of audio endpoint a device can report, from speakers and headsets to digital
 * links such as SPDIF and HDMI.
 */
namespace NuaiiLib.Models
{
    class AudioEndpoint
    {
        public enum Endpoint
        {
            RemoteNetworkDevice,
            Speakers,
            LineLevel,
            Headphones,
            Microphone,
            Headset,
            Handset,
            UnknownDigitalPassthrough,
            SPDIF,
            HDMI,
            UnknownFormFactor
        }
    }
}
