/*
 * Stores one motion sensor's settings in byte fields with constructor defaults, plus static label
 * tables for showing them. GenerateString rewrites the tables in place from XmlLangDictionary,
 * using each current entry as the fallback. It should therefore run after the wanted language's
 * file is loaded; a later language whose file lacks a key keeps the earlier language's text.
 */
using System;

namespace System.IO.DaliInfo
{
    [Serializable]
    public class DEV_MOTION_INFO_SLAVE
    {
        public DEV_MOTION_INFO_SLAVE()
        {
            this.OperationMode = 0x00;  //Motion Sensor
            this.MotionCycleMinute = 0x00;
            // 0x0A is decimal 10; 0x05 below is 5.
            this.MotionCycleSecond = 0x0A;
            this.LuxCycleMinute = 0x00;
            this.LuxCycleSecond = 0x05;
            this.LuxMode = 0x00; //Periodically Mode
            this.LuxThreshold = 20;
            // 0x10 is 16, which lines up with the last TargetAddressString entry after the 16
            // group entries.
            this.TargetAddress = 0x10; //Broadcast
            this.MotionSensitivity = 0x00;
            // These loops write into arrays sized by the field initializers, which run before this
            // body. The bounds 4 and 2 must match those sizes.
            for (int index = 0; index < 4; index++)
            {
                this.MotionMultiSensitivity[index] = 0xFF;
            }
            this.ReflectionFactor = 0x00;
            for (int index = 0; index < 2; index++)
            {
                this.CalibrationFactor[index] = 0xFF;
            }
            this.BRANELIXMotionSend = 0x01;
            this.InternalWeight = 0x00;
            this.LedIndication = 0x00;
        }

        public byte OperationMode;

        public byte MotionCycleMinute;

        public byte MotionCycleSecond;

        public byte LuxMode;

        public byte LuxCycleMinute;

        public byte LuxCycleSecond;

        /// <summary>
        /// The only int among these settings; the others are bytes.
        /// </summary>
        public int LuxThreshold;

        public byte TargetAddress;

        public byte MotionSensitivity;

        public byte[] MotionMultiSensitivity = new byte[4];  //Notice:Four-Byte

        public byte ReflectionFactor;

        public byte[] CalibrationFactor = new byte[2];  //Notice:Two-Byte

        public byte BRANELIXMotionSend;

        public byte InternalWeight;

        public byte LedIndication;


        /// <summary>
        /// Entries are looked up by position; for example, SlaveModeString[2] uses the key
        /// MsSlaveMode2, so reordering an array changes which text each entry gets.
        /// </summary>
        public static void GenerateString()
        {
            byte Index;

            //Target Address
            for (Index = 0; Index < (TargetAddressString.Length - 1); Index++)
            {
                // Builds "Group0", "Group1" and so on with no space, although the initial entries
                // are "Group 0".
                TargetAddressString[Index] = String.Format("{0}{1}", LanguageSwitch.XmlLangDictionary.Get("Group", "Group"), Index);
            }
            // The last entry starts as "BC" but becomes "BroadCast" when the key is missing.
            TargetAddressString[TargetAddressString.Length - 1] = LanguageSwitch.XmlLangDictionary.Get("BroadCast", "BroadCast");

            //Slave Mode
            for (Index = 0; Index < SlaveModeString.Length; Index++)
            {
                SlaveModeString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsSlaveMode{0}", Index), SlaveModeString[Index]);
            }

            //Lux Mode
            for (Index = 0; Index < LuxModeString.Length; Index++)
            {
                LuxModeString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsLuxMode{0}", Index), LuxModeString[Index]);
            }

            //Motion SensitivityString  
            for (Index = 0; Index < MotionSensitivityString.Length; Index++)
            {
                MotionSensitivityString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsMotionSensitivity{0}", Index), MotionSensitivityString[Index]);
            }

            //Reflection Factor
            for (Index = 0; Index < ReflectionFactorStringDca.Length; Index++)
            {
                ReflectionFactorStringDca[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsReflectionFactor{0}", Index), ReflectionFactorStringDca[Index]);
            }

            //Former Motion Sensitivity
            for (Index = 0; Index < FormerMotionSensitivityString.Length; Index++)
            {
                // This reuses the MsMotionSensitivity keys of the four-entry table, so its three
                // entries get the same texts as the first three there.
                FormerMotionSensitivityString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("MsMotionSensitivity{0}", Index), FormerMotionSensitivityString[Index]);
            }
        }

        public static string[] TargetAddressString =
        {
            "Group 0",
            "Group 1",
            "Group 2",
            "Group 3",
            "Group 4",
            "Group 5",
            "Group 6",
            "Group 7",
            "Group 8",
            "Group 9",
            "Group 10",
            "Group 11",
            "Group 12",
            "Group 13",
            "Group 14",
            "Group 15",
            "BC",
        };



        public static string[] SlaveModeString =
        {
            "Motion Sensor",
            "Light Sensor",
            "Motion & Light Sensor",
        };

        public static string[] LuxModeString =
        {
            "Periodically",
            "Threshold",
        };

        public static string[] FormerMotionSensitivityString =
        {
            "High",
            "Middle",
            "Low",
        };

        public static string[] MotionSensitivityString =
        {
            "High",
            "Middle",
            "Low",
            "Off",
        };

        /// <summary>
        /// GenerateString does not change this table or InternalWeightString, so both stay as
        /// written.
        /// </summary>
        public static string[] ReflectionFactorString =
        {
            "1",
            "1/2",
            "1/3",
            "1/4",
            "1/5",
        };

        public static string[] ReflectionFactorStringDca =
        {
            "Very Bright",
            "Bright",
            "Medium",
            "Dark",
            "Very Dark",
        };

        public static string[] InternalWeightString =
        {
            "0",
            "0.1",
            "0.2",
            "0.3",
            "0.4",
            "0.5",
            "0.6",
            "0.7",
            "0.8",
            "0.9",
            "1",
        };
    }
}
