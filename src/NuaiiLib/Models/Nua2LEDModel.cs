/*
 * Builds and sends LED lighting commands to the device as one 128-byte report. Each public
 * property setter encodes its value into a small private struct: a flag byte set to 1 plus the
 * value bytes. Setters send nothing. LEDSendCmd copies the mode, the zone and every struct into
 * fixed positions behind the header the constructor wrote. It sends the buffer through
 * USBSetReport and then clears every flag, so each send marks only the fields assigned since the
 * previous one. Callers therefore set LEDMode and the wanted properties first and call LEDSendCmd
 * last.
 */
using NuaiiLib.Hardware.Thesycon;

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Media;

namespace NuaiiLib.Models
{
    public class Nua2LEDModel
    {
        /// <summary>
        /// Report buffer reused for every send. Bytes 0 to 2 are fixed by the constructor and
        /// LEDSendCmd overwrites 4 to 74 on each call. Byte 3 and bytes 75 to 127 are never
        /// written, so they stay zero from allocation.
        /// </summary>
        private byte[] _usbSetCommand = new byte[128];

        /// <summary>
        /// Device interface used only by LEDSendCmd; each instance of this class creates its own.
        /// </summary>
        TUsbAudioApiDll usbaudioSet = new TUsbAudioApiDll();

        /// <summary>
        /// Backing values returned by the Color_X getters. Color_A starts as opaque red and the
        /// rest as opaque green. These defaults are never copied into the report structs, so until
        /// a Color_X setter runs, that colour's flag and RGB bytes go out as zero.
        /// </summary>
        private Color color_A = Color.FromArgb(0xFF, 0xFF, 0x00, 0x00);
        private Color color_B = Color.FromArgb(0xFF, 0x00, 0xFF, 0x00);
        private Color color_C = Color.FromArgb(0xFF, 0x00, 0xFF, 0x00);
        private Color color_D = Color.FromArgb(0xFF, 0x00, 0xFF, 0x00);
        private Color color_E = Color.FromArgb(0xFF, 0x00, 0xFF, 0x00);
        private Color color_F = Color.FromArgb(0xFF, 0x00, 0xFF, 0x00);
        private Color color_G = Color.FromArgb(0xFF, 0x00, 0xFF, 0x00);

        /// <summary>
        /// Lazily created shared instance. The constructor is still public, so code that calls it
        /// directly gets a separate buffer, device object and field state that Instance does not
        /// see.
        /// </summary>
        public static Nua2LEDModel Instance { get { return _lazyInstance.Value; } }

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the instance once, on the first access to
        /// Instance, even when several threads reach it together.
        /// </summary>
        private static readonly Lazy<Nua2LEDModel> _lazyInstance = new Lazy<Nua2LEDModel>(
            () => { return new Nua2LEDModel(); });

        /// <summary>
        /// Header bytes that the constructor writes at report positions 0, 1 and 2.
        /// </summary>
        private static byte _ledCmd1 = 0xEA;
        private static byte _ledCmd2 = 0x01;
        private static byte _ledCmd3 = 0x20;

        /// <summary>
        /// Writes the three header bytes once. Nothing later changes them, so every report this
        /// instance sends carries the same header.
        /// </summary>
        public Nua2LEDModel()
        {
            _usbSetCommand[0] = _ledCmd1;
            _usbSetCommand[1] = _ledCmd2;
            _usbSetCommand[2] = _ledCmd3;
        }

        #region struct
        /// <summary>
        /// Each private struct below mirrors a slice of the report. The number at the end of a
        /// field name is the buffer index LEDSendCmd copies it to. Each Flag field is set to 1 by
        /// its property setter and back to 0 after each send. Zone alone has no flag byte.
        /// </summary>
        private struct _Zone
        {
            public byte _zoneByte7;
        }

        private struct _FadeIn
        {
            public byte _fadeInFlag_8;
            public byte _fadeInHighByte_9;
            public byte _fadeInLowByte_10;
        }

        private struct _FadeOut
        {
            public byte _fadeOutFlag_11;
            public byte _fadeOutHighByte_12;
            public byte _fadeOutLowByte_13;
        }

        /// <summary>
        /// SpeedA is the only field with two encodings; which one applies depends on LEDMode at the
        /// moment SpeedA is assigned.
        /// </summary>
        private struct _SpeedATime
        {
            public byte _speedATimeFlag_14;
            public byte _speedATimeHighByte_15;
            public byte _speedATimeLowByte_16;
        }

