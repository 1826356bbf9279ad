/*
 * Defines serializable data holders for device state in this namespace. DEV_CG_CRLIGHT_INFO and
 * DEV_CG_LIGHT_INFO keep a light's color and level values, with defaults set in their
 * constructors. The DEV_CONTROL_DEVICE_* classes each pair an array of
 * DEV_CONTROL_DEVICE_INSTANT_INFO with an equally long array of type-specific proprietary
 * settings, and DEV_CD_INFO builds one of each. The formatting methods turn bit fields and byte
 * blocks into ':'-joined or ','-joined text. Static label arrays are shared by all instances, and
 * each class's static GenerateString rewrites them in place, so its call changes what later
 * formatting that reads them shows.
 */
using System;
using System.Collections.Generic;

namespace System.IO.DaliInfo
{
    /// <summary>
    /// Color state of one light: status and feature bytes, XY and Tc levels with their limits,
    /// per-channel RGBWAF data, and a 126-byte block of scene, power-on and system-failure color
    /// settings that the three *ColorValueToString methods decode.
    /// </summary>
    [Serializable]
    public class DEV_CG_CRLIGHT_INFO
    {
        public byte ColorStatus;
        public byte GearFeatureStatus;
        public byte TypeFeature;
        public byte RGBControl;
        public ushort XActualLev;
        public ushort YActualLev;
        public ushort TcActualLev;
        public ushort TcCoolest;
        public ushort TcWarmest;
        public ushort PhysTcCoolest;
        public ushort PhysTcWarmest;
        /// <summary>
        /// Six entries, one per RGBWAF channel, matching the six channels RGBControlToString walks.
        /// </summary>
        public byte[] RGBActualLev;
        public byte[] RGBChannelColor;
        /// <summary>
        /// Eighteen 7-byte blocks: scenes 0 to 15 at 7*i (bytes 0..111), power-on at 112 and system
        /// failure at 119. The high nibble of a block's first byte selects the ColorMode label, and
        /// the next six bytes are the values.
        /// </summary>
        public byte[] SceneColorValues;
        public byte ActualLev;

        #region Public Property
        /// <summary>
        /// The high nibble of each type constant equals its index in ColorMode: 0x10 gives 1 (XY),
        /// 0x20 gives 2 (TC), 0x80 gives 8 (RGB).
        /// </summary>
        public static readonly byte XY_TYPE = 0x10;
        public static readonly byte TC_TYPE = 0x20;
        public static readonly byte RGBWAF_TYPE = 0x80;
        public static readonly byte MASK_TYPE = 0xff;

        public static readonly byte XY_CAPABLE = 0x01;
        public static readonly byte TC_CAPABLE = 0x02;
        /// <summary>
        /// Covers bits 5 to 7 only.
        /// </summary>
        public static readonly byte RGBWAF_NUM = 0xE0;

        /// <summary>
        /// Bits 0 to 3 of the status byte. Together with the *_ACTIVE masks below they fill every
        /// bit except 0x40, which has a label ("N Active") in ColorStatusString but no constant
        /// here.
        /// </summary>
        public static readonly byte XY_OUT_RANGLE = 0x01;
        public static readonly byte TC_OUT_RANGLE = 0x02;
        public static readonly byte AUTO_CAL_RUNNING = 0x04;
        public static readonly byte AUTO_CAL_OK = 0x08;

        public static readonly byte XY_ACTIVE = 0x10;
        public static readonly byte TC_ACTIVE = 0x20;
        public static readonly byte RGBWAF_ACTIVE = 0x80;

        public static readonly byte INIT_COLOR_VALUE_255 = 0xFF;

        /// <summary>
        /// Entry j labels the status bit with mask 1 &lt;&lt; j; e.g. entry 4 is "XY Active" for
        /// XY_ACTIVE 0x10. GenerateString overwrites these entries, so read ColorStatusDefault for
        /// the English text.
        /// </summary>
        public static string[] ColorStatusString =
        {
            "XY out of range",
            "TC out of range",
            "Auto calibration running",
            "Auto calibration OK",
            "XY Active",
            "TC Active",
            "N Active",
            "RGBWAF Active "
        };
        /// <summary>
        /// English copy that GenerateString never writes to. It stays available after the live
        /// array above has been replaced with translated text.
        /// </summary>
        public static string[] ColorStatusDefault =
        {
            "XY out of range",
            "TC out of range",
            "Auto calibration running",
            "Auto calibration OK",
            "XY Active",
            "TC Active",
            "N Active",
            "RGBWAF Active "
        };

