/*
 * Holds the display texts the application shows, as public static string fields on a single class
 * with no methods. Unit symbols and a few markers are plain literals. Most other texts come from
 * calling LanguageSwitch.XmlLangDictionary.Get with a name and an English text. All field
 * initializers run once, in textual order, when the type is initialized, and each field keeps that
 * value until something assigns it again.
 */
using System;



namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// With no access modifier the class is internal to its assembly. It is not declared static, so
    /// it can be instantiated, but every member is static and an instance carries no state of its
    /// own.
    /// </summary>
    class ConstantString
    {
        /// <summary>
        /// These fields, down to TextCrAddress, are fixed literals except TextUnknown. They never
        /// pass through the lookup, so they read the same whatever Get would return.
        /// </summary>
        public static string TextStar = "*";
        public static string TextMillisecond = "ms";
        public static string TextSecond = "s";
        public static string TextMinute = "min";
        /// <summary>
        /// This value holds a count and a unit together, unlike TextMinute, which holds only the
        /// unit.
        /// </summary>
        public static string TextQuarterHour = "15 min";
        public static string TextDay = "day";
        public static string TextPercent = "%";
        public static string TextKelvin = "K";
        public static string TextLux = "lux";
        public static string TextMask = "MASK";
        /// <summary>
        /// Unlike its neighbours, this value comes from the lookup. It is evaluated once during
        /// type initialization, so a later language change does not reach it unless the field is
        /// reassigned.
        /// </summary>
        public static string TextUnknown = LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown");
        public static string TextBroadCast = "BC";
        public static string TextSpeed = "step/s";
        /// <summary>
        /// The two spaces before the final letter are part of the value and survive any
        /// concatenation made with it. The same holds for TextCrAddress below.
        /// </summary>
        public static string TextEmAddress = "Emergency Light  A";
        public static string TextCrAddress = "Colorful Light  A";

        /// <summary>
        /// These four texts start with two spaces, so anything they are appended to stays separated
        /// from them. The ranges inside are text only: nothing in this class checks a value against
        /// them.
        /// </summary>
        public static string Text1hUnit = "  (1h unit 0-254)";
        public static string Text4hUnit = "  (4h unit 0-254)";
        public static string TextUnit = "  (0-254)";
        public static string Text2mUnit = "  (2min uint 0-255)";
        /// <summary>
        /// DISABLE is a literal and, like the unit texts above, does not go through the lookup.
        /// </summary>
        public static string TextDisable = "DISABLE";
        /// <summary>
        /// From here on nearly every field calls Get with two arguments, a name and an English
        /// text. If such a call throws while the type initializes, the exception surfaces as a
        /// TypeInitializationException, and every later access to any field of this class fails the
        /// same way.
        /// </summary>
        public static string TextProtectorSupport = LanguageSwitch.XmlLangDictionary.Get("ProtectorSupport", "Current Protector Supported");
        public static string TextProtectorNotSupport = LanguageSwitch.XmlLangDictionary.Get("ProtectorNotSupport", "Current Protector Not Support");
        public static string TextDimCurveSupport = LanguageSwitch.XmlLangDictionary.Get("DimCurveSupport", "Linear DimCurve Supported");
        public static string TextDimCurveNotSupport = LanguageSwitch.XmlLangDictionary.Get("DimCurveNotSupport", "Linear DimCurve Not Support");

        /// <summary>
        /// Each capability is a pair of fields, one worded as supported and one as not supported.
        /// The names given to Get differ only by Not, so adding a capability means adding both
        /// names and both fields.
        /// </summary>
        public static string TextInternalPullUpSupport = LanguageSwitch.XmlLangDictionary.Get("InternalPullUpSupport", "Internal PullUp Supported");
        public static string TextInternalPullUpNotSupport = LanguageSwitch.XmlLangDictionary.Get("InternalPullUpNotSupport", "Internal PullUp Not Support");

        public static string TextDc0_10VSupport = LanguageSwitch.XmlLangDictionary.Get("Dc0_10VSupport", "0-10V Mode Supported");
        public static string TextDc0_10VNotSupport = LanguageSwitch.XmlLangDictionary.Get("Dc0_10VNotSupport", "0-10V Mode Not Support");

        /// <summary>
        /// These device-kind texts are plain nouns with no leading spaces or trailing punctuation,
        /// unlike the Instance texts further down.
        /// </summary>
        public static string TextFluorescentLamp = LanguageSwitch.XmlLangDictionary.Get("FluorescentLamp", "Fluorescent Lamp");
        public static string TextEmLight = LanguageSwitch.XmlLangDictionary.Get("EmLight", "Emergency Light");
        public static string TextEmSwitchableMaintain = LanguageSwitch.XmlLangDictionary.Get("EmSwitchableMaintain", "Switchable Maintain Control Gear");
        public static string TextConverter = LanguageSwitch.XmlLangDictionary.Get("Converter", "Converter");
        public static string TextLedModule = LanguageSwitch.XmlLangDictionary.Get("LedModule", "LED Module");
        public static string TextSwitch = LanguageSwitch.XmlLangDictionary.Get("Switch", "Switch");
        public static string TextColorControl = LanguageSwitch.XmlLangDictionary.Get("ColorControl", "Color Control");
        public static string TextEmNoSwitchableMaintain = LanguageSwitch.XmlLangDictionary.Get("EmNoSwitchableMaintain", "No Switchable Maintain Control Gear");
        public static string TextSwAdjustableThresholdSupport = LanguageSwitch.XmlLangDictionary.Get("SwAdjustableThresholdSupport", "Adjustable Threshold Supported");
        public static string TextSwAdjustableThresholdNotSupport = LanguageSwitch.XmlLangDictionary.Get("SwAdjustableThresholdNotSupport", "Adjustable Threshold Not Support");
        /// <summary>
        /// The two press texts share one form, a short phrase with no separators around it.
        /// </summary>
        public static string TextShortPress = LanguageSwitch.XmlLangDictionary.Get("ShortPress", "Short Press");
        public static string TextLongPress = LanguageSwitch.XmlLangDictionary.Get("LongPress", "Long Press");
        /// <summary>
        /// The arrow is part of the English text, and the two values mirror each other: Off to On
        /// for PbClose, On to Off for PbOpen.
        /// </summary>
        public static string TextPbClose = LanguageSwitch.XmlLangDictionary.Get("PbClose", "Off --> On");
        public static string TextPbOpen = LanguageSwitch.XmlLangDictionary.Get("PbOpen", "On --> Off");
        public static string TextEmAdjustableLevelSupport = LanguageSwitch.XmlLangDictionary.Get("EmAdjustableLevelSupport", "Adjustable Level Supported");
        public static string TextEmAdjustableLevelNotSupport = LanguageSwitch.XmlLangDictionary.Get("EmAdjustableLevelNotSupport", "Adjustable Level Not Support");
        public static string TextEmAutoTestSupport = LanguageSwitch.XmlLangDictionary.Get("EmAutoTestSupport", "Auto Test Capability Supported");
        public static string TextEmAutoTestNotSupport = LanguageSwitch.XmlLangDictionary.Get("EmAutoTestNotSupport", "Auto Test Capability Not Support");
        /// <summary>
        /// These four texts end with a colon and no space, so a value appended directly, as in
        /// "Total Time:" plus "12", reads "Total Time:12".
        /// </summary>
        public static string TextEmTime = LanguageSwitch.XmlLangDictionary.Get("EmTime", "Emergency Time:");
        public static string TextEmTotalTime = LanguageSwitch.XmlLangDictionary.Get("EmTotalTime", "Total Time:");
        public static string TextEmBatteryLev = LanguageSwitch.XmlLangDictionary.Get("EmBatteryLev", "Battery Lev:");
        public static string TextEmDtResult = LanguageSwitch.XmlLangDictionary.Get("EmDtResult", "DT Result:");

        /// <summary>
        /// TcSetting has no trailing separator, while the two that follow end with a colon and a
        /// space.
        /// </summary>
        public static string TextTcSetting = LanguageSwitch.XmlLangDictionary.Get("TcSetting", "TC Setting");
        public static string TextTcPhysWarmest = LanguageSwitch.XmlLangDictionary.Get("TcPhysWarmest", "TC PhysWarmest: ");
        public static string TextTcPhysCoolest = LanguageSwitch.XmlLangDictionary.Get("TcPhysCoolest", "TC PhysCoolest: ");
        /// <summary>
        /// The runs of spaces between the letters and TC(K) are part of the text. Editing them
        /// changes how those columns sit relative to each other wherever the label is shown.
        /// </summary>
        public static string LabelCrType = LanguageSwitch.XmlLangDictionary.Get("LabelCrType", "R     G    B   W    A     F                       TC(K)");
        /// <summary>
        /// The TC pair ends with a semicolon and three spaces, while the RGBWAF pair ends with
        /// nothing. A TC text followed directly by an RGBWAF text therefore reads as "TC Capable;
        /// RGBWAF Capable".
        /// </summary>
        public static string TextTcCapable = LanguageSwitch.XmlLangDictionary.Get("TcCapable", "TC Capable;   ");
        public static string TextTcNotCapable = LanguageSwitch.XmlLangDictionary.Get("TcNotCapable", "TC Not Capable;   ");
        public static string TextRGBWAFCapable = LanguageSwitch.XmlLangDictionary.Get("RGBWAFCapable", "RGBWAF Capable");
        public static string TextRGBWAFNotCapable = LanguageSwitch.XmlLangDictionary.Get("RGBWAFNotCapable", "RGBWAF Not Capable");
        public static string TextChannelNum = LanguageSwitch.XmlLangDictionary.Get("ChannelNum", "Channel Num:");
        /// <summary>
        /// Every Instance text except InstanceNumber starts with two spaces, so each reads as
        /// indented when it is placed after other text.
        /// </summary>
        public static string TextInstanceNumber = LanguageSwitch.XmlLangDictionary.Get("InstanceNumber", "Instance Number");
        public static string TextInstancePushButton = LanguageSwitch.XmlLangDictionary.Get("InstancePushButton", "  Push Button");
        public static string TextInstanceSwitch = LanguageSwitch.XmlLangDictionary.Get("InstanceSwitch", "  Switch");
        public static string TextInstanceMotionSensor = LanguageSwitch.XmlLangDictionary.Get("InstanceMotionSensor", "  Motion Sensor");
        public static string TextInstanceLightSensor = LanguageSwitch.XmlLangDictionary.Get("InstanceLightSensor", "  Light Sensor");
        public static string TextInstanceColorSensor = LanguageSwitch.XmlLangDictionary.Get("InstanceColorSensor", "  Color Sensor");

        public static string TextMsLuxReduplication = LanguageSwitch.XmlLangDictionary.Get("MsLuxReduplication", "Brightness Reduplication!");

        /// <summary>
        /// TextError is a single word, separate from the numbered discovery and display messages
        /// that follow.
        /// </summary>
        public static string TextError = LanguageSwitch.XmlLangDictionary.Get("Error", "Error");
        /// <summary>
        /// The digit from 0 to 9 appears in both the field name and the name given to Get. Only
        /// these names link a digit to its message here, so a new message should keep the two in
        /// step.
        /// </summary>
        public static string TextDiscoveryError0 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError0", "Addressing Error Unknown");
        public static string TextDiscoveryError1 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError1", "Addressing Program Address Failed");
        public static string TextDiscoveryError2 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError2", "Dali Device Number Exceed Than 64");
        public static string TextDiscoveryError3 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError3", "Dali Device Not Existed");
        public static string TextDiscoveryError4 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError4", "Dali Address Conflict");
        public static string TextDiscoveryError5 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError5", "Addressing Compare Error");
        /// <summary>
        /// This is the only discovery message phrased as a question.
        /// </summary>
        public static string TextDiscoveryError6 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError6", "Dali Address Conflict, Repair?");
        public static string TextDiscoveryError7 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError7", "Addressing Compare Endless Loop");
        public static string TextDiscoveryError8 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError8", "Addressing Randomize Failed");
        public static string TextDiscoveryError9 = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError9", "Addressing Procedure Error");
        /// <summary>
        /// Both markers carry one space on each side, so they can be placed between other words
        /// without extra spacing.
        /// </summary>
        public static string TextExisted = LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ");
        public static string TextNew = LanguageSwitch.XmlLangDictionary.Get("New", " (New) ");

        /// <summary>
        /// The display messages from 0 to 6 are whole sentences with no closing punctuation, and
        /// they share the numbered naming of the discovery messages.
        /// </summary>
        public static string TextDisplayError0 = LanguageSwitch.XmlLangDictionary.Get("DisplayError0", "Can not enter replacement mode when addressing is active");
        public static string TextDisplayError1 = LanguageSwitch.XmlLangDictionary.Get("DisplayError1", "Current device list is empty");
        public static string TextDisplayError2 = LanguageSwitch.XmlLangDictionary.Get("DisplayError2", "Can not download device number to gateway when addressing is active");
        public static string TextDisplayError3 = LanguageSwitch.XmlLangDictionary.Get("DisplayError3", "Device number have been assigned to Dali devices more than twice");
        public static string TextDisplayError4 = LanguageSwitch.XmlLangDictionary.Get("DisplayError4", "Can not load Dali data when addressing is active");
        public static string TextDisplayError5 = LanguageSwitch.XmlLangDictionary.Get("DisplayError5", "Can not save Dali data when addressing is active");
        public static string TextDisplayError6 = LanguageSwitch.XmlLangDictionary.Get("DisplayError6", "Device Serial Number Does Not Match");

        /// <summary>
        /// These lamp and device kinds follow the same pattern as the kinds above: a plain noun
        /// with the same wording in name and English text.
        /// </summary>
        public static string TextDischargeLamp = LanguageSwitch.XmlLangDictionary.Get("DischargeLamp", "Discharge Lamp");
        public static string TextLowVoltageLamp = LanguageSwitch.XmlLangDictionary.Get("LowVoltageLamp", "LowVoltage Lamp");
        public static string TextIncandescentLamp = LanguageSwitch.XmlLangDictionary.Get("IncandescentLamp", "Incandescent Lamp");
        public static string TextSequencer = LanguageSwitch.XmlLangDictionary.Get("Sequencer", "Sequencer");
        public static string TextOpticalControl = LanguageSwitch.XmlLangDictionary.Get("OpticalControl", "Optical Control");
        /// <summary>
        /// From here the English texts are model names. They go through the same lookup, so each
        /// has its own name for Get like any other text.
        /// </summary>
        public static string TextPBMBLE = LanguageSwitch.XmlLangDictionary.Get("PBMBLE", "BRANELIX PBM-4W-BLE");
        public static string TextBranelixPushButton = LanguageSwitch.XmlLangDictionary.Get("BranelixPushButton", "BRANELIX Push button (noCD)");
        public static string TextBranelixMultiSensor = LanguageSwitch.XmlLangDictionary.Get("BranelixMultiSensor", "BRANELIX Multi-sensor (noCD)");
        public static string TextBranelixMultiSensorTw = LanguageSwitch.XmlLangDictionary.Get("BranelixMultiSensorTw", "BRANELIX TW Multi-sensor (noCD)");
        public static string TextBranelixDaa4gTw = LanguageSwitch.XmlLangDictionary.Get("BranelixDaa4gTw", "BRANELIX PD4-M-HCL");

        /// <summary>
        /// The fields whose names start with TextCd follow TextControlDevice. Several come as a
        /// plain form and a form ending in (BMS), each with a separate name for Get.
        /// </summary>
        public static string TextControlDevice = LanguageSwitch.XmlLangDictionary.Get("ControlDevice", "Control Device");
        public static string TextCdBranelixMultiSensor = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensor", "BRANELIX PD11-FLAT");
        public static string TextCdBranelixPb = LanguageSwitch.XmlLangDictionary.Get("CdBranelixPb", "BRANELIX PBM-4W");
        public static string TextCdBranelixMultiSensorOutDoor = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorOutDoor", "BRANELIX LC-plus (Outdoor)");
        public static string TextCdBranelixMultiSensorTw = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorTw", "BRANELIX TW Multi-sensor");
        public static string TextCdBranelixMultiSensorSlave = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorSlave", "BRANELIX PD11-FLAT (BMS)");
        public static string TextCdBranelixMultiSensorSlaveGh = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorSlaveGh", "BRANELIX PD4-GH (BMS)");
        public static string TextCdBranelixMultiSensor2Light = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensor2Light", "BRANELIX PD2/4N");
        public static string TextCdBranelixMultiSensorGh = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorGh", "BRANELIX PD4-GH");
        public static string TextCdBranelixMultiSensorSlave2Light = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorSlave2Light", "BRANELIX PD2/4N (BMS)");
        public static string TextCdBranelixMultiSensorPd4 = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorPd4", "BRANELIX PD4");
        public static string TextCdBranelixMultiSensorSlavePd4 = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorSlavePd4", "BRANELIX PD4 (BMS)");
        public static string TextCdBranelixMultiSensorPico = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorPico", "BRANELIX PICO");
        public static string TextCdBranelixMultiSensorSlavePico = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorSlavePico", "BRANELIX PICO (BMS)");
        public static string TextCdBranelixMultiSensorLsTw = LanguageSwitch.XmlLangDictionary.Get("CdBranelixMultiSensorLsTw", "BRANELIX TW DLS");
        public static string TextCdBranelixPb2 = LanguageSwitch.XmlLangDictionary.Get("CdBranelixPb2", "BRANELIX PB2");
        public static string TextCdBranelixPb4 = LanguageSwitch.XmlLangDictionary.Get("CdBranelixPb4", "BRANELIX PB4");
        public static string TextCdBranelixPb6 = LanguageSwitch.XmlLangDictionary.Get("CdBranelixPb6", "BRANELIX PB6");
        public static string TextCdBranelixPb8 = LanguageSwitch.XmlLangDictionary.Get("CdBranelixPb8", "BRANELIX PB8");
        /// <summary>
        /// These last two model texts sit in the same group but their field names lack the Cd part
        /// after Text. The names passed to Get match the field names minus Text, as they do
        /// elsewhere.
        /// </summary>
        public static string TextIndoor180Bms = LanguageSwitch.XmlLangDictionary.Get("Indoor180Bms", "BRANELIX Indoor 180 (BMS)");
        public static string TextBranelixMultiSensorFra = LanguageSwitch.XmlLangDictionary.Get("BranelixMultiSensorFra", "BRANELIX DALI-SL");

        /// <summary>
        /// This message is two full sentences ending in periods, unlike most texts here, which
        /// carry no closing punctuation.
        /// </summary>
        public static string TextConnectionError = LanguageSwitch.XmlLangDictionary.Get("ConnectionError", "Can not connect to this device. Please check the interface or individual address.");
        public static string TextCreateConnectionError = LanguageSwitch.XmlLangDictionary.Get("CreateConnectionError", "Cannot create connection!");
        public static string TextBusLocked = LanguageSwitch.XmlLangDictionary.Get("BusLocked", "Dali Bus Locked");
        /// <summary>
        /// TextBusLocked and TextBusError are short, unpunctuated status texts like the discovery
        /// messages above.
        /// </summary>
        public static string TextBusError = LanguageSwitch.XmlLangDictionary.Get("BusError", "Dali Bus Error");
    }
}