        private struct _SpeedBTime
        {
            public byte _speedBTimeFlag_17;
            public byte _speedBTimeHighByte_18;
            public byte _speedBTimeLowByte_19;
        }

        private struct _SpeedOn
        {
            public byte _speedOnFlag_20;
            public byte _speedOnHighByte_21;
            public byte _speedOnLowByte_22;
        }

        private struct _SpeedOff
        {
            public byte _speedOffFlag_23;
            public byte _speedOffHighByte_24;
            public byte _speedOffLowByte_25;
        }

        private struct _Direction
        {
            public byte _directionFlag_26;
            public byte _direction_27;
        }

        private struct _Filter
        {
            public byte _filterFlag_28;
            public byte _filter_29;
        }

        //===========================================

        private struct _BrightnessA
        {
            public byte _brightnessAFlag_33;
            public byte _brightnessA_34;
        }

        /// <summary>
        /// The seven brightness and colour pairs A to G fill indices 33 to 74 in steps of six
        /// bytes. Each step holds two brightness bytes (flag, level) and then four colour bytes
        /// (flag, R, G, B), so B starts at 39, C at 45 and G at 69.
        /// </summary>
        private struct _ColorA
        {
            public byte _colorAFlag_35;
            public byte _colorA_R_36;
            public byte _colorA_G_37;
            public byte _colorA_B_38;
        }

        //===========================================

        private struct _BrightnessB
        {
            public byte _brightnessBFlag_39;
            public byte _brightnessB_40;
        }

        private struct _ColorB
        {
            public byte _colorBFlag_41;
            public byte _colorB_R_42;
            public byte _colorB_G_43;
            public byte _colorB_B_44;
        }

        //===========================================

        private struct _BrightnessC
        {
            public byte _brightnessCFlag_45;
            public byte _brightnessC_46;
        }

        private struct _ColorC
        {
            public byte _colorCFlag_47;
            public byte _colorC_R_48;
            public byte _colorC_G_49;
            public byte _colorC_B_50;
        }

        //===========================================

        private struct _BrightnessD
        {
            public byte _brightnessDFlag_51;
            public byte _brightnessD_52;
        }

        private struct _ColorD
        {
            public byte _colorDFlag_53;
            public byte _colorD_R_54;
            public byte _colorD_G_55;
            public byte _colorD_B_56;
        }

        //===========================================

        private struct _BrightnessE
        {
            public byte _brightnessEFlag_57;
            public byte _brightnessE_58;
        }

        private struct _ColorE
        {
            public byte _colorEFlag_59;
            public byte _colorE_R_60;
            public byte _colorE_G_61;
            public byte _colorE_B_62;
        }

        //===========================================

        private struct _BrightnessF
        {
            public byte _brightnessFFlag_63;
            public byte _brightnessF_64;
        }

        private struct _ColorF
        {
            public byte _colorFFlag_65;
            public byte _colorF_R_66;
            public byte _colorF_G_67;
            public byte _colorF_B_68;
        }

        //===========================================

        private struct _BrightnessG
        {
            public byte _brightnessGFlag_69;
            public byte _brightnessG_70;
        }

        private struct _ColorG
        {
            public byte _colorGFlag_71;
            public byte _colorG_R_72;
            public byte _colorG_G_73;
            public byte _colorG_B_74;
        }
        #endregion

        #region property

        /// <summary>
        /// Scratch value written by the Reverse setter and read back right after by FadeIN,
        /// FadeOUT, SpeedB, SpeedON, SpeedOFF, and by SpeedA outside mode 3.
        /// </summary>
        private ulong _reverse;

        private ulong Reverse
        {
            get { return _reverse; }
            set
            {
                // Stores 3100 minus the input (0x0BB8 + 0x0064), so larger inputs give smaller
                // encoded values: 1000 becomes 2100 (0x0834). The arithmetic is unsigned, so an
                // input above 3100 wraps to a huge ulong. Callers keep only its low 16 bits, so
                // 3200 is sent as 0xFF9C.
                _reverse = 0x0BB8 - value + 0x0064;
            }
        }

        private ulong _reverse2;
        private ulong Reverse2
        {
            get { return _reverse2; }
            set
            {
                // Same scheme with a base of 5100 (0x1388 + 0x0064), so 1000 becomes 4100
                // (0x1004). Only SpeedA uses it, and only when LEDMode is 3.
                _reverse2 = 0x1388 - value + 0x0064;
            }
        }