        /// <summary>
        /// Indexed by the top two bits of RGBControl. With three entries, only values 0 to 2 have a
        /// label, which is why RGBControlToString range-checks the index.
        /// </summary>
        public static string[] ControlTypeString =
        {
            "Channel Control",
            "Color Control",
            "Normal Control",
        };
        public static string[] ControlTypeStringDefault =
        {
            "Channel Control",
            "Color Control",
            "Normal Control",
        };

        public static string[] LinkTypeString =
        {
            "Unlink",
            "Link",
        };
        public static string[] LinkTypeStringDefault =
        {
            "Unlink",
            "Link",
        };

        /// <summary>
        /// Indexed by an RGBChannelColor byte; values 0 to 6 map to these seven labels, and
        /// RGBControlToString shows anything higher as Unknown.
        /// </summary>
        public static string[] ColorTypeString =
        {
            "No color",
            "Red",
            "Green",
            "Blue",
            "White",
            "Amber",
            "Freecolor",
        };
        public static string[] ColorTypeStringDefault =
        {
            "No color",
            "Red",
            "Green",
            "Blue",
            "White",
            "Amber",
            "Freecolor",
        };
        /// <summary>
        /// Sixteen entries, so every high-nibble value 0 to 15 taken from a block's type byte has a
        /// label. Codes with no assigned mode read "MASK".
        /// </summary>
        public static string[] ColorMode =
        {
            "MASK","XY","TC","MASK",
            "Primary N","MASK","MASK","MASK",
            "RGB","MASK","MASK","MASK",
            "MASK","MASK","MASK","MASK"
        };
        #endregion
        #region Public Method
        /// <summary>
        /// Sets defaults: Tc limits 153 and 370 for both the physical and the configured range, XY
        /// and Tc levels 200, and every byte of SceneColorValues 0xFF. With 0xFF in each type byte,
        /// a fresh object decodes every block as mode 15, "MASK".
        /// </summary>
        public DEV_CG_CRLIGHT_INFO()
        {
            RGBControl = 0;
            ColorStatus = TypeFeature = GearFeatureStatus = 0;
            TypeFeature = 0xdf;
            XActualLev = YActualLev = TcActualLev = 200;
            ActualLev = 0;
            PhysTcWarmest = 370;
            PhysTcCoolest = 153;
            TcWarmest = 370;
            TcCoolest = 153;
            // Only indexes 0 to 3 are written by the loop below, so entries 4 and 5 of
            // RGBChannelColor and RGBActualLev keep the 0 a new array holds.
            RGBChannelColor = new byte[6];
            RGBActualLev = new byte[6];
            SceneColorValues = new byte[126];
            // The byte counter runs to 125, which fits in a byte, so the bound of 126 ends the
            // loop; the j < 4 test keeps the two six-entry arrays in range.
            for (byte j = 0; j < 126; j++)
            {
                if (j < 4)
                {
                    RGBChannelColor[j] = 0;
                    RGBActualLev[j] = 0xff;
                }
                SceneColorValues[j] = 0xff;
            }
        }
        /// <summary>
        /// Walks all 16 scene blocks and emits seven entries for each: the mode label, then six
        /// values numbered 0 to 5. E.g. scene 2 starts at byte 14; a type byte of 0x20 gives t = 2
        /// and "Scene2ColorType  TC", followed by bytes 15 to 20.
        /// </summary>
        public string SceneColorValueToString()
        {
            var str = "";
            var tempList = new List<string> { };
            for (byte i = 0; i < 16; i++)
            {
                // Shifting the type byte right by four keeps only its high nibble, so the low
                // nibble has no effect on the label chosen.
                byte t = (byte)(SceneColorValues[7 * i] >> 4);
                tempList.Add("Scene" + i.ToString() + "ColorType  " + ColorMode[t]);
                for (byte j = 1; j < 7; j++)
                {
                    tempList.Add("Scene" + i.ToString() + "ColorValue" + (j - 1).ToString() + "  " + SceneColorValues[7 * i + j].ToString());
                }
            }
            if (tempList.Count > 0)
            {
                // The result starts with a ':' as well as using it between entries, so it can be
                // appended straight after other text. E.g. ":Scene0ColorType
                // MASK:Scene0ColorValue0  255".
                str = ":" + String.Join(":", tempList);
            }
            return str;
        }
        /// <summary>
        /// Same decoding as one scene block, applied to the block at byte 112. Its value bytes are
        /// 113 to 118.
        /// </summary>
        public string PowerOnColorValueToString()
        {
            var str = "";
            var tempList = new List<string> { };
            byte t = (byte)(SceneColorValues[112] >> 4);
            tempList.Add("PowerOnColorType  " + ColorMode[t]);
            for (byte j = 1; j < 7; j++)
            {
                tempList.Add("PowerOnColorValue" + (j - 1).ToString() + "  " + SceneColorValues[112 + j].ToString());
            }
            if (tempList.Count > 0)
            {
                str = ":" + String.Join(":", tempList);
            }
            return str;
        }
        public string SysFailColorValueToString()
        {
            var str = "";
            var tempList = new List<string> { };
            // The system-failure block follows the power-on block (112..118) at byte 119, with
            // the same 7-byte layout: type byte, then values at 120..125.
            byte t = (byte)(SceneColorValues[119] >> 4);
            tempList.Add("SysFailColorType  " + ColorMode[t]);
            for (byte j = 1; j < 7; j++)
            {
                tempList.Add("SysFailColorValue" + (j - 1).ToString() + "  " + SceneColorValues[119 + j].ToString());
            }
            if (tempList.Count > 0)
            {
                str = ":" + String.Join(":", tempList);
            }
            return str;
        }
        /// <summary>
        /// Replaces each label with the dictionary result for keys such as "CrColorStatus0",
        /// passing the current entry as the second argument. After one call that entry holds the
        /// translated text, so a repeat call passes that instead of the English; the *Default
        /// arrays keep the originals. ColorMode is not translated.
        /// </summary>
        public static void GenerateString()
        {
            for (byte j = 0; j < ColorStatusString.Length; j++)
            {
                ColorStatusString[j] = LanguageSwitch.XmlLangDictionary.Get(string.Format("CrColorStatus{0}", j), ColorStatusString[j]);
            }
            for (byte j = 0; j < ControlTypeString.Length; j++)
            {
                ControlTypeString[j] = LanguageSwitch.XmlLangDictionary.Get(string.Format("CrControlType{0}", j), ControlTypeString[j]);
            }
            for (byte j = 0; j < LinkTypeString.Length; j++)
            {
                LinkTypeString[j] = LanguageSwitch.XmlLangDictionary.Get(string.Format("CrLinkType{0}", j), LinkTypeString[j]);
            }
            for (byte j = 0; j < ColorTypeString.Length; j++)
            {
                ColorTypeString[j] = LanguageSwitch.XmlLangDictionary.Get(string.Format("CrColorType{0}", j), ColorTypeString[j]);
            }
        }
        public string RGBControlToString()
        {
            // The top two bits give the control type and index ControlTypeString, which has only
            // three entries. A value of 3 (RGBControl >= 0xC0) is shown as Unknown.
            byte features = (byte)((RGBControl) >> 6);
            // The low six bits are a link mask, one bit per channel. E.g. RGBControl 0x45 gives
            // type 1 ("Color Control") and channel 0x05, so channels 0 and 2 show as Linked and 1,
            // 3, 4 and 5 as UnLink.
            byte channel = (byte)(RGBControl & 0x3f);

            var str = "";
            var tempList = new List<string> { };
            tempList.Add("RGBWAF Type  " + (features < ControlTypeString.Length ? ControlTypeString[features] : "Unknown"));
            for (byte i = 0; i < 6; i++)
            {
                if ((channel & (1 << i)) != 0)
                {
                    tempList.Add("RGBWAF Channel" + i.ToString() + "   Linked");
                }
                else
                {
                    tempList.Add("RGBWAF Channel" + i.ToString() + "   UnLink");
                }
                // A byte cannot be negative, so <= 6 is the whole range check for the seven-entry
                // ColorTypeString.
                if (RGBChannelColor[i] <= 6)
                {
                    tempList.Add("RGBWAF Channel" + i.ToString() + "Color  " + ColorTypeString[RGBChannelColor[i]]);
                }
                else
                {
                    tempList.Add("RGBWAF Channel" + i.ToString() + "Color  " + "Unknown");
                }
            }
            if (tempList.Count > 0)
            {
                str = ":" + String.Join(":", tempList);
            }
            return str;
        }
        #endregion
    }

