/*
 * Holds the settings of a panel of eight buttons, one DEV_PB_PARTIAL_INFO per button, and formats
 * their targets and scenes as comma-separated labels. DEV_PB_PARTIAL_INFO keeps one button's byte
 * settings, along with static label tables whose order follows the value lists in its field
 * comments. Its GenerateString rewrites those tables in place from XmlLangDictionary, using each
 * entry's current text as the fallback. It therefore needs the translation file loaded first, and
 * where a key is missing it keeps the previous language's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.IO.DaliInfo
{
    [Serializable]
    public class DEV_BRANELIX_PB_INFO
    {
        public DEV_BRANELIX_PB_INFO()
        {
            this.PbLedActive = 1;

            this.PowerLedActive = 1;

            // Instance field initializers run before this body, so PB already has PBNum empty
            // slots for this loop to fill.
            for (byte index = 0; index < PBNum; index++)
            {
                this.PB[index] = new DEV_PB_PARTIAL_INFO();
            }
        }
        /// <summary>
        /// PB's length and every loop in this class read this value; being static, it is shared by
        /// all instances.
        /// </summary>
        public static byte PBNum = 8;

        public byte PbLedActive;

        public byte PowerLedActive;

        public DEV_PB_PARTIAL_INFO[] PB = new DEV_PB_PARTIAL_INFO[PBNum];

        /// <summary>
        /// With the defaults every button targets 0x10, which gives "BC,BC,BC,BC,BC,BC,BC,BC";
        /// targets 0, 3 and 16 on the first three buttons would start "0,3,BC".
        /// </summary>
        public string GroupToString()
        {
            string Result = "*";

            byte Index;

            List<string> ResultList = new List<string>();

            for (Index = 0; Index < PBNum; Index++)
            {
             
                if (this.PB[Index].TargetAddress < 16)
                {

                    ResultList.Add((this.PB[Index].TargetAddress).ToString());

                }
                else
                {

                    ResultList.Add("BC");
                }
            }

            // This holds whenever PBNum is above zero, so "*" comes back only for an empty panel.
            if (ResultList.Count > 0)
            {

                Result = string.Join(",", ResultList);
            }

            return Result;
        }

        public string SceneToString()
        {
            string Result = "*";

            byte Index;

            List<string> ResultList = new List<string>();

            for (Index = 0; Index < PBNum; Index++)
            {

                // Scenes are shown one-based: a stored 0 appears as "1" and 15 as "16", so the
                // defaults give "1,1,1,1,1,1,1,1".
                ResultList.Add((this.PB[Index].SceneNumber + 1).ToString());
                
            }

            if (ResultList.Count > 0)
            {

                Result = string.Join(",", ResultList);
            }

            return Result;
        }
    }

    /// <summary>
    /// Settings of a single button; the constructor fills in the defaults.
    /// </summary>
    [Serializable]
    public class DEV_PB_PARTIAL_INFO
    {
        public DEV_PB_PARTIAL_INFO()
        {
            this.FunctionActive = 0x01;

            this.CommandByShort = 0x00;

            this.CommandByLong = 0x00;

            // 0x10 is decimal 16, the broadcast value.
            this.TargetAddress = 0x10;

            this.PowerOn = 0x00;

            this.SceneNumber = 0x00;

            this.FollowUpActive = 0x00;

            this.FollowUpTimeMinute = 0x00;

            // 0x1E is decimal 30; with the minute field at 0, the default follow-up time is 30
            // seconds.
            this.FollowUpTimeSecond = 0x1E;

            this.LongPressDuration = 0x00;

            this.DapcValue = 0x64;

            this.ControlType = 0x00;  //IsToggleButton:false
            
            this.DimSpeed = 0x00; //fast

            // Value 1 lines up with "0.7s" in TransientTimeString.
            this.TransientTime = 0x01;

            this.LedBehavior = 0x01;

            this.Lockable = 0x00;
        }

        public byte FunctionActive;  //0x00=Deactivate function ,0x01=Activate function

        public byte CommandByShort;   //Press by Short

        public byte CommandByLong;  //Press by Long

        public byte TargetAddress;  // 0=Group 0,1=Group 1, etc., 16=Broadcast

        public byte PowerOn;  //0=NoAction，1=Off，2=MaximumLevel

        public byte SceneNumber; //0=Scene 0 ,1=Scene 1,.....15=Scene 15

        public byte FollowUpActive;  //0=Deactivate ,1=Activate

        public byte FollowUpTimeMinute;

        public byte FollowUpTimeSecond;

        public byte LongPressDuration;  //0=500ms,1=600ms,2=800ms,3=1s,4=1.2s,5=1.5s,6=2s,7=3s

        public byte DapcValue;

        public byte ControlType; //0=PushButton,1=Switch

        public byte DimSpeed;  //0=Fast,1=Medium,2=Slow

        public byte TransientTime; //0=Disable,1=0.7s,2=1s,3=1.4s,4=2s,5=2.8s,6=4s,7=5.7s,8=8s,9=11.3s,10=16s,11=22.6s,12=32s,13=45.3s,14=64s,15=90.5s

        public byte LedBehavior; //0=Off,1=On,2=Live Status

        public byte Lockable; //0=Non-lockable,1=Lockable
        /// <summary>
        /// Keys are built from a prefix and the position; for example, ShortPressString[4] is
        /// looked up as PbShortPress4, so reordering an array changes which translation each entry
        /// gets. LongPressDurationString is left alone, and only entry 0 of TransientTimeString is
        /// translated.
        /// </summary>
        public static void GenerateString()
        {
            byte Index;

            //Target Address
            for (Index = 0; Index < (TargetAddressString.Length - 1); Index++)
            {
                // Produces "Group0" to "Group15" with no space, unlike the initial "Group 0". The
                // loop stops one short so that the last slot is set below.
                TargetAddressString[Index] = String.Format("{0}{1}", LanguageSwitch.XmlLangDictionary.Get("Group", "Group"), Index);
            }
            // When the key is missing, slot 16 becomes "BroadCast" rather than the initial
            // "Broadcast".
            TargetAddressString[TargetAddressString.Length - 1] = LanguageSwitch.XmlLangDictionary.Get("BroadCast", "BroadCast");

            //Panel Type
            for (Index = 0; Index < ControlTypeString.Length; Index++)
            {
                ControlTypeString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("PbControlType{0}", Index), ControlTypeString[Index]);
            }

            //Former Short Press
            for (Index = 0; Index < FormerShortPressString.Length; Index++)
            {
                FormerShortPressString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("PbFormerShortPress{0}", Index), FormerShortPressString[Index]);
            }

            //Former Long Press
            for (Index = 0; Index < FormerLongPressString.Length; Index++)
            {
                FormerLongPressString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("PbFormerLongPress{0}", Index), FormerLongPressString[Index]);
            }

            //Short Press
            for (Index = 0; Index < ShortPressString.Length; Index++)
            {
                ShortPressString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("PbShortPress{0}", Index), ShortPressString[Index]);
            }

            //Long Press
            for (Index = 0; Index < LongPressString.Length; Index++)
            {
                LongPressString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("PbLongPress{0}", Index), LongPressString[Index]);
            }

            //Power On Behavior
            for (Index = 0; Index < PowerOnBehaviorString.Length; Index++)
            {
                // This prefix is PowerOnBehavior, without the Pb used by the neighbouring keys.
                PowerOnBehaviorString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("PowerOnBehavior{0}", Index), PowerOnBehaviorString[Index]);
            }


            //Scene Number
            for (Index = 0; Index < SceneNumberString.Length; Index++)
            {
                // String plus byte appends the number, giving for example "Scene3".
                SceneNumberString[Index] = LanguageSwitch.XmlLangDictionary.Get("Scene", "Scene") + Index;
            }

            //Long Press Dimming Speed
            for (Index = 0; Index < DimSpeedString.Length; Index++)
            {
                // Keys here run from RegulateSpeed0 to RegulateSpeed2.
                DimSpeedString[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("RegulateSpeed{0}", Index), DimSpeedString[Index]);
            }

            //Transient(Cross-Fade) Time
            TransientTimeString[0] = LanguageSwitch.XmlLangDictionary.Get("Disable", TransientTimeString[0]);

            //LedBehavior
            for (Index = 0; Index < PbLedBehavior.Length; Index++)
            {
                PbLedBehavior[Index] = LanguageSwitch.XmlLangDictionary.Get(String.Format("PbLedBehavior{0}", Index), PbLedBehavior[Index]);
            }
        }

        /// <summary>
        /// 17 entries: groups 0 to 15, then broadcast at index 16.
        /// </summary>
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
            "Broadcast"
        };  //16=Broadcast

        public static string[] ControlTypeString =
        {
            "Push Button",
            "Switch",
        };

        /// <summary>
        /// Eleven entries with "None" last. ShortPressString has fifteen, so the same position can
        /// name different commands; index 2 is "Recall Max Level" here and "Off" there.
        /// </summary>
        public static string[] FormerShortPressString =
        {
            "Toggle(Max/Off)",  //Former
            "Off",  //Former
            "Recall Max Level",  //Former
            "Goto Scene",  //Former
            "Toggle(Scene/Off)",  //Former
            "DAPC",  //Former
            "Toggle(DAPC/Off)",  //Former
            "BRANELIX Lock",  //Former
            "BRANELIX Unlock",  //Former
            "BRANELIX Central Off",  //Former
            "None",
        };

        /// <summary>
        /// Fifteen entries, translated with PbShortPress0 to PbShortPress14.
        /// </summary>
        public static string[] ShortPressString =
        {
            "Toggle(Max/Off)",
            "Toggle(Max/Soft Off)",
            "Off",  //Former
            "Recall Max Level",  //Former
            "Goto Scene",  //Former
            "Toggle(Scene/Off)",  //Former
            "Toggle(Scene/Soft Off)",
            "DAPC",  //Former
            "Toggle(DAPC/Off)",  //Former
            "Toggle(DAPC/Soft Off)",
            "BRANELIX Lock",  //Former
            "BRANELIX Unlock",  //Former
            "Toggle(BRANELIX Lock/Unlock)",
            "BRANELIX Central Off",
            "None",
        };

        /// <summary>
        /// Eleven entries, translated with PbFormerLongPress0 to PbFormerLongPress10.
        /// </summary>
        public static string[] FormerLongPressString =
        {
            "Toggle(Up/Down)",  //Former
            "Step Up",  //Former
            "Step Down",  //Former
            "Goto Scene",  //Former
            "Toggle(Scene/Off)",  //Former
            "DAPC",  //Former
            "Toggle(DAPC/Off)",  //Former
            "BRANELIX Lock",  //Former
            "BRANELIX Unlock",  //Former
            "BRANELIX Central Off",  //Former
            "None",
        };

        /// <summary>
        /// Seventeen entries; index 0 here is "Toggle(DAPC Up/Down)", while the former table starts
        /// with "Toggle(Up/Down)".
        /// </summary>
        public static string[] LongPressString =
        {
            "Toggle(DAPC Up/Down)",
            "DAPC Up",
            "DAPC Down",
            "Toggle(Step Up/Down)",
            "Step Up",  //Former
            "Step Down",  //Former
            "Goto Scene",  //Former
            "Toggle(Scene/Off)",  //Former
            "Toggle(Scene/Soft Off)",
            "DAPC",  //Former
            "Toggle(DAPC/Off)",  //Former
            "Toggle(DAPC/Soft Off)",
            "BRANELIX Lock",  //Former
            "BRANELIX Unlock",  //Former
            "Toggle(BRANELIX Lock/Unlock)",
            "BRANELIX Central Off",
            "None",
        };

        /// <summary>
        /// Eight entries in the order of the LongPressDuration values; GenerateString does not
        /// change them.
        /// </summary>
        public static string[] LongPressDurationString =
        {
            "500ms",
            "600ms",
            "800ms",
            "1s",
            "1.2s",
            "1.5s",
            "2s",
            "3s",
        };


        /// <summary>
        /// Positions 0 to 2 line up with the PowerOn values and use the keys PowerOnBehavior0 to
        /// PowerOnBehavior2.
        /// </summary>
        public static string[] PowerOnBehaviorString =
        {
            "No Action",
            "Off",
            "Maximum Level"
        };

        /// <summary>
        /// Sixteen entries for scene values 0 to 15; GenerateString rebuilds them without the
        /// space.
        /// </summary>
        public static string[] SceneNumberString =
        {
            "Scene 0",
            "Scene 1",
            "Scene 2",
            "Scene 3",
            "Scene 4",
            "Scene 5",
            "Scene 6",
            "Scene 7",
            "Scene 8",
            "Scene 9",
            "Scene 10",
            "Scene 11",
            "Scene 12",
            "Scene 13",
            "Scene 14",
            "Scene 15",
        };

        /// <summary>
        /// Three entries for DimSpeed values 0 to 2.
        /// </summary>
        public static string[] DimSpeedString =
        {
            "Fast",
            "Medium",
            "Slow"
        };
        /// <summary>
        /// Sixteen entries for TransientTime values 0 to 15. Only "Disable" is translated, using
        /// the key Disable, and the durations stay as written.
        /// </summary>
        public static string[] TransientTimeString =
        {
            "Disable",
            "0.7s",
            "1.0s",
            "1.4s",
            "2.0s",
            "2.8s",
            "4.0s",
            "5.7s",
            "8.0s",
            "11.3s",
            "16.0s",
            "22.6s",
            "32.0s",
            "45.3s",
            "64.0s",
            "90.5s"
        };

        /// <summary>
        /// Three entries for LedBehavior values 0 to 2, translated with the PbLedBehavior keys.
        /// </summary>
        public static string[] PbLedBehavior =
        {
            "Off",
            "On",
            "Live Status",
        };
    }
}