        private int zone;
        public int Zone
        {
            get { return zone; }
            set
            {
                zone = value;
                // The cast keeps the low 8 bits. With no flag to clear, byte 7 is resent unchanged
                // on every LEDSendCmd until Zone is reassigned.
                _zone._zoneByte7 = (byte)zone;
            }
        }

        private ulong fadeIN;
        public ulong FadeIN
        {
            get { return fadeIN; }
            set
            {
                fadeIN = value;
                // The encoded value is what goes to the device; the raw input is kept only for the
                // getter.
                Reverse = value;
                _fadein._fadeInFlag_8 = 1;//set fade in flag
                // Split high byte first: index 9 takes bits 8 to 15 and index 10 takes bits 0 to
                // 7, so 2100 (0x0834) gives 0x08 then 0x34.
                _fadein._fadeInHighByte_9 = (byte)(Reverse >> 8);
                _fadein._fadeInLowByte_10 = (byte)(Reverse & 0xFF);
            }
        }

        private ulong fadeOUT;
        public ulong FadeOUT
        {
            get { return fadeOUT; }
            set
            {
                fadeOUT = value;
                Reverse = value;
                _fadeout._fadeOutFlag_11 = 1;
                _fadeout._fadeOutHighByte_12 = (byte)(Reverse >> 8);
                _fadeout._fadeOutLowByte_13 = (byte)(Reverse & 0xFF);
            }
        }

        private ulong speedA;
        public ulong SpeedA
        {
            get { return speedA; }
            set
            {
                speedA = value;
                // ledMode is read at assignment time, so LEDMode must be set before SpeedA;
                // changing the mode later does not re-encode a stored SpeedA. In mode 3 an input
                // of 1000 encodes as 4100 (0x10, 0x04); in any other mode as 2100 (0x08, 0x34).
                if (ledMode == 3)
                {
                    Reverse2 = value;
                    _speedatime._speedATimeFlag_14 = 1;
                    _speedatime._speedATimeHighByte_15 = (byte)(Reverse2 >> 8);
                    _speedatime._speedATimeLowByte_16 = (byte)(Reverse2 & 0xFF);
                }
                else
                {
                    Reverse = value;
                    _speedatime._speedATimeFlag_14 = 1;
                    _speedatime._speedATimeHighByte_15 = (byte)(Reverse >> 8);
                    _speedatime._speedATimeLowByte_16 = (byte)(Reverse & 0xFF);
                }
            }
        }

        private ulong speedB;
        public ulong SpeedB
        {
            get { return speedB; }
            set
            {
                speedB = value;
                Reverse = value;
                _speedbtime._speedBTimeFlag_17 = 1;
                _speedbtime._speedBTimeHighByte_18 = (byte)(Reverse >> 8);
                _speedbtime._speedBTimeLowByte_19 = (byte)(Reverse & 0xFF);
            }
        }

        private ulong speedON;
        public ulong SpeedON
        {
            get { return speedON; }
            set
            {
                speedON = value;
                Reverse = value;
                _speedon._speedOnFlag_20 = 1;
                _speedon._speedOnHighByte_21 = (byte)(Reverse >> 8);
                _speedon._speedOnLowByte_22 = (byte)(Reverse & 0xFF);
            }
        }

        private ulong speedOFF;
        public ulong SpeedOFF
        {
            get { return speedOFF; }
            set
            {
                speedOFF = value;
                Reverse = value;
                _speedoff._speedOffFlag_23 = 1;
                _speedoff._speedOffHighByte_24= (byte)(Reverse >> 8);
                _speedoff._speedOffLowByte_25 = (byte)(Reverse & 0xFF);
            }
        }

        private int direction;
        public int Direction
        {
            get { return direction; }
            set
            {
                direction = value;
                _direct._directionFlag_26 = 1;
                // Only the low 8 bits of the int reach index 27, so 256 is sent as 0 while the
                // getter still returns 256.
                _direct._direction_27= (byte)direction;
            }
        }

        private int filter;
        public int Filter
        {
            get { return filter; }
            set
            {
                filter = value;
                _filter._filterFlag_28 = 1;
                // Same 8-bit truncation as Direction, into index 29.
                _filter._filter_29 = (byte)filter;
            }
        }