    /// <summary>
    /// Level and membership settings of one light: group and scene bit masks, fade settings, level
    /// limits, and one level per scene.
    /// </summary>
    [Serializable]
    public class DEV_CG_LIGHT_INFO
    {
        /// <summary>
        /// Only bits 0 to 15 are read, by GroupToString.
        /// </summary>
        public int DevGroup;
        public int DevScene;
        public byte DevFadeTime;
        public byte DevFadeRate;
        public byte DevMinLevel;
        public byte DevMaxLevel;
        public byte DevPowerOnLevel;
        public byte DevSysFailLevel;
        public byte DevPhysicMin;
        public byte DevActualLevel;
        /// <summary>
        /// Sixteen levels, one per scene, read by SceneValueToString only where the matching
        /// DevScene bit is set.
        /// </summary>
        public byte[] DevSceneValues;

        #region Public Method
        public DEV_CG_LIGHT_INFO()
        {
            DevGroup = 0;
            DevScene = 0;
            DevFadeTime = 0;
            DevFadeRate = 7;
            DevMinLevel = 1;
            DevMaxLevel = 100;
            DevPowerOnLevel = 100;
            DevSysFailLevel = 100;
            DevActualLevel = 100;
            // The physical minimum is read from entry 1 of DaliCmd.DapcToPercent rather than set
            // to a literal.
            DevPhysicMin = System.IO.DaliClient.DaliCmd.DapcToPercent[1];
            DevSceneValues = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                DevSceneValues[i] = 0;
            }
        }
        /// <summary>
        /// Lists set bits of DevGroup by their 0-based position; e.g. 0x0005 gives "0,2". With no
        /// bits set among the 16 checked, it returns "*".
        /// </summary>
        public string GroupToString()
        {
            string ret = "*";
            var tempList = new List<string> { };
            for (byte i = 0; i < 16; i++)
            {
                if ((DevGroup & (1 << i)) != 0)
                {
                    tempList.Add(i.ToString());
                }
            }
            if (tempList.Count > 0)
            {
                ret = String.Join(",", tempList);
            }
            return ret;
        }

