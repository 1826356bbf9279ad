/*
 * Defines serializable settings records for several kinds of lighting devices. Each record is a
 * class of public fields whose constructor writes a full set of defaults, and most records carry
 * static label arrays for displaying those settings. Records with labels have a static
 * GenerateString that overwrites its label arrays in place with text from
 * LanguageSwitch.XmlLangDictionary.Get, keyed by a prefix plus index and given the current text.
 * Because the arrays are shared static state, every later reader sees the replaced labels.
 * DaliInfo at the end holds four tables of DEV_INFO objects, built when that type is first used.
 */
namespace System.IO.DaliInfo
{
    using System;

    /// <summary>
    /// Serialization covers instance fields only, so the static label arrays and counts are not
    /// carried in a serialized object; labels always come from the declarations and from whatever
    /// GenerateString has written in the current process.
    /// </summary>
    [Serializable]
    public class DEV_MOTION_INFO_MASTER
    {
        /// <summary>
        /// Sizes ExternalTrigger for each new instance. The constructor writes indexes 0 to 16 with
        /// literal bounds, so this must stay at least 17 or the write to index 16 throws; any slots
        /// above 16 would stay 0.
        /// </summary>
        public static readonly byte ExternalTriggerNum = 17;

        public static readonly byte SwitchOnNum = 5;

        /// <summary>
        /// MasterModeString and BoardModeString are both translated under MsMasterMode0,
        /// MsMasterMode1 and so on, so their first two entries receive the same text; only
        /// MasterModeString has a third entry, looked up as MsMasterMode2.
        /// </summary>
        public static string[] MasterModeString = { "Fully-Automatic", "Semi-Automatic", "Cds" };

        public static string[] BoardModeString = { "Fully-Automatic", "Semi-Automatic" };

        /// <summary>
        /// The third entry is looked up under MsMasterMode3 rather than MsMasterMode2, so it never
        /// takes the text of MasterModeString's third entry.
        /// </summary>
        public static string[] OutdoorMasterModeString = { "Fully-Automatic Mode", "Semi-Automatic Mode", "Master Mode Off" };

        public static string[] OutputTypeString = { "Regulating", "Switching" };

        public static string[] BoardOutputTypeString = { "Regulating with Channel 1", "Switching" };

        public static string[] SwitchOnLevelString = { "100%", "90%", "80%", "70%", "60%", "50%", "40%", "30%", "20%", "10%", "5%", "Calculated" };

        public static string[] OrienControlString = { "Permanent", "With Time Restriction" };

        public static string[] RegulateSpeedString = { "Fast", "Middle", "Slow" };

        public static string[] LockLevelString = { "100%", "90%", "80%", "70%", "60%", "50%", "40%", "30%", "20%", "10%", "5%", "Off", "None" };

        /// <summary>
        /// Holds the same thirteen entries as LockLevelString. GenerateString reads the current
        /// Unlock text at indexes computed from LockLevelString.Length, so the two arrays must keep
        /// equal lengths for the right entries to be passed in.
        /// </summary>
        public static string[] UnlockLevelString = { "100%", "90%", "80%", "70%", "60%", "50%", "40%", "30%", "20%", "10%", "5%", "Off", "None" };

        /// <summary>
        /// Keys MsPowerOnBehavior0 to MsPowerOnBehavior2 are also used for
        /// DEV_CG_SWITCH_INFO.PowerOnBehaviorString, so both lists end up with the same
        /// translations.
        /// </summary>
        public static string[] PowerOnBehaviorString = { "No Action", "On", "Off" };

        public static string[] ExternalTriggerString = { "Main Light", "Orien. Light", "MASK" };

        public static string[] GoToSceneString = { "Lock", "Unlock", "Auto Off", "MASK" };

        /// <summary>
        /// GenerateString leaves OffsetValueString, TransientTimeString and MinMaxLevelString as
        /// declared, so they keep their text in every language.
        /// </summary>
        public static string[] OffsetValueString = { "-30%", "-25%", "-20%", "-15%", "-10%", "-5%", "0%" };

        public static string[] CentralOffBehaviorString = { "Instantly", "Delayed" };

        public static string[] TransientTimeString = { "Disable", "0.7s", "1.0s", "1.4s", "2.0s", "2.8s", "4.0s", "5.7s", "8.0s", "11.3s", "16.0s", "22.6s", "32.0s", "45.3s", "64.0s", "90.5s" };

        public static string[] MinMaxLevelString = { "100%", "90%", "80%", "70%", "60%", "50%", "40%", "30%", "20%", "10%", "5%" };

        public byte OperationMode;

        public byte OutputType;

        public byte OrientationLight;

        public byte PowerOnBehavior;

        /// <summary>
        /// Settings whose defaults exceed a byte's range are Int32, such as FollowUpTime at 600,
        /// SetValueBrightness at 2500 and DelayOffTime at 600; most other settings are bytes
        /// holding 0 to 255.
        /// </summary>
        public Int32 FollowUpTime;

        public byte SwitchOnLevel;