        private byte brightness_A;
        public byte Brightness_A
        {
            get { return brightness_A; }
            set
            {
                // Brightness_A is a byte, so it needs no cast. The six other brightness properties
                // take an int and keep only its low 8 bits, so 300 is sent as 44.
                brightness_A = value;
                _brightnessA._brightnessAFlag_33 = 1;
                _brightnessA._brightnessA_34= brightness_A;
            }
        }

        public Color Color_A
        {
            get { return color_A; }
            set
            {
                color_A = value;
                _colorA._colorAFlag_35 = 1;
                // Only R, G and B are sent. The alpha of the assigned Color stays in color_A for
                // the getter but never reaches the report.
                _colorA._colorA_R_36 = color_A.R;
                _colorA._colorA_G_37 = color_A.G;
                _colorA._colorA_B_38 = color_A.B;
            }
        }

        private int brightness_B;
        public int Brightness_B
        {
            get { return brightness_B; }
            set
            {
                brightness_B = value;
                _brightnessB._brightnessBFlag_39 = 1;
                _brightnessB._brightnessB_40 = (byte)brightness_B;
            }
        }

        public Color Color_B
        {
            get { return color_B; }
            set
            {
                color_B = value;
                _colorB._colorBFlag_41 = 1;
                _colorB._colorB_R_42 = color_B.R;
                _colorB._colorB_G_43 = color_B.G;
                _colorB._colorB_B_44 = color_B.B;
            }
        }

        private int brightness_C;
        public int Brightness_C
        {
            get { return brightness_C; }
            set
            {
                brightness_C = value;
                _brightnessC._brightnessCFlag_45 = 1;
                _brightnessC._brightnessC_46 = (byte)brightness_C;
            }
        }

        public Color Color_C
        {
            get { return color_C; }
            set
            {
                color_C = value;
                _colorC._colorCFlag_47 = 1;
                _colorC._colorC_R_48 = color_C.R;
                _colorC._colorC_G_49 = color_C.G;
                _colorC._colorC_B_50 = color_C.B;
            }
        }

        private int brightness_D;
        public int Brightness_D
        {
            get { return brightness_D; }
            set
            {
                brightness_D = value;
                _brightnessD._brightnessDFlag_51 = 1;
                _brightnessD._brightnessD_52 = (byte)brightness_D;
            }
        }

        public Color Color_D
        {
            get { return color_D; }
            set
            {
                color_D = value;
                _colorD._colorDFlag_53 = 1;
                _colorD._colorD_R_54 = color_D.R;
                _colorD._colorD_G_55 = color_D.G;
                _colorD._colorD_B_56 = color_D.B;
            }
        }

        private int brightness_E;
        public int Brightness_E
        {
            get { return brightness_E; }
            set
            {
                brightness_E = value;
                _brightnessE._brightnessEFlag_57 = 1;
                _brightnessE._brightnessE_58 = (byte)brightness_E;
            }
        }

        public Color Color_E
        {
            get { return color_E; }
            set
            {
                color_E = value;
                _colorE._colorEFlag_59 = 1;
                _colorE._colorE_R_60 = color_E.R;
                _colorE._colorE_G_61 = color_E.G;
                _colorE._colorE_B_62 = color_E.B;
            }
        }

        private int brightness_F;
        public int Brightness_F
        {
            get { return brightness_F; }
            set
            {
                brightness_F = value;
                _brightnessF._brightnessFFlag_63 = 1;
                _brightnessF._brightnessF_64 = (byte)brightness_F;
            }
        }

        public Color Color_F
        {
            get { return color_F; }
            set
            {
                color_F = value;
                _colorF._colorFFlag_65 = 1;
                _colorF._colorF_R_66 = color_F.R;
                _colorF._colorF_G_67 = color_F.G;
                _colorF._colorF_B_68 = color_F.B;
            }
        }

        private int brightness_G;
        public int Brightness_G
        {
            get { return brightness_G; }
            set
            {
                brightness_G = value;
                _brightnessG._brightnessGFlag_69 = 1;
                _brightnessG._brightnessG_70 = (byte)brightness_G;
            }
        }

        public Color Color_G
        {
            get { return color_G; }
            set
            {
                color_G = value;
                _colorG._colorGFlag_71 = 1;
                _colorG._colorG_R_72 = color_G.R;
                _colorG._colorG_G_73 = color_G.G;
                _colorG._colorG_B_74 = color_G.B;
            }
        }

        private int ledMode;
        public int LEDMode
        {
            get { return ledMode; }
            set
            {
                // Stored only. It reaches the device as byte 4 (low 8 bits) on the next
                // LEDSendCmd, and SpeedA reads it when assigned.
                ledMode = value;
            }
        }
        