        /// <summary>
        /// Same bit walk over DevScene, but numbers scenes from 1; e.g. 0x0005 gives "1,3", not
        /// "0,2". Empty also returns "*".
        /// </summary>
        public string SceneToString()
        {
            string ret = "*";
            var tempList = new List<string> { };
            for (byte i = 0; i < 16; i++)
            {
                if ((DevScene & (1 << i)) != 0)
                {
                    tempList.Add((i + 1).ToString());
                }
            }
            if (tempList.Count > 0)
            {
                ret = String.Join(",", tempList);
            }
            return ret;
        }
        /// <summary>
        /// Lists levels only for scenes whose DevScene bit is set, named by the 0-based index
        /// unlike SceneToString; e.g. DevScene 0x0004 with DevSceneValues[2] = 80 gives ":DevScene2
        /// Level  80". With no bits set it returns an empty string, not "*".
        /// </summary>
        public string SceneValueToString()
        {
            var str = "";
            var tempList = new List<string> { };
            for (byte i = 0; i < 16; i++)
            {
                if ((DevScene & (1 << i)) != 0)
                {
                    tempList.Add("DevScene" + i.ToString() + "  Level  " + DevSceneValues[i].ToString());
                }
            }
            if (tempList.Count > 0)
            {
                str = ":" + String.Join(":", tempList);
            }
            return str;
        }
        #endregion
    }

    /// <summary>
    /// Settings shared by every instance type: three group bytes defaulting to 0xFF, event scheme
    /// 1, a 32-bit filter starting at 0, priority 5, and the active flag on.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_INSTANT_INFO
    {
        public byte InstancePrimaryGroup;
        public byte InstanceGroup1;
        public byte InstanceGroup2;
        public byte EventScheme;
        public uint EventFilter;
        public byte EventPriority;
        public byte InstanceActive;

        #region Public Method
        public DEV_CONTROL_DEVICE_INSTANT_INFO()
        {
            InstancePrimaryGroup = 0xff;
            InstanceGroup1 = 0xff;
            InstanceGroup2 = 0xff;
            EventScheme = 1;
            EventFilter = 0x00000000;
            EventPriority = 5;
            InstanceActive = 1;
        }
        #endregion
    }

    /// <summary>
    /// Multiplier defaults for one DEV_CONTROL_DEVICE_PB_INFO instance.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO
    {
        public byte ShortMultiplier;
        public byte ShortMultiplierMin;
        public byte DoubleMultiplier;
        public byte DoubleMultiplierMin;
        public byte RepeatMultiplier;
        public byte StuckMultiplier;

        public DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO()
        {
            ShortMultiplier = 25;
            ShortMultiplierMin = 10;
            DoubleMultiplier = 0;
            DoubleMultiplierMin = 10;
            RepeatMultiplier = 8;
            StuckMultiplier = 20;
        }
    }

    /// <summary>
    /// Holds InstantNum instances; Instance[j] and Proprietary[j] describe the same instance, so
    /// both arrays are sized and filled together in the constructor.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_PB_INFO
    {
        public byte InstantNum;
        public List<byte> InstantIndex;
        public DEV_CONTROL_DEVICE_INSTANT_INFO[] Instance;
        public DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO[] Proprietary;

        #region Public Method
        /// <summary>
        /// Fills every slot of both arrays with a fresh default object so no entry is null. Each
        /// slot gets its own object, so changing one instance leaves the others alone.
        /// </summary>
        public DEV_CONTROL_DEVICE_PB_INFO()
        {
            InstantNum = 8;
            InstantIndex = new List<byte> { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
            Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[InstantNum];
            Proprietary = new DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO[InstantNum];
            for (int j = 0; j < InstantNum; j++)
            {
                Instance[j] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                Proprietary[j] = new DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO();
            }
        }
        /// <summary>
        /// Rewrites each FilterDisplay label in place from the dictionary, using keys
        /// "PbFilterDisplay0" to "PbFilterDisplay7" with the current text as the second argument.
        /// </summary>
        public static void GenerateString()
        {
            for (byte j = 0; j < FilterDisplay.Length; j++)
            {
                FilterDisplay[j] = LanguageSwitch.XmlLangDictionary.Get(string.Format("PbFilterDisplay{0}", j), FilterDisplay[j]);
            }
        }
        #endregion
        #region Public Property
        /// <summary>
        /// Eight labels, one per position 0 to 7, shared by all DEV_CONTROL_DEVICE_PB_INFO objects.
        /// </summary>
        public static string[] FilterDisplay =
        {
            "Button Released Enable",
            "Button Pressed Enable",
            "Short Pressed Enable",
            "Double Pressed Enable",
            "Long Press Start Enable",
            "Long Press Repeat Enable",
            "Long Press Stop Enable",
            "Stuck Enable"
        };
        #endregion
    }

    /// <summary>
    /// Report and dead-time timer bytes for one DEV_CONTROL_DEVICE_SW_INFO instance, both starting
    /// at 0.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_SW_PROPRIETARY_INFO
    {
        public byte ReportTimer;
        public byte DeadtimeTimer;

        public DEV_CONTROL_DEVICE_SW_PROPRIETARY_INFO()
        {
            ReportTimer = 0;
            DeadtimeTimer = 0;
        }
    }

    /// <summary>
    /// Five instances with index values 5 to 9, built in parallel arrays like the other
    /// DEV_CONTROL_DEVICE_*_INFO classes.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_SW_INFO
    {
        public byte InstantNum;
        public List<byte> InstantIndex;
        public DEV_CONTROL_DEVICE_INSTANT_INFO[] Instance;
        public DEV_CONTROL_DEVICE_SW_PROPRIETARY_INFO[] Proprietary;

        #region Public Method
        public DEV_CONTROL_DEVICE_SW_INFO()
        {
            InstantNum = 5;
            InstantIndex = new List<byte> { 5, 6, 7, 8, 9 };
            Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[InstantNum];
            Proprietary = new DEV_CONTROL_DEVICE_SW_PROPRIETARY_INFO[InstantNum];
            for (int j = 0; j < InstantNum; j++)
            {
                Instance[j] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                Proprietary[j] = new DEV_CONTROL_DEVICE_SW_PROPRIETARY_INFO();
            }
        }
        /// <summary>
        /// Labels still reading "Reserved" are looked up under the single shared key "Reserved";
        /// every other label uses its indexed key, e.g. "SwFilterDisplay0". The check compares
        /// against the English text, so once a reserved slot has been translated to something else,
        /// a later call looks it up by its indexed key instead.
        /// </summary>
        public static void GenerateString()
        {
            for (byte j = 0; j < FilterDisplay.Length; j++)
            {
                if (FilterDisplay[j] != "Reserved")
                {
                    FilterDisplay[j] = LanguageSwitch.XmlLangDictionary.Get(string.Format("SwFilterDisplay{0}", j), FilterDisplay[j]);
                }
                else
                {
                    FilterDisplay[j] = LanguageSwitch.XmlLangDictionary.Get("Reserved", "Reserved");
                }
            }
        }
        #endregion
        #region Public Property
        public static string[] FilterDisplay =
        {
            "Position Event enabled",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved"
        };
        #endregion
    }

    /// <summary>
    /// Hold, report and dead-time timer bytes for one DEV_CONTROL_DEVICE_MS_INFO instance, with
    /// defaults 90, 10 and 2.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_MS_PROPRIETARY_INFO
    {
        public byte HoldTimer;
        public byte ReportTimer;
        public byte DeadtimeTimer;

        public DEV_CONTROL_DEVICE_MS_PROPRIETARY_INFO()
        {
            HoldTimer = 90;
            ReportTimer = 10;
            DeadtimeTimer = 2;
        }
    }

    /// <summary>
    /// Five instances with index values 10 to 14, each pairing an instance record with a
    /// DEV_CONTROL_DEVICE_MS_PROPRIETARY_INFO.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_MS_INFO
    {
        public byte InstantNum;
        public List<byte> InstantIndex;
        public DEV_CONTROL_DEVICE_INSTANT_INFO[] Instance;
        public DEV_CONTROL_DEVICE_MS_PROPRIETARY_INFO[] Proprietary;

        #region Public Method
        public DEV_CONTROL_DEVICE_MS_INFO()
        {
            InstantNum = 5;
            InstantIndex = new List<byte> { 10, 11, 12, 13, 14 };
            Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[InstantNum];
            Proprietary = new DEV_CONTROL_DEVICE_MS_PROPRIETARY_INFO[InstantNum];
            for (int j = 0; j < InstantNum; j++)
            {
                Instance[j] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                Proprietary[j] = new DEV_CONTROL_DEVICE_MS_PROPRIETARY_INFO();
            }
        }
        /// <summary>
        /// Same split as the SW class: five named labels use keys "MsFilterDisplay0" to
        /// "MsFilterDisplay4", and the three "Reserved" slots use the shared "Reserved" key.
        /// </summary>
        public static void GenerateString()
        {
            for (byte j = 0; j < FilterDisplay.Length; j++)
            {
                if (FilterDisplay[j] != "Reserved")
                {
                    FilterDisplay[j] = LanguageSwitch.XmlLangDictionary.Get(string.Format("MsFilterDisplay{0}", j), FilterDisplay[j]);
                }
                else
                {
                    FilterDisplay[j] = LanguageSwitch.XmlLangDictionary.Get("Reserved", "Reserved");
                }
            }
        }
        #endregion
        public static string[] FilterDisplay =
        {
            "Occupy Trigger Enable",
            "Vacant Trigger Enable",
            "Repeat Trigger Enable",
            "Movement Trigger Enable",
            "No Movement Trigger Enable",
            "Reserved",
            "Reserved",
            "Reserved"
        };
    }

    /// <summary>
    /// Hysteresis, its minimum, and report and dead-time timers for one DEV_CONTROL_DEVICE_LS_INFO
    /// instance.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_LS_PROPRIETARY_INFO
    {
        public byte Hystersis;
        public byte HystersisMin;
        public byte ReportTimer;
        public byte DeadtimeTimer;

        public DEV_CONTROL_DEVICE_LS_PROPRIETARY_INFO()
        {
            Hystersis = 5;
            HystersisMin = 0x28;
            ReportTimer = 30;
            DeadtimeTimer = 30;
        }
    }

    /// <summary>
    /// Five instances with index values 15 to 19, each pairing an instance record with a
    /// DEV_CONTROL_DEVICE_LS_PROPRIETARY_INFO.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_LS_INFO
    {
        public byte InstantNum;
        public List<byte> InstantIndex;
        public DEV_CONTROL_DEVICE_INSTANT_INFO[] Instance;
        public DEV_CONTROL_DEVICE_LS_PROPRIETARY_INFO[] Proprietary;

        #region Public Method
        public DEV_CONTROL_DEVICE_LS_INFO()
        {
            InstantNum = 5;
            InstantIndex = new List<byte> { 15, 16, 17, 18, 19 };
            Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[InstantNum];
            Proprietary = new DEV_CONTROL_DEVICE_LS_PROPRIETARY_INFO[InstantNum];
            for (int j = 0; j < InstantNum; j++)
            {
                Instance[j] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                Proprietary[j] = new DEV_CONTROL_DEVICE_LS_PROPRIETARY_INFO();
            }
        }
        /// <summary>
        /// Only entry 0 has its own key, "LsFilterDisplay0"; the seven "Reserved" slots use the
        /// shared "Reserved" key.
        /// </summary>
        public static void GenerateString()
        {
            for (byte j = 0; j < FilterDisplay.Length; j++)
            {
                if (FilterDisplay[j] != "Reserved")
                {
                    FilterDisplay[j] = LanguageSwitch.XmlLangDictionary.Get(string.Format("LsFilterDisplay{0}", j), FilterDisplay[j]);
                }
                else
                {
                    FilterDisplay[j] = LanguageSwitch.XmlLangDictionary.Get("Reserved", "Reserved");
                }
            }
        }
        #endregion
        #region Public Property
        public static string[] FilterDisplay =
        {
            "Lux Event Enable",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved"
        };
        #endregion
    }

    /// <summary>
    /// Has no fields; it fills the Proprietary array of DEV_CONTROL_DEVICE_CS_INFO so that class
    /// keeps the same shape as the others.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_CS_PROPRIETARY_INFO
    {
        public DEV_CONTROL_DEVICE_CS_PROPRIETARY_INFO()
        { }
    }

    /// <summary>
    /// Builds five instance records and five empty proprietary objects, with index values 15 to 19.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_CS_INFO
    {
        public byte InstantNum;
        public List<byte> InstantIndex;
        public DEV_CONTROL_DEVICE_INSTANT_INFO[] Instance;
        public DEV_CONTROL_DEVICE_CS_PROPRIETARY_INFO[] Proprietary;

        #region Public Method
        public DEV_CONTROL_DEVICE_CS_INFO()
        {
            InstantNum = 5;
            InstantIndex = new List<byte> { 15, 16, 17, 18, 19 };
            Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[InstantNum];
            this.Proprietary = new DEV_CONTROL_DEVICE_CS_PROPRIETARY_INFO[InstantNum];
            for (int j = 0; j < InstantNum; j++)
            {
                Instance[j] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                this.Proprietary[j] = new DEV_CONTROL_DEVICE_CS_PROPRIETARY_INFO();
            }
        }
        /// <summary>
        /// Every label is read from the "Reserved" key whatever its current text, since all eight
        /// entries start as "Reserved".
        /// </summary>
        public static void GenerateString()
        {
            for (byte j = 0; j < FilterDisplay.Length; j++)
            {
                FilterDisplay[j] = LanguageSwitch.XmlLangDictionary.Get("Reserved", "Reserved");
            }
        }
        #endregion

        public static string[] FilterDisplay =
        {
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved"
        };
    }

    /// <summary>
    /// Change threshold 5, report timer 120 and dead-time timer 200 for one
    /// DEV_CONTROL_DEVICE_TEMP_INFO instance.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_TEMP_PROPRIETARY_INFO
    {
        public byte ChangeThreshold;
        public byte ReportTimer;
        public byte DeadtimeTimer;

        public DEV_CONTROL_DEVICE_TEMP_PROPRIETARY_INFO()
        {
            ReportTimer = 120;
            DeadtimeTimer = 200;
            ChangeThreshold = 0x05;
        }
    }

    /// <summary>
    /// Five instances with index values 25 to 29, each pairing an instance record with a
    /// DEV_CONTROL_DEVICE_TEMP_PROPRIETARY_INFO.
    /// </summary>
    [Serializable]
    public class DEV_CONTROL_DEVICE_TEMP_INFO
    {
        public byte InstantNum;
        public List<byte> InstantIndex;
        public DEV_CONTROL_DEVICE_INSTANT_INFO[] Instance;
        public DEV_CONTROL_DEVICE_TEMP_PROPRIETARY_INFO[] Proprietary;

        #region Public Method
        public DEV_CONTROL_DEVICE_TEMP_INFO()
        {
            InstantNum = 5;
            InstantIndex = new List<byte> { 25, 26, 27, 28, 29 };
            Instance = new DEV_CONTROL_DEVICE_INSTANT_INFO[InstantNum];
            Proprietary = new DEV_CONTROL_DEVICE_TEMP_PROPRIETARY_INFO[InstantNum];
            for (int j = 0; j < InstantNum; j++)
            {
                Instance[j] = new DEV_CONTROL_DEVICE_INSTANT_INFO();
                Proprietary[j] = new DEV_CONTROL_DEVICE_TEMP_PROPRIETARY_INFO();
            }
        }
        public static void GenerateString()
        {
            for (byte j = 0; j < FilterDisplay.Length; j++)
            {
                FilterDisplay[j] = FilterDisplay[j];
            }
        }
        #endregion

        public static string[] FilterDisplay =
        {
            "Temperature Event Enable",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved",
            "Reserved"
        };
    }

    /// <summary>
    /// Groups one object of each control-device class and four more info types with shared group,
    /// instance-count, resolution, active and selection fields, so one DEV_CD_INFO carries a
    /// device's full control-side settings.
    /// </summary>
    [Serializable]
    public class DEV_CD_INFO
    {
        public DEV_MOTION_INFO_SLAVE MotionSlaveInfo;
        public DEV_BRANELIX_MOTION_INFO BRANELIXMultiSensorInfo;
        public DEV_BRANELIX_TW_INFO BRANELIXMultiSensorTWInfo;
        public DEV_BRANELIX_PB_INFO BranelixPbInfo;
        public DEV_CONTROL_DEVICE_MS_INFO MS;
        public DEV_CONTROL_DEVICE_LS_INFO LS;
        public DEV_CONTROL_DEVICE_PB_INFO PB;
        public DEV_CONTROL_DEVICE_SW_INFO SW;
        public DEV_CONTROL_DEVICE_CS_INFO CS;
        public DEV_CONTROL_DEVICE_TEMP_INFO TEMP;
        public uint DevGroup;
        public byte InstanceNum;
        public byte Resolution;
        public byte ControllerActive;
        public int ComboBoxSelectIndex0;
        public int ComboBoxSelectIndex1;

        #region Public Method
        /// <summary>
        /// Creates every nested object up front, so none of the ten reference fields is null after
        /// construction. Each nested constructor then builds its own instance arrays.
        /// </summary>
        public DEV_CD_INFO()
        {
            this.MotionSlaveInfo = new DEV_MOTION_INFO_SLAVE();
            this.BRANELIXMultiSensorInfo = new DEV_BRANELIX_MOTION_INFO();
            this.BRANELIXMultiSensorTWInfo = new DEV_BRANELIX_TW_INFO();
            this.BranelixPbInfo = new DEV_BRANELIX_PB_INFO();
            this.MS = new DEV_CONTROL_DEVICE_MS_INFO();
            this.LS = new DEV_CONTROL_DEVICE_LS_INFO();
            this.PB = new DEV_CONTROL_DEVICE_PB_INFO();
            this.SW = new DEV_CONTROL_DEVICE_SW_INFO();
            this.CS = new DEV_CONTROL_DEVICE_CS_INFO();
            this.TEMP = new DEV_CONTROL_DEVICE_TEMP_INFO();
            DevGroup = 0x00000000;
            InstanceNum = ControllerActive = 0;
            ComboBoxSelectIndex0 = ComboBoxSelectIndex1 = 0;
            Resolution = 0x0c;
        }
        /// <summary>
        /// Walks all 32 bits of the uint DevGroup, twice the 16 checked in
        /// DEV_CG_LIGHT_INFO.GroupToString. Output is 0-based, e.g. 0x80000001 gives "0,31"; with
        /// no bits set it returns "*".
        /// </summary>
        public string GroupToString()
        {
            string ret = "*";
            var tempList = new List<string> { };
            for (byte i = 0; i < 32; i++)
            {
                if ((DevGroup & (1 << i)) != 0)
                {
                    tempList.Add(i.ToString());
                }
            }
            if (tempList.Count > 0)
            {
                ret = String.Join(",", tempList);
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Eight fixed labels, one per position 0 to 7. No GenerateString is defined in this class,
        /// so nothing here replaces them.
        /// </summary>
        public static string[] FilterDisplay =
        {
            "Index0",
            "Index1",
            "Index2",
            "Index3",
            "Index4",
            "Index5",
            "Index6",
            "Index7"
        };
    }
}
