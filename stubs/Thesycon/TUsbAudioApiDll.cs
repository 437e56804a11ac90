// Stand-in for the Thesycon USB audio driver API (TUsbAudioApiDll) and the card behind it: one NU Audio Pro
// (2-channel) card with current firmware, ASIO idle, whose status report says that every chip answered,
// headphone and RCA on. Reports sent to it are accepted and dropped.
using System;
using System.Collections.Generic;

namespace NuaiiLib.Hardware.Thesycon
{
    public class TUsbAudioApiDll
    {
        public bool IsNUA1 { get; private set; }

        public bool IsNUA2 { get; private set; } = true;

        public bool IsNUA2_71 { get; private set; }

        public bool IsNUA2_71_Ext { get; set; }

        /// <summary>
        /// Firmware 1.6 (262): current, no update is offered.
        /// </summary>
        public UInt32 FwVersion { get; private set; } = 0x0106;

        public UInt32 ASIOSampleRate { get; private set; } = 48000;

        public UInt32 ASIOInputLatency
        {
            get { return ASIOPreferredSize + 24; }
        }

        public UInt32 ASIOOutputLatency
        {
            get { return ASIOPreferredSize + 40; }
        }

        public UInt32 ASIOPreferredSize { get; set; } = 256;

        /// <summary>
        /// The buffer sizes the driver offers, a new list on each call.
        /// </summary>
        public List<UInt32> ASIOSupportSize
        {
            get { return new List<UInt32> { 32, 64, 128, 256, 512, 1024, 2048 }; }
        }

        public UInt64 AsioSafeMode { get; set; } = 0x10000;

        public UInt32 ASIOflags { get; private set; }

        public UInt32 ASIOactiveAsioClients { get; private set; }

        public void LoadByGUID(string guid, bool single)
        {
        }

        public void ReleaseLib()
        {
        }

        public void GetASIOactive()
        {
        }

        public void USBSetReport(byte[] report)
        {
        }

        /// <summary>
        /// The card's status report: every status byte 0 (chips answered, headphone and RCA on).
        /// </summary>
        public void USBGetReport(ref byte[] report)
        {
            Array.Clear(report, 3, report.Length - 3);
        }

        /// <summary>
        /// The extension-card report: byte 8 is 0, no 7.1 extension card.
        /// </summary>
        public void USBGetReport2(ref byte[] report)
        {
            Array.Clear(report, 3, report.Length - 3);
        }
    }
}