        #endregion

        #region param
        /// <summary>
        /// Current encoded state of every LED field. These values persist across sends, so fields
        /// not assigned since the last send are still copied into the report, with a flag of 0
        /// beside them.
        /// </summary>
        private _Zone _zone;
        private _FadeIn _fadein;
        private _FadeOut _fadeout;
        private _SpeedATime _speedatime;
        private _SpeedBTime _speedbtime;
        private _SpeedOn _speedon;
        private _SpeedOff _speedoff;
        private _Direction _direct;
        private _Filter _filter;
        private _BrightnessA _brightnessA;
        private _ColorA _colorA;
        private _BrightnessB _brightnessB;
        private _ColorB _colorB;
        private _BrightnessC _brightnessC;
        private _ColorC _colorC;
        private _BrightnessD _brightnessD;
        private _ColorD _colorD;
        private _BrightnessE _brightnessE;
        private _ColorE _colorE;
        private _BrightnessF _brightnessF;
        private _ColorF _colorF;
        private _BrightnessG _brightnessG;
        private _ColorG _colorG;
        #endregion

        #region function
        /// <summary>
        /// Fills bytes 4 to 74 from the current state and sends the whole 128-byte buffer. Sending
        /// has to come before LEDSendCmdReset, or this send would go out with its flags already
        /// cleared.
        /// </summary>
        public void LEDSendCmd()
        {
            _usbSetCommand[4] = (byte)LEDMode;
            // Bytes 5 and 6 are written as zero on every send.
            _usbSetCommand[5] = 0;
            _usbSetCommand[6] = 0;
            _usbSetCommand[7] = _zone._zoneByte7;

            _usbSetCommand[8] = _fadein._fadeInFlag_8;
            _usbSetCommand[9] = _fadein._fadeInHighByte_9;
            _usbSetCommand[10] = _fadein._fadeInLowByte_10;

            _usbSetCommand[11] = _fadeout._fadeOutFlag_11;
            _usbSetCommand[12] = _fadeout._fadeOutHighByte_12;
            _usbSetCommand[13] = _fadeout._fadeOutLowByte_13;

            _usbSetCommand[14] = _speedatime._speedATimeFlag_14;
            _usbSetCommand[15] = _speedatime._speedATimeHighByte_15;
            _usbSetCommand[16] = _speedatime._speedATimeLowByte_16;

            _usbSetCommand[17] = _speedbtime._speedBTimeFlag_17;
            _usbSetCommand[18] = _speedbtime._speedBTimeHighByte_18;
            _usbSetCommand[19] = _speedbtime._speedBTimeLowByte_19;

            _usbSetCommand[20] = _speedon._speedOnFlag_20;
            _usbSetCommand[21] = _speedon._speedOnHighByte_21;
            _usbSetCommand[22] = _speedon._speedOnLowByte_22;

            _usbSetCommand[23] = _speedoff._speedOffFlag_23;
            _usbSetCommand[24] = _speedoff._speedOffHighByte_24;
            _usbSetCommand[25] = _speedoff._speedOffLowByte_25;

            _usbSetCommand[26] = _direct._directionFlag_26;
            _usbSetCommand[27] = _direct._direction_27;

            _usbSetCommand[28] = _filter._filterFlag_28;
            _usbSetCommand[29] = _filter._filter_29;

            // Bytes 30 to 32 sit between the filter group and brightness A and are always sent as
            // zero.
            _usbSetCommand[30] = 0;
            _usbSetCommand[31] = 0;
            _usbSetCommand[32] = 0;

            _usbSetCommand[33] = _brightnessA._brightnessAFlag_33;
            _usbSetCommand[34] = _brightnessA._brightnessA_34;

            _usbSetCommand[35] = _colorA._colorAFlag_35;
            _usbSetCommand[36] = _colorA._colorA_R_36;
            _usbSetCommand[37] = _colorA._colorA_G_37;
            _usbSetCommand[38] = _colorA._colorA_B_38;

            _usbSetCommand[39] = _brightnessB._brightnessBFlag_39;
            _usbSetCommand[40] = _brightnessB._brightnessB_40;

            _usbSetCommand[41] = _colorB._colorBFlag_41;
            _usbSetCommand[42] = _colorB._colorB_R_42;
            _usbSetCommand[43] = _colorB._colorB_G_43;
            _usbSetCommand[44] = _colorB._colorB_B_44;

            _usbSetCommand[45] = _brightnessC._brightnessCFlag_45;
            _usbSetCommand[46] = _brightnessC._brightnessC_46;

            _usbSetCommand[47] = _colorC._colorCFlag_47;
            _usbSetCommand[48] = _colorC._colorC_R_48;
            _usbSetCommand[49] = _colorC._colorC_G_49;
            _usbSetCommand[50] = _colorC._colorC_B_50;

            _usbSetCommand[51] = _brightnessD._brightnessDFlag_51;
            _usbSetCommand[52] = _brightnessD._brightnessD_52;

            _usbSetCommand[53] = _colorD._colorDFlag_53;
            _usbSetCommand[54] = _colorD._colorD_R_54;
            _usbSetCommand[55] = _colorD._colorD_G_55;
            _usbSetCommand[56] = _colorD._colorD_B_56;

            _usbSetCommand[57] = _brightnessE._brightnessEFlag_57;
            _usbSetCommand[58] = _brightnessE._brightnessE_58;

            _usbSetCommand[59] = _colorE._colorEFlag_59;
            _usbSetCommand[60] = _colorE._colorE_R_60;
            _usbSetCommand[61] = _colorE._colorE_G_61;
            _usbSetCommand[62] = _colorE._colorE_B_62;

            _usbSetCommand[63] = _brightnessF._brightnessFFlag_63;
            _usbSetCommand[64] = _brightnessF._brightnessF_64;

            _usbSetCommand[65] = _colorF._colorFFlag_65;
            _usbSetCommand[66] = _colorF._colorF_R_66;
            _usbSetCommand[67] = _colorF._colorF_G_67;
            _usbSetCommand[68] = _colorF._colorF_B_68;

            _usbSetCommand[69] = _brightnessG._brightnessGFlag_69;
            _usbSetCommand[70] = _brightnessG._brightnessG_70;

            _usbSetCommand[71] = _colorG._colorGFlag_71;
            _usbSetCommand[72] = _colorG._colorG_R_72;
            _usbSetCommand[73] = _colorG._colorG_G_73;
            _usbSetCommand[74] = _colorG._colorG_B_74;

            // Flags are cleared only after this call returns. If USBSetReport throws,
            // LEDSendCmdReset is skipped and the flags stay set for the next attempt.
            usbaudioSet.USBSetReport(_usbSetCommand);
            LEDSendCmdReset();
        }