        /// <summary>
        /// A jagged array of five two-int rows, each row created separately by this initializer, so
        /// every instance gets its own rows and no storage is shared between instances.
        /// </summary>
        public int[][] OutdoorSwitchOnLevel = { new int[2], new int[2], new int[2], new int[2], new int[2] };

        public Int32 SetValueBrightness;

        public byte OrientationLightLevel;

        public Int32 OrientationLightTime;

        public byte LockingLevel;

        public byte UnlockingLevel;

        public Int32[] ExternalTrigger = new int[ExternalTriggerNum];

        /// <summary>
        /// Fixed at 16 slots, matching the literal bound of the constructor loop that sets every
        /// one of them to 2.
        /// </summary>
        public Int32[] GoToScene = new int[16];

        public byte BurnInTime;

        public byte OffsetActive;

        public byte OffsetBrightness;

        public byte RegulateSpeed;

        public byte RegulateLag;

        public byte OffsetActiveCh1Ch3;

        public byte OffsetBrightnessCh1Ch3;

        public byte BoardActive;

        public byte BoardLightMode;

        public byte BoardLightOutputType;

        public byte PbMainLightActive;

        public Int32 SwitchOffHys;

        public Int32 DelayOnTime;

        public Int32 DelayOffTime;

        public byte CentralOffBehavior;

        public byte TransientTime;

        public byte TooBrightActive;

        public byte MinLevel;

        public byte MaxLevel;

        public DEV_MOTION_INFO_MASTER()
        {
            this.OperationMode = 0;
            // Every field is set explicitly, including those equal to the type's zero value, so a
            // new instance always starts from this exact set of defaults.
            this.OutputType = 0x01;
            this.OrientationLight = 0x00;
            this.PowerOnBehavior = 0x01;
            this.FollowUpTime = 600;
            this.SwitchOnLevel = 100;
            // Only the first SwitchOnNum (5) rows are filled. This matches the five inner arrays
            // created in the field initializer, so raising SwitchOnNum without adding rows would go
            // past the end.
            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.SwitchOnNum; i++)
            {
                this.OutdoorSwitchOnLevel[i][0] = 65535;
                this.OutdoorSwitchOnLevel[i][1] = 0xFF;
            }

            this.SetValueBrightness = 2500;
            this.OrientationLightLevel = 10;
            this.OrientationLightTime = 300;
            this.LockingLevel = 100;
            this.UnlockingLevel = 0;
            // The first 16 trigger slots get 2 and slot 16 is then set to 0 on its own, so the
            // last slot starts with a different default from the rest.
            for (byte i = 0; i < 16; i++)
            {
                this.ExternalTrigger[i] = 2;
            }

            this.ExternalTrigger[16] = 0;
            for (byte i = 0; i < 16; i++)
            {
                this.GoToScene[i] = 2;
            }

            this.BurnInTime = 100;
            this.OffsetActive = 0;
            this.OffsetBrightness = 15;
            this.RegulateSpeed = 0;
            this.RegulateLag = 0;
            this.OffsetActiveCh1Ch3 = 0;
            this.OffsetBrightnessCh1Ch3 = 15;
            this.BoardActive = 0;
            this.BoardLightMode = 0;
            this.BoardLightOutputType = 0x01;
            this.PbMainLightActive = 0;
            this.SwitchOffHys = 50;
            this.DelayOnTime = 20;
            this.DelayOffTime = 600;
            this.CentralOffBehavior = 0;
            this.TransientTime = 1;
            this.TooBrightActive = 0x01;
            this.MinLevel = 5;
            this.MaxLevel = 100;
        }

