/*
 * Wraps one shared device interface and exposes card identity, ASIO settings, headphone, RCA and
 * microphone state, and chip status checks. The first constructor call creates the static gApi,
 * loads it with a fixed GUID string and reads ASIO state. It then queries the card through
 * GetRca_HP_Status; later constructions skip all of this. Most commands build a fresh 128-byte
 * buffer with 0xEA and 0x01 in bytes 0 and 1, a command byte in byte 2 and values at fixed
 * indices, then send it with USBSetReport. Most of them skip the send when gApi is null. The
 * status query reads a reply into its buffer and updates the public fields that callers read
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using NuaiiLib.Hardware.Thesycon;

namespace NuaiiLib.Models
{
    public class ThesyconModel
    {
        private byte[] _usbSetCommand = new byte[128];

        /// <summary>
        /// These start as true and are updated by GetRca_HP_Status. The chip and I2C flags below
        /// are only ever set to false there, so once a failing bit has been seen they stay false
        /// for the life of the instance.
        /// </summary>
        public bool IsHeadphoneEnable = true;
        public bool IsRCAEnable = true;

        public bool IsMbDACI2c = true;
        public bool IsCS5346status = true;
        public bool IsDS1882status = true;
        public bool IsAK5572status = true;
        public bool IsAK4493status = true;

        public bool IsDaughterI2c = true;
        public bool IsAK4493_0 = true;
        public bool IsAK4493_1 = true;
        public bool IsAK4493_2 = true;

        private static readonly Lazy<ThesyconModel> _lazyInstance = new Lazy<ThesyconModel>(
            () => { return new ThesyconModel(); });

        /// <summary>
        /// Static, so every instance shares one device interface. Only a constructor that finds it
        /// null creates and loads it; Release leaves it assigned.
        /// </summary>
        private static TUsbAudioApiDll gApi = null;
        /// <summary>
        /// Length of every command buffer built below; the highest index written or read is 39.
        /// </summary>
        private UInt32 _sendByteDefine = 128;

        private UInt32 _thesyconASIOInputLatency;
        private UInt32 _thesyconASIOOutputLatency;
        private UInt64 _thesyconASIOsafemode;
        private List<UInt32> _thesyconASIOSupportSize = new List<UInt32>();
        private UInt32 _thesyconASIOPreferredSize;

        private bool _isThesyconHeadphoneMute;
        /// <summary>
        /// Filled by GetRca_HP_Status from the reply. Headphone values use a 0 to 100 scale and
        /// MicVolume is a step index from 0 to 3.
        /// </summary>
        public UInt32 HeadphoneVolumeL;
        public UInt32 HeadphoneVolumeR;
        public UInt32 MicVolume;

        public static ThesyconModel Instance { get { return _lazyInstance.Value; } }

        /// <summary>
        /// Setup order matters: GetRca_HP_Status sends through gApi, so it runs only after the
        /// library is loaded and ASIO state is read.
        /// </summary>
        public ThesyconModel()
        {
            if (gApi == null)
            {
                gApi = new TUsbAudioApiDll();
                gApi.LoadByGUID("{10E4D453-88A7-4710-84E1-272CD253F517}", true);
                gApi.GetASIOactive();
                _thesyconASIOsafemode = gApi.AsioSafeMode;
                _thesyconASIOSupportSize = gApi.ASIOSupportSize;
                GetRca_HP_Status();
            }
        }

        /// <summary>
        /// Calls ReleaseLib on the shared interface; the gApi reference itself stays assigned.
        /// </summary>
        public void Release()
        {
            if (gApi != null)
            {
                gApi.ReleaseLib();
            }
        }

        /// <summary>
        /// Sends a caller-built buffer unchanged; the call is dropped when gApi is null.
        /// </summary>
        public void ThesyconSetReport(byte[] _usbCommand)
        {
            if (gApi != null)
            {
                gApi.USBSetReport(_usbCommand);
            }
        }

        /// <summary>
        /// These read gApi without a null check, so they rely on a constructor having run first,
        /// which Instance ensures.
        /// </summary>
        public bool IsNUA1Card
        {
            get { return gApi.IsNUA1; }
        }
        
        public bool IsNUA2Card
        {
            get { return gApi.IsNUA2; }
        }

        public bool IsNUA2_71Card
        {
            get { return gApi.IsNUA2_71; }
        }

        public bool IsNUA2_71Card_Ext
        {
            get { return gApi.IsNUA2_71_Ext; }
        }
        /// <summary>
        /// No null check here, unlike most commands. The channel value is cast to a byte, so only
        /// its low 8 bits reach index 8.
        /// </summary>
        public void Set71CardSwitchTo2CH(int i2CH)
        {
            byte[] _usbCommand = new byte[_sendByteDefine];
            _usbCommand[0] = 0xEA;
            _usbCommand[1] = 0x01;
            _usbCommand[2] = 0x30;
            _usbCommand[8] = (byte)i2CH;
            gApi.USBSetReport(_usbCommand);
        }

        public UInt32 FwVersion
        {
            get { return gApi.FwVersion; }
        }

        public UInt32 ThesyconASIOflags;
        public UInt32 ThesyconASIOActive;

        /// <summary>
        /// The setter discards its value, so reads always return gApi.ASIOSampleRate directly.
        /// </summary>
        public UInt32 ThesyconASIOsamplerate
        {
            get { return gApi.ASIOSampleRate; }
            set { }
        }

        /// <summary>
        /// Each read refreshes the cached field from gApi and returns the new value.
        /// </summary>
        public UInt32 ThesyconASIOInputLatency
        {
            get {    
                _thesyconASIOInputLatency = gApi.ASIOInputLatency;
                return _thesyconASIOInputLatency;
            }
        }

        public UInt32 ThesyconASIOOutLatency
        {
            get
            {
                _thesyconASIOOutputLatency = gApi.ASIOOutputLatency;
                return _thesyconASIOOutputLatency;
            }

        }

        /// <summary>
        /// Reads come live from gApi; writes update the cache and forward the value to gApi.
        /// </summary>
        public UInt64 ThesyconASIOsafemode
        {
            get
            {
                return gApi.AsioSafeMode;
            }
            set
            {
                _thesyconASIOsafemode = value;  
                gApi.AsioSafeMode = value;
            }
        }

        /// <summary>
        /// Reads refresh the cache from gApi. Writes only change the cache and are not forwarded,
        /// so the next read replaces them.
        /// </summary>
        public List<UInt32> ThesyconASIOSupportSize
        {
            get
            {
                return _thesyconASIOSupportSize = gApi.ASIOSupportSize;
            }
            set
            {
                _thesyconASIOSupportSize = value;
            }
        }

        /// <summary>
        /// Writes go through to gApi; reads refresh the cache from it.
        /// </summary>
        public UInt32 ThesyconASIOPreferredSize
        {
            get
            {
                return _thesyconASIOPreferredSize = gApi.ASIOPreferredSize;
            }
            set
            {
                _thesyconASIOPreferredSize = value;
                gApi.ASIOPreferredSize = _thesyconASIOPreferredSize;
            }
        }

        /// <summary>
        /// Asks gApi to refresh its ASIO state before copying flags, active client count and sizes,
        /// so callers see current values.
        /// </summary>
        public void GetASIOactive()
        {
            gApi.GetASIOactive();
            ThesyconASIOflags = gApi.ASIOflags;
            ThesyconASIOActive = gApi.ASIOactiveAsioClients;
            ThesyconASIOsamplerate = gApi.ASIOSampleRate;
            ThesyconASIOSupportSize = gApi.ASIOSupportSize;
        }

        /// <summary>
        /// Enable writes 0x80 and disable writes 0xC0 to both index 20 and index 22 in one report.
        /// GetRca_HP_Status later treats the headphone as enabled only when it reads 0 at both.
        /// </summary>
        public void ThesyconSetHP(bool isEnable)
        {
            if (gApi != null)
            {
                // Set Headphone Mute
                byte[] _usbCommand = new byte[_sendByteDefine];

                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x11;
                if (isEnable)
                {
                    _usbCommand[20] = 0x80;
                    _usbCommand[22] = 0x80;
                }
                else
                {
                    _usbCommand[20] = 0xC0;
                    _usbCommand[22] = 0xC0;
                }
                gApi.USBSetReport(_usbCommand);
            }
        }

        /// <summary>
        /// Enable writes 0x80 at index 25 and disable writes 0x81. The status read treats 0 at
        /// index 25 as enabled.
        /// </summary>
        public void ThesyconSetRCA(bool isEnable)
        {
            if (gApi != null)
            {
                byte[] _usbCommand = new byte[_sendByteDefine];

                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x11;
                if (isEnable)
                {
                    _usbCommand[25] = 0x80;
                }
                else
                {
                    _usbCommand[25] = 0x81;
                }
                gApi.USBSetReport(_usbCommand);
            }
        }

        public void ThesyconHP_Left(UInt32 vol,bool isEnable)
        {
            if (gApi != null)
            {
                // Set Headphone Mute
                byte[] _usbCommand = new byte[_sendByteDefine];

                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x11;
                if (isEnable)
                {
                    _usbCommand[20] = 0x80;
                }
                else
                {
                    _usbCommand[20] = 0xC0;
                }
                // Volume 0 sends 0x3F. Otherwise the byte is 50 minus half the volume with integer
                // division, so 100 gives 0, 60 gives 20 and 1 gives 50, and 61 also gives 20.
                // Above 100 the UInt32 subtraction wraps and the cast keeps the low 8 bits, so 102
                // gives 0xFF.
                if(vol == 0)
                {
                    _usbCommand[21] = 0x3F;
                }
                else
                    _usbCommand[21] = (byte)(50 - (vol / 2));
                gApi.USBSetReport(_usbCommand);

            }
        }

        /// <summary>
        /// Same encoding as ThesyconHP_Left, written to indices 22 and 23 instead of 20 and 21.
        /// </summary>
        public void ThesyconHP_Right(UInt32 vol, bool isEnable)
        {
            if (gApi != null)
            {
                // Set Headphone Mute
                byte[] _usbCommand = new byte[_sendByteDefine];

                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x11;
                if (isEnable)
                {
                    _usbCommand[22] = 0x80;
                }
                else
                {
                    _usbCommand[22] = 0xC0;
                }
                if (vol == 0)
                {
                    _usbCommand[23] = 0x3F;
                }
                else
                    _usbCommand[23] = (byte)(50 - (vol / 2));
                gApi.USBSetReport(_usbCommand);
            }
        }

        /// <summary>
        /// Sends 0x81 at index 39 with no other values set.
        /// </summary>
        public void SetSpeakerRCARelay()
        {
            if (gApi != null)
            {
                byte[] _usbCommand = new byte[_sendByteDefine];
                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x11;
                _usbCommand[39] = 0x81;
                gApi.USBSetReport(_usbCommand);
            }
        }

        /// <summary>
        /// Requests the status report with 0x01 at index 6. USBGetReport fills the buffer passed by
        /// ref, and every check below reads that reply.
        /// </summary>
        public void GetRca_HP_Status()
        {
            if (gApi != null)
            {
                byte[] _usbCommand = new byte[_sendByteDefine];
                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x11;
                _usbCommand[6] = 0x01;
                gApi.USBGetReport(ref _usbCommand);

                //speaker mode
                if(_usbCommand[25] == 0)
                {
                    IsRCAEnable = true;//speaker mode offhp
                }
                else
                {
                    IsRCAEnable = false;
                }
                //if HP function on then check that Mute is on or not
                if ((_usbCommand[20] == 0) && (_usbCommand[22] == 0))
                {
                    IsHeadphoneEnable = true;//off hp
                }
                else
                {
                    IsHeadphoneEnable = false;
                }
                // Inverse of the volume encoding: 0x3F reads as 0, otherwise 100 minus twice the
                // byte, so a reply of 20 gives 60.
                HeadphoneVolumeL = _usbCommand[21] == 0x3F ? 0u : 100u - (_usbCommand[21] * 2u);
                HeadphoneVolumeR = _usbCommand[23] == 0x3F ? 0u : 100u - (_usbCommand[23] * 2u);

                //get mic volume
                switch (_usbCommand[13])
                {
                    // Any value other than these four leaves MicVolume at its previous value.
                    case 0x00: MicVolume = 0; break;//Mic 1= 26 dB
                    case 0x08: MicVolume = 1; break;//Mic 2 = 32 dB
                    case 0x10: MicVolume = 2; break;//Mic 3 = 38 dB
                    case 0x18: MicVolume = 3; break;//Mic 4 = 44 dB
                }

                // A nonzero byte 35 or 37 clears its I2C flag. Bytes 36 and 38 are bit masks with
                // one flag per bit, so 0x05 at byte 36 clears IsCS5346status and IsAK5572status.
                if (_usbCommand[35] != 0)
                    IsMbDACI2c = false;
                if (_usbCommand[36] != 0)
                {
                    if((_usbCommand[36] & 0x01) > 0)
                        IsCS5346status = false;
                    if ((_usbCommand[36] & 0x02) > 0)
                        IsDS1882status = false;
                    if ((_usbCommand[36] & 0x04) > 0)
                        IsAK5572status = false;
                    if ((_usbCommand[36] & 0x08) > 0)
                        IsAK4493status = false;
                }

                if (_usbCommand[37] != 0)
                    IsDaughterI2c = false;
                if (_usbCommand[38] != 0)
                {
                    if ((_usbCommand[38] & 0x01) > 0)
                        IsAK4493_0 = false;
                    if ((_usbCommand[38] & 0x02) > 0)
                        IsAK4493_1 = false;
                    if ((_usbCommand[38] & 0x04) > 0)
                        IsAK4493_2 = false;
                }

                // The extension branch checks all nine flags and shows bytes 38 down to 35; the
                // other branch checks the first five flags and shows bytes 36 and 35. Bytes are
                // joined highest index first, so 0x01 at byte 36 and 0 at byte 35 shows 0x0100.
                // The branch follows gApi.IsNUA2_71_Ext, which Check71ExtCard sets.
                if (IsNUA2_71Card_Ext)
                {
                    if (!IsMbDACI2c || !IsCS5346status || !IsDS1882status || !IsAK5572status || !IsAK4493status || !IsDaughterI2c || !IsAK4493_0 || !IsAK4493_1 || !IsAK4493_2)
                        MessageBox.Show("JALNOVEX NU Audio Pro 7.1 : Error code = 0x" + _usbCommand[38].ToString("X2")+ _usbCommand[37].ToString("X2")+ _usbCommand[36].ToString("X2")+ _usbCommand[35].ToString("X2"), "JALNOVEX NU Audio Pro 7.1", MessageBoxButton.OK, MessageBoxImage.Question);
                }
                else
                {
                    if(!IsMbDACI2c || !IsCS5346status || !IsDS1882status || !IsAK5572status || !IsAK4493status)
                        MessageBox.Show("JALNOVEX NU Audio Pro : Error code = 0x" + _usbCommand[36].ToString("X2") + _usbCommand[35].ToString("X2"), "JALNOVEX NU Audio Pro", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
        }

        /// <summary>
        /// Each value is added to 0x80 and cast to a byte: cmdout 3 sends 0x83 at index 28. Values
        /// of 0x80 or more wrap, so 0x80 sends 0x00.
        /// </summary>
        public void ThesyconPCMCmd(UInt32 cmdout, UInt32 cmdin)
        {
            if (gApi != null)
            {
                byte[] _usbCommand = new byte[_sendByteDefine];
                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x11;

                //out
                _usbCommand[28] = (byte)(0x80 + cmdout);

                //in
                _usbCommand[33] = (byte)(0x80 + cmdin);

                

                gApi.USBSetReport(_usbCommand);
            }
        }

        /// <summary>
        /// Uses command byte 0x40 with 0x00, 0x01 and 0x01 at indices 3 to 5; no reply is read.
        /// </summary>
        public void ThesyconHWReset()
        {
            if (gApi != null)
            {
                byte[] _usbCommand = new byte[_sendByteDefine];

                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x40;
                _usbCommand[3] = 0x00;
                _usbCommand[4] = 0x01;
                _usbCommand[5] = 0x01;

                gApi.USBSetReport(_usbCommand);
            }
        }

        /// <summary>
        /// Reads through USBGetReport2 rather than USBGetReport. A reply of 0x01 at index 8 sets
        /// the extension flag on gApi and any other value clears it. IsNUA2_71Card_Ext and
        /// GetRca_HP_Status then read that flag.
        /// </summary>
        public void Check71ExtCard()
        {
            if(gApi != null)
            {
                byte[] _usbCommand = new byte[_sendByteDefine];
                _usbCommand[0] = 0xEA;
                _usbCommand[1] = 0x01;
                _usbCommand[2] = 0x30;
                _usbCommand[6] = 0x01;
                gApi.USBGetReport2(ref _usbCommand);

                if(_usbCommand[8] == 0x01)
                {
                    gApi.IsNUA2_71_Ext = true;
                }
                else
                {
                    gApi.IsNUA2_71_Ext = false;
                }
            }
            
        }
    }
}