        /// <summary>
        /// Clears only the flag bytes. Encoded values, zone, mode and the raw property backings are
        /// kept, so a later send repeats them with flag 0.
        /// </summary>
        private void LEDSendCmdReset()
        {
            _fadein._fadeInFlag_8 = 0;

            _fadeout._fadeOutFlag_11 = 0;

            _speedatime._speedATimeFlag_14 = 0;

            _speedbtime._speedBTimeFlag_17 = 0;

            _speedon._speedOnFlag_20 = 0;

            _speedoff._speedOffFlag_23 = 0;

            _direct._directionFlag_26 = 0;

            _filter._filterFlag_28 = 0;

            _brightnessA._brightnessAFlag_33 = 0;

            _colorA._colorAFlag_35 = 0;

            _brightnessB._brightnessBFlag_39 = 0;

            _colorB._colorBFlag_41 = 0;

            _brightnessC._brightnessCFlag_45 = 0;

            _colorC._colorCFlag_47 = 0;

            _brightnessD._brightnessDFlag_51 = 0;

            _colorD._colorDFlag_53 = 0;

            _brightnessE._brightnessEFlag_57 = 0;

            _colorE._colorEFlag_59 = 0;

            _brightnessF._brightnessFFlag_63 = 0;

            _colorF._colorFFlag_65 = 0;

            _brightnessG._brightnessGFlag_69 = 0;

            _colorG._colorGFlag_71 = 0;
        }

        #endregion
    }

    public class LedZone
    {
        public int Zone;
        public int SelectMode;

        /// <summary>
        /// Not initialised here, so Items is null until a caller or a deserializer assigns a list.
        /// </summary>
        public List<LEDModeProfile> Items { get; set; }
    }
    /// <summary>
    /// Led Array
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]//这样此类会被序列化为Xml格式
    public class LedProfile
    {
        /// <summary>
        /// Also not initialised here; it is null until assigned.
        /// </summary>
        public List<LedZone> Items { get; set; }
    }
}