        /// <summary>
        /// Each loop builds its key as a prefix plus the index, for example MsOutputType1 for
        /// OutputTypeString[1], and passes the entry's current text to Get. Because the arrays are
        /// overwritten, a second call passes already translated text instead of the declared
        /// English. The counters are bytes, which wrap from 255 to 0, so an array of 256 or more
        /// entries would make its loop never end.
        /// </summary>
        public static void GenerateString()
        {
            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.MasterModeString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.MasterModeString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsMasterMode{0}", i), DEV_MOTION_INFO_MASTER.MasterModeString[i]);
            }

            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.BoardModeString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.BoardModeString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsMasterMode{0}", i), DEV_MOTION_INFO_MASTER.BoardModeString[i]);
            }

            // The loop stops one short of the end, so only the first two outdoor labels share the
            // "MsMasterMode0"/"MsMasterMode1" keys with the other mode lists. The last label is
            // looked up separately just below.
            for (byte i = 0; i < (DEV_MOTION_INFO_MASTER.OutdoorMasterModeString.Length - 1); i++)
            {
                DEV_MOTION_INFO_MASTER.OutdoorMasterModeString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsMasterMode{0}", i), DEV_MOTION_INFO_MASTER.OutdoorMasterModeString[i]);
            }

            DEV_MOTION_INFO_MASTER.OutdoorMasterModeString[DEV_MOTION_INFO_MASTER.OutdoorMasterModeString.Length - 1] = LanguageSwitch.XmlLangDictionary.Get("MsMasterMode3", DEV_MOTION_INFO_MASTER.OutdoorMasterModeString[DEV_MOTION_INFO_MASTER.OutdoorMasterModeString.Length - 1]);
            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.OutputTypeString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.OutputTypeString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsOutputType{0}", i), DEV_MOTION_INFO_MASTER.OutputTypeString[i]);
            }

            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.BoardOutputTypeString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.BoardOutputTypeString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsBoardOutputType{0}", i), DEV_MOTION_INFO_MASTER.BoardOutputTypeString[i]);
            }

            // Only index 11, the last of the twelve entries, is looked up, under key Calculate;
            // the eleven percentage labels keep their declared text.
            DEV_MOTION_INFO_MASTER.SwitchOnLevelString[DEV_MOTION_INFO_MASTER.SwitchOnLevelString.Length - 1] =
                LanguageSwitch.XmlLangDictionary.Get("Calculate", DEV_MOTION_INFO_MASTER.SwitchOnLevelString[DEV_MOTION_INFO_MASTER.SwitchOnLevelString.Length - 1]);
            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.OrienControlString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.OrienControlString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsOrienControl{0}", i), DEV_MOTION_INFO_MASTER.OrienControlString[i]);
            }

            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.RegulateSpeedString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.RegulateSpeedString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("RegulateSpeed{0}", i), DEV_MOTION_INFO_MASTER.RegulateSpeedString[i]);
            }

            // Indexes Length - 2 and Length - 1 are 11 and 12 of thirteen, so Off and None are the
            // only lock labels translated; the percentages stay as declared.
            DEV_MOTION_INFO_MASTER.LockLevelString[DEV_MOTION_INFO_MASTER.LockLevelString.Length - 2] = LanguageSwitch.XmlLangDictionary.Get("Off", DEV_MOTION_INFO_MASTER.LockLevelString[DEV_MOTION_INFO_MASTER.LockLevelString.Length - 2]);
            DEV_MOTION_INFO_MASTER.LockLevelString[DEV_MOTION_INFO_MASTER.LockLevelString.Length - 1] = LanguageSwitch.XmlLangDictionary.Get("None", DEV_MOTION_INFO_MASTER.LockLevelString[DEV_MOTION_INFO_MASTER.LockLevelString.Length - 1]);
            DEV_MOTION_INFO_MASTER.UnlockLevelString[DEV_MOTION_INFO_MASTER.UnlockLevelString.Length - 2] = LanguageSwitch.XmlLangDictionary.Get("Off", DEV_MOTION_INFO_MASTER.UnlockLevelString[DEV_MOTION_INFO_MASTER.LockLevelString.Length - 2]);
            DEV_MOTION_INFO_MASTER.UnlockLevelString[DEV_MOTION_INFO_MASTER.UnlockLevelString.Length - 1] = LanguageSwitch.XmlLangDictionary.Get("None", DEV_MOTION_INFO_MASTER.UnlockLevelString[DEV_MOTION_INFO_MASTER.LockLevelString.Length - 1]);
            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.PowerOnBehaviorString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.PowerOnBehaviorString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsPowerOnBehavior{0}", i), DEV_MOTION_INFO_MASTER.PowerOnBehaviorString[i]);
            }

            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.ExternalTriggerString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.ExternalTriggerString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsExternalTrigger{0}", i), DEV_MOTION_INFO_MASTER.ExternalTriggerString[i]);
            }

            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.GoToSceneString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.GoToSceneString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsGoToScene{0}", i), DEV_MOTION_INFO_MASTER.GoToSceneString[i]);
            }

            // Keys here are MsCentralOff0 and MsCentralOff1, one per entry of the two-entry array.
            for (byte i = 0; i < DEV_MOTION_INFO_MASTER.CentralOffBehaviorString.Length; i++)
            {
                DEV_MOTION_INFO_MASTER.CentralOffBehaviorString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsCentralOff{0}", i), DEV_MOTION_INFO_MASTER.CentralOffBehaviorString[i]);
            }
        }
    }

    [Serializable]
    public class DEV_MOTION_INFO_TW
    {
        /// <summary>
        /// A value type holding one hour, minute and temperature triple. Reading an element of
        /// Default_ColorTemperature into a local copies it, so changing the local leaves the table
        /// untouched.
        /// </summary>
        public struct ColorTemperatureStruct
        {
            public int Change_Hour;
            public int Change_Minute;
            public int Change_Temperature;
            public ColorTemperatureStruct(int Change_Hour, int Change_Minute, int Change_Temperature)
            {
                this.Change_Hour = Change_Hour;
                this.Change_Minute = Change_Minute;
                this.Change_Temperature = Change_Temperature;
            }
        }

        /// <summary>
        /// The per-scene arrays and the constructor loops below use a literal 8 rather than this
        /// value, so changing it alone resizes nothing.
        /// </summary>
        public static readonly byte SceneNum = 8;

        public static string[] DstString = { "Western Europe DST", "Central Europe DST", "Eastern Europe DST", "USA and Canada DST", "No DST" };

        /// <summary>
        /// Five labels, matching the five rows of Default_ColorTemperature. The constructor uses
        /// this length as the number of rows to copy, so a sixth label without a sixth table row
        /// would throw, and more than eight would run past the BC_ arrays.
        /// </summary>
        public static string[] ColorSceneString = { "User Defined", "Classroom", "Office", "Home", "Adult Education" };

        public Int32 Year;

        public byte Month;

        public byte Week;

        public byte Day;

        public byte Hour;

        public byte Minute;

        public byte Second;

        public byte DayLightSavingTime;

        public Int32 ColorTemperatureOffset;

        public byte ColorScene;

        /// <summary>
        /// The working schedule of eight points, kept as three parallel arrays that share an index:
        /// slot i of each array together form one point.
        /// </summary>
        public Int32[] Change_Hour = new int[8];

        public Int32[] Change_Minute = new int[8];

        public Int32[] Change_Temperature = new int[8];

        /// <summary>
        /// Eight rows of eight entries each. The constructor fills rows 0 to 4 from the defaults;
        /// rows 5 to 7 stay at zero.
        /// </summary>
        public Int32[][] BC_Change_Hour = { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };

        public Int32[][] BC_Change_Minute = { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };

        public Int32[][] BC_Change_Temperature = { new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8], new int[8] };

        /// <summary>
        /// Five rows of eight points each. Rows 0 and 1 hold identical values, and rows 2 to 4 are
        /// filled out to eight with (255, 255, 255) entries, since the constructor reads indexes 0
        /// to 7 of every row.
        /// </summary>
        public static ColorTemperatureStruct[][] Default_ColorTemperature = {

            new ColorTemperatureStruct[]
            {
                new ColorTemperatureStruct(8,   0,  126),
                new ColorTemperatureStruct(8,   10, 80),
                new ColorTemperatureStruct(9,   55, 120),
                new ColorTemperatureStruct(10,  40, 54),
                new ColorTemperatureStruct(11,  45, 80),
                new ColorTemperatureStruct(14,  0,  126),
                new ColorTemperatureStruct(14,  10, 80),
                new ColorTemperatureStruct(16,  20, 54)
            },

            new ColorTemperatureStruct[]
            {
                new ColorTemperatureStruct(8,   0,  126),
                new ColorTemperatureStruct(8,   10, 80),
                new ColorTemperatureStruct(9,   55, 120),
                new ColorTemperatureStruct(10,  40, 54),
                new ColorTemperatureStruct(11,  45, 80),
                new ColorTemperatureStruct(14,  0,  126),
                new ColorTemperatureStruct(14,  10, 80),
                new ColorTemperatureStruct(16,  20, 54)
            },

            new ColorTemperatureStruct[]
            {
                new ColorTemperatureStruct(8,   0,  126),
                new ColorTemperatureStruct(10,  0,  90),
                new ColorTemperatureStruct(12,  0,  60),
                new ColorTemperatureStruct(13,  0,  126),
                new ColorTemperatureStruct(14,  0,  90),
                new ColorTemperatureStruct(18,  0,  60),
                new ColorTemperatureStruct(20,  10, 60),
                new ColorTemperatureStruct(255, 255,255)
            },

            new ColorTemperatureStruct[]
            {
                new ColorTemperatureStruct(8,   0,  126),
                new ColorTemperatureStruct(12,  0,  90),
                new ColorTemperatureStruct(18,  0,  60),
                new ColorTemperatureStruct(21,  0,  54),
                new ColorTemperatureStruct(255, 255,255),
                new ColorTemperatureStruct(255, 255,255),
                new ColorTemperatureStruct(255, 255,255),
                new ColorTemperatureStruct(255, 255,255)
            },

            new ColorTemperatureStruct[]
            {
                new ColorTemperatureStruct(19,  0,  60),
                new ColorTemperatureStruct(21,  0,  54),
                new ColorTemperatureStruct(255, 255,255),
                new ColorTemperatureStruct(255, 255,255),
                new ColorTemperatureStruct(255, 255,255),
                new ColorTemperatureStruct(255, 255,255),
                new ColorTemperatureStruct(255, 255,255),
                new ColorTemperatureStruct(255, 255,255)
            }
        };

        public DEV_MOTION_INFO_TW()
        {
            this.Year = 2000;
            this.Month = 0x01;
            this.Week = 6;
            this.Day = 0x01;
            this.Hour = 0x00;
            this.Minute = 0;
            this.Second = 0;
            this.DayLightSavingTime = 0x00;
            this.ColorTemperatureOffset = 0;
            this.ColorScene = 0;
            // ColorScene was just set to 0, so this copies row 0: for example slot 1 gets hour 8,
            // minute 10 and temperature 80. The values are copied as ints, so later edits to these
            // arrays do not reach the static table.
            for (byte i = 0; i < 8; i++)
            {
                this.Change_Hour[i] = DEV_MOTION_INFO_TW.Default_ColorTemperature[this.ColorScene][i].Change_Hour;
                this.Change_Minute[i] = DEV_MOTION_INFO_TW.Default_ColorTemperature[this.ColorScene][i].Change_Minute;
                this.Change_Temperature[i] = DEV_MOTION_INFO_TW.Default_ColorTemperature[this.ColorScene][i].Change_Temperature;
            }

            // Row i of each BC_ array starts equal to Default_ColorTemperature[i]; for example
            // BC_Change_Hour[3][3] is 21, BC_Change_Minute[3][3] is 0 and
            // BC_Change_Temperature[3][3] is 54.
            for (byte i = 0; i < DEV_MOTION_INFO_TW.ColorSceneString.Length; i++)
            {
                for (byte j = 0; j < 8; j++)
                {
                    this.BC_Change_Hour[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Hour;
                    this.BC_Change_Minute[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Minute;
                    this.BC_Change_Temperature[i][j] = DEV_MOTION_INFO_TW.Default_ColorTemperature[i][j].Change_Temperature;
                }
            }
        }

        public static void GenerateString()
        {
            for (byte i = 0; i < DEV_MOTION_INFO_TW.DstString.Length; i++)
            {
                DEV_MOTION_INFO_TW.DstString[i] = DEV_MOTION_INFO_TW.DstString[i];
            }

            for (byte i = 0; i < DEV_MOTION_INFO_TW.ColorSceneString.Length; i++)
            {
                DEV_MOTION_INFO_TW.ColorSceneString[i] = DEV_MOTION_INFO_TW.ColorSceneString[i];
            }
        }
    }

    [Serializable]
    public class DEV_CG_CONVERTER_INFO
    {
        public static readonly byte FEATURE_0_10V_SUPPORTED = 0;

        public static readonly byte FEATURE_INTERNAL_PULLUP_SUPPORTED = 1;

        public static readonly byte FEATURE_DETECT_OUTPUT_FAULT_SUPPORTED = 2;

        public static readonly byte FEATURE_MAIN_RELAY_SUPPORTED = 3;

        public static readonly byte FEATURE_OUTPUT_LEVEL_BE_QUERIED_SUPPORTED = 4;

        public static readonly byte FEATURE_LINEAR_DIMCURVE_SUPPORTED = 5;

        public static readonly byte FEATURE_PHYSICAL_SEL_LAMP_LOSS_SUPPORTED = 6;

        public static readonly byte FEATURE_PHYSICAL_SEL_SUPPORTE = 7;

        public static readonly byte CONVERTER_STATUS_0_10V_ACTIVE = 0;

        public static readonly byte CONVERTER_STATUS_INTERNAL_PULLUP_ACTIVE = 1;

        public static readonly byte CONVERTER_STATUS_LINEAR_DIMCURVE_ACTIVE = 2;

        public static readonly byte CONVERTER_STATUS_UNUSE0 = 3;

        public static readonly byte CONVERTER_STATUS_UNUSE1 = 4;

        public static readonly byte CONVERTER_STATUS_UNUSE2 = 5;

        public static readonly byte CONVERTER_STATUS_UNUSE3 = 6;

        public static readonly byte CONVERTER_STATUS_UNUSE4 = 7;

        public byte Feature;

        public byte ConvertStatus;

        public byte PhysMinLev;

        public byte DimCurve;

        public DEV_CG_CONVERTER_INFO()
        {
            // 0xFF sets all eight bits, so ValBit on Feature reports true for every place 0 to 7
            // until another value is stored; ConvertStatus of 0 reports false for every place.
            this.Feature = 0xFF;
            this.ConvertStatus = 0;
            this.PhysMinLev = 0x01;
            this.DimCurve = 0x00;
        }

        /// <summary>
        /// This returns true when bit 'place' of 'var' is set. For example, var 0x05 gives true for
        /// place 0 and place 2. Valid places are 0 to 7, which are the FEATURE_ and
        /// CONVERTER_STATUS_ constants above.
        /// </summary>
        private bool ValBit(byte var, byte place)
        {
            // The shift is done on int, so for a place of 8 to 31 the mask lies outside a byte's
            // bits and the result is false; C# uses only the low five bits of the shift count, so
            // a place of 33 would test bit 1.
            if ((var & (0x01 << place)) > 0)
            {
                return true;
            }

            return false;
        }
    }
    [Serializable]
    public class DEV_CG_BRANELIX_EMLIGHT_INFO {
        public static string[] LedStripesString = { "Front LED", "Back LED", "Front And Back LED" };
        public byte LedStripes;        
        public DEV_CG_BRANELIX_EMLIGHT_INFO()
        {
            this.LedStripes = 0x00;            
        }

        /// <summary>
        /// Translates the three labels under keys EmLedStripes0 to EmLedStripes2, overwriting them
        /// in place as the other GenerateString methods do.
        /// </summary>
        public static void GenerateString()
        {
            for (byte i = 0; i < LedStripesString.Length; i++)
            {
                DEV_CG_BRANELIX_EMLIGHT_INFO.LedStripesString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("EmLedStripes{0}", i), DEV_CG_BRANELIX_EMLIGHT_INFO.LedStripesString[i]);
            }
        }
    }
    [Serializable]
    public class DEV_CG_LED_MODULE_INFO
    {
        /// <summary>
        /// The FEATURE_ values run 0 to 7, the eight bit places of a byte.
        /// </summary>
        public static readonly byte FEATURE_SHORT_CIRCUIT_DETECT_SUPPORTED = 0;

        public static readonly byte FEATURE_OPEN_CIRCUIT_DETECT_SUPPORTED = 1;

        public static readonly byte FEATURE_LOAD_DECRESE_SUPPORTED = 2;

        public static readonly byte FEATURE_LOAD_INCRESE_SUPPORTED = 3;

        public static readonly byte FEATURE_CURRENT_PROTECTOR_SUPPORTED = 4;

        public static readonly byte FEATURE_THERMAL_SHUTDOWN_SUPPORTED = 5;

        public static readonly byte FEATURE_THERMAL_LEVREDUCE_SUPPORTED = 6;

        public static readonly byte FEATURE_PHYSICAL_SEL_SUPPORTED = 7;

        public byte Feature;

        public byte RefRunning;

        public byte GearType;

        public byte MinFastFadeTime;

        public byte DimCurve;

        public byte CpEnable;

        public byte FastFadeTime;

        public DEV_CG_LED_MODULE_INFO()
        {
            // 0xFF sets all eight bits, so every FEATURE_ place reads as set until another value
            // is stored; the other fields start at zero.
            this.Feature = 0xFF;
            this.RefRunning = 0x00;
            this.GearType = 0x00;
            this.MinFastFadeTime = 0x00;
            this.DimCurve = 0x00;
            this.CpEnable = 0x00;
            this.FastFadeTime = 0x00;
        }
    }

    [Serializable]
    public class DEV_CG_SWITCH_INFO
    {
        public static readonly byte FEATURE_LOAD_ERROR_SUPPORTED = 0;

        public static readonly byte FEATURE_UNUSED0 = 1;

        public static readonly byte FEATURE_UNUSED1 = 2;

        public static readonly byte FEATURE_ADJUST_THRESHOLD_SUPPORTED = 3;

        public static readonly byte FEATURE_ADJUST_HOLDOFF_SUPPORTED = 4;

        public static readonly byte FEATURE_UNUSED2 = 5;

        public static readonly byte FEATURE_REF_SYSPOWER_SUPPORTED = 6;

        public static readonly byte FEATURE_PHYSICAL_SEL_SUPPORTED = 7;

        /// <summary>
        /// Five labels, translated under keys SwOperateMode0 to SwOperateMode4.
        /// </summary>
        public static string[] OperateModeString =
            { "Lamp Mode", "Cut Off Mode", "HAVC Mode", "Impulse Mode", "Alarm Mode" };

        public static string[] PowerOnBehaviorString = { "No Action", "On", "Off" };

        public static string[] CurrentMeasurementString = { "Deactivated", "Fixed", "Adaptive" };

        public static string[] CommandTypeString = { "Standard", "BRANELIX", "Standard & BRANELIX" };

        public byte Feature;

        public byte RefRunning;

        public byte GearType;

        public byte UpOnThreshold;

        public byte UpOffThreshold;

        public byte DownOnThreshold;

        public byte DownOffThreshold;

        public byte ErrorHoldOffTime;

        public byte OperationMode;

        public Int32 TargetAddress;

        public byte CommandType;

        public byte Repeat;

        public byte DelayOn;

        public Int32 FollowUpTime;

        public byte PowerDown;

        public byte CurrentFeedback;

        public Int32 AvgCurrent;

        public byte CurrentHyster;

        public DEV_CG_SWITCH_INFO()
        {
            // As in the other device records, Feature starts at 0xFF with all eight bits set.
            // FollowUpTime, TargetAddress and AvgCurrent are Int32; the other fields are bytes.
            this.Feature = 0xFF;
            this.RefRunning = 0x00;
            this.GearType = 0x00;
            this.UpOnThreshold = 0x01;
            this.UpOffThreshold = 101;
            this.DownOnThreshold = 101;
            this.DownOffThreshold = 0x00;
            this.ErrorHoldOffTime = 0x00;
            this.OperationMode = 0x00;
            this.TargetAddress = 0;
            this.CommandType = 0x00;
            this.Repeat = 0x00;
            this.DelayOn = 0x00;
            this.FollowUpTime = 30;
            this.CurrentFeedback = 0x00;
            this.PowerDown = 0x02;
            this.AvgCurrent = 0x00;
            this.CurrentHyster = 0x00;
        }

        /// <summary>
        /// PowerOnBehaviorString borrows the MsPowerOnBehavior keys of DEV_MOTION_INFO_MASTER,
        /// while the other three arrays use keys with an Sw prefix. Each array is overwritten in
        /// place, so its current text is what gets passed to Get.
        /// </summary>
        public static void GenerateString()
        {
            for (byte i = 0; i < DEV_CG_SWITCH_INFO.OperateModeString.Length; i++)
            {
                DEV_CG_SWITCH_INFO.OperateModeString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("SwOperateMode{0}", i), DEV_CG_SWITCH_INFO.OperateModeString[i]);
            }

            for (byte i = 0; i < DEV_CG_SWITCH_INFO.PowerOnBehaviorString.Length; i++)
            {
                DEV_CG_SWITCH_INFO.PowerOnBehaviorString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsPowerOnBehavior{0}", i), DEV_CG_SWITCH_INFO.PowerOnBehaviorString[i]);
            }

            for (byte i = 0; i < DEV_CG_SWITCH_INFO.CommandTypeString.Length; i++)
            {
                DEV_CG_SWITCH_INFO.CommandTypeString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("SwCommandType{0}", i), DEV_CG_SWITCH_INFO.CommandTypeString[i]);
            }

            for (byte i = 0; i < DEV_CG_SWITCH_INFO.CurrentMeasurementString.Length; i++)
            {
                DEV_CG_SWITCH_INFO.CurrentMeasurementString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("SwCurrentMeasurement{0}", i), DEV_CG_SWITCH_INFO.CurrentMeasurementString[i]);
            }
        }
    }

    [Serializable]
    public class DEV_CG_EMLIGHT_INFO
    {
        /// <summary>
        /// The FTE_, EMSTATUS_, EMMODE_ and FL_ groups each run 0 to 7 and line up by index with
        /// FeatureString, StatusString, ModeString and FailureStatusString; for example
        /// FeatureString[FTE_HW_INHIBIT_SUPPORT], index 5, is Hardware Inhibit Supported before
        /// translation.
        /// </summary>
        public static readonly byte FTE_INTERGAL_CG = 0;

        public static readonly byte FTE_MAINTAIN_CG = 1;

        public static readonly byte FTE_SWITCH_MAINTAIN_CG = 2;

        public static readonly byte FTE_AUTO_TEST_CAPABILITY = 3;

        public static readonly byte FTE_ADJUSTABLE_EM_LEVEL = 4;

        public static readonly byte FTE_HW_INHIBIT_SUPPORT = 5;

        public static readonly byte FTE_PHYS_SEL_SUPPORT = 6;

        public static readonly byte FTE_RELIGHT_INREST_SUPPORT = 7;

        public static string[] FeatureString =
            {
                "Internal CG", 
                "Maintain CG Supported", 
                "Switch Maintain CG Supported", 
                "Auto Test Capability Supported", 
                "Adjustable Level Supported",
                "Hardware Inhibit Supported", 
                "Phys Select Supported", 
                "Relight Inrest Supported"
            };

        /// <summary>
        /// GenerateString does not write FeatureDefaultString, StatusStringDefault,
        /// ModeStringDefault or FailureStatusStringDefault, so these keep the declared English
        /// after the main arrays are translated.
        /// </summary>
        public static string[] FeatureDefaultString =
            {
                "Internal CG", 
                "Maintain CG Supported", 
                "Switch Maintain CG Supported", 
                "Auto Test Capability Supported", 
                "Adjustable Level Supported",
                "Hardware Inhibit Supported", 
                "Phys Select Supported", 
                "Relight Inrest Supported"
            };

        public static readonly byte EMSTATUS_INHIBIT_MODE = 0;

        public static readonly byte EMSTATUS_FT_DONE_VALID = 1;

        public static readonly byte EMSTATUS_DT_DONE_VALID = 2;

        public static readonly byte EMSTATUS_BATTERY_FULLY_CHARGED = 3;

        public static readonly byte EMSTATUS_FT_PENDING = 4;

        public static readonly byte EMSTATUS_DT_PENDING = 5;

        public static readonly byte EMSTATUS_INDENDIFY_ACTIVE = 6;

        public static readonly byte EMSTATUS_PHYS_SEL = 7;

        public static string[] StatusString =
            {
                "INHIBIT MODE", 
                "FT DONE VALID", 
                "DT DONE VALID",
                "BATTERY FULLY CHARGED", 
                "FT PENDING", 
                "DT PENDING", 
                "IDENTIFY ACTIVE",
                "PHYS SELECTED"
            };

        public static string[] StatusStringDefault =
            {
                "INHIBIT MODE", 
                "FT DONE VALID",
                "DT DONE VALID",
                "BATTERY FULLY CHARGED",
                "FT PENDING",
                "DT PENDING", 
                "IDENTIFY ACTIVE",
                "PHYS SELECTED"
            };

        public static readonly byte EMMODE_REST_ACTIVE = 0;

        public static readonly byte EMMODE_NORMAL_ACTIVE = 1;

        public static readonly byte EMMODE_EMERGENCY_ACTIVE = 2;

        public static readonly byte EMMODE_EX_EMERGENCY_ACTIVE = 3;

        public static readonly byte EMMODE_FT_IN_PROCESS = 4;

        public static readonly byte EMMODE_DT_IN_PROCESS = 5;

        public static readonly byte EMMODE_HW_INHIBIT_ACTIVE = 6;

        public static readonly byte EMMODE_HW_SWITCH_ON = 7;

        public static string[] ModeString =
            {
                "Rest Active", 
                "Normal Active",
                "Emergency Active", 
                "Extend Emergency Active",
                "FT In Process", 
                "DT In Process", 
                "Hardware Inhibit Active",
                "Hardware Switch On"
            };

        public static string[] ModeStringDefault =
            {
                "Rest Active", 
                "Normal Active", 
                "Emergency Active",
                "Extend Emergency Active",
                "FT In Process", 
                "DT In Process", 
                "Hardware Inhibit Active",
                "Hardware Switch On"
            };

        public static readonly byte FL_CIRCUIT_FAILURE = 0;

        public static readonly byte FL_BATTERY_DURATION_FAILURE = 1;

        public static readonly byte FL_BATTERY_FAILURE = 2;

        public static readonly byte FL_LAMP_FAILURE = 3;

        public static readonly byte FL_FT_DELAY_EXCEED = 4;

        public static readonly byte FL_DT_DELAY_EXCEED = 5;

        public static readonly byte FL_FT_FAILED = 6;

        public static readonly byte FL_DT_FAILED = 7;

        public static string[] FailureStatusString =
            {
                "Circuit Failure", 
                "Battery Duration Failure",
                "Battery Failure", 
                "Lamp Failure", 
                "FT Delay Exceed",
                "DT Delay Exceed",
                "FT Failed", 
                "DT Failed"
            };

        public static string[] FailureStatusStringDefault =
            {
                "Circuit Failure", 
                "Battery Duration Failure", 
                "Battery Failure",
                "Lamp Failure", 
                "FT Delay Exceed", 
                "DT Delay Exceed",
                "FT Failed",
                "DT Failed"
            };

        public byte Feature;

        public byte Mode;

        public byte Status;

        public byte FailureStatus;

        public byte MaxLevel;

        public byte MinLevel;

        public byte Level;

        public byte TestTimeOut;

        public byte ProlongTime;

        public byte FtDelayTime;

        public byte DtDelayTime;

        public byte FtInterval;

        public byte DtInterval;

        public byte EmergencyTime;

        public byte TotalOpTime;

        public byte ChargeLevel;

        public byte DtResult;

        public DEV_CG_EMLIGHT_INFO()
        {
            this.Feature = 0xFF;
            this.Mode = 0x00;
            this.Status = 0x00;
            this.FailureStatus = 0x00;
            // 0x64 is 100 decimal, so MaxLevel and Level both start at 100 while MinLevel starts
            // at 1.
            this.MaxLevel = 0x64;
            this.MinLevel = 0x01;
            this.Level = 0x64;
            this.TestTimeOut = 0x00;
            this.ProlongTime = 0x00;
            this.FtDelayTime = 0x00;
            this.DtDelayTime = 0x00;
            this.FtInterval = 7;
            this.DtInterval = 52;
            this.EmergencyTime = 0x00;
            this.TotalOpTime = 0x00;
            this.ChargeLevel = 0x00;
            this.DtResult = 0x00;
        }

        public static void GenerateString()
        {
            // One loop handles all four label arrays with a literal bound of 8. Each array needs
            // at least eight entries or the loop throws, and any entry past index 7 would not be
            // translated.
            for (byte i = 0; i < 8; i++)
            {
                DEV_CG_EMLIGHT_INFO.FeatureString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("EmFeature{0}", i), DEV_CG_EMLIGHT_INFO.FeatureString[i]);
                DEV_CG_EMLIGHT_INFO.StatusString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("EmStatus{0}", i), DEV_CG_EMLIGHT_INFO.StatusString[i]);
                DEV_CG_EMLIGHT_INFO.ModeString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("EmMode{0}", i), DEV_CG_EMLIGHT_INFO.ModeString[i]);
                DEV_CG_EMLIGHT_INFO.FailureStatusString[i] = LanguageSwitch.XmlLangDictionary.Get(String.Format("EmFailure{0}", i), DEV_CG_EMLIGHT_INFO.FailureStatusString[i]);
            }
        }
    }

    /// <summary>
    /// Each table holds one entry per short address, 64 in all, every entry filled at start.
    /// </summary>
    public static class DaliInfo
    {
        /// <summary>
        /// Each initializer calls NewDevInfo separately, so the four tables are distinct arrays
        /// holding distinct DEV_INFO objects, and changing an entry in one does not change the
        /// others. The public setters let a caller replace a whole table at once.
        /// </summary>
        public static DEV_INFO[] DevInfo { get; set; } = NewDevInfo();

        public static DEV_INFO[] DevInfoBackUp { get; set; } = NewDevInfo();

        public static DEV_INFO[] DevInfoWriteBackUp { get; set; } = NewDevInfo();

        public static DEV_INFO[] DevInfoCache { get; set; } = NewDevInfo();

        /// <summary>
        /// Builds one table whose length comes from Constant.CONST_DALI_MAX_ECG_NUM, so valid
        /// indexes run from 0 to that value minus one.
        /// </summary>
        private static DEV_INFO[] NewDevInfo()
        {
            var devInfo = new DEV_INFO[Constant.CONST_DALI_MAX_ECG_NUM];
            for (var i = 0; i < devInfo.Length; i++)
            {
                devInfo[i] = new DEV_INFO();
            }

            return devInfo;
        }
    }
}
