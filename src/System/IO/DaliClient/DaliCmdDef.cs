/*
 * Names the byte values of the DALI protocol as C# enums: target addresses, gateway control codes,
 * the standard and device-type opcodes for control gear, and the device and instance opcodes for
 * control devices. No type here holds state or logic, and a value only takes effect once other
 * code casts it to a byte of a frame. The address enum is a byte, while the opcode enums use int
 * so that special commands and one test entry can sit above 0xFF, apart from the one-byte opcodes.
 * Several enums give the same byte to different commands, so a value means something only together
 * with the enum it came from.
 */
namespace System.IO.DaliClient
{
    /// <summary>
    /// Mirrors CDAddr: short addresses 0x00 to 0x3F, groups 0x80 + n for n 0 to 15, broadcast
    /// 0xFE and the unaddressed broadcast 0xFC.
    /// </summary>
    public enum CGAddr : byte
    {
        /// <summary>
        /// Declaration order does not affect the values. Enum.GetValues sorts by value, so it
        /// yields ShortA0 first, then the groups, then BroadcastUnaddressed, and Broadcast last.
        /// </summary>
        Broadcast = 0xFE,
        BroadcastUnaddressed = 0xFC,
        /// <summary>
        /// Each short address member is ShortA followed by its own decimal number, e.g. ShortA42 =
        /// 0x2A = 42, so (CGAddr)n for n 0 to 63 lands on ShortAn. Because the underlying type is
        /// byte, a cast accepts all 256 values, including the unnamed 0x40 to 0x7F, 0x90 to 0xFB,
        /// 0xFD and 0xFF. Such values pass the cast unchecked and fail Enum.IsDefined.
        /// </summary>
        ShortA0 = 0x00,
        ShortA1 = 0x01,
        ShortA2 = 0x02,
        ShortA3 = 0x03,
        ShortA4 = 0x04,
        ShortA5 = 0x05,
        ShortA6 = 0x06,
        ShortA7 = 0x07,
        ShortA8 = 0x08,
        ShortA9 = 0x09,
        ShortA10 = 0x0A,
        ShortA11 = 0x0B,
        ShortA12 = 0x0C,
        ShortA13 = 0x0D,
        ShortA14 = 0x0E,
        ShortA15 = 0x0F,
        ShortA16 = 0x10,
        ShortA17 = 0x11,
        ShortA18 = 0x12,
        ShortA19 = 0x13,
        ShortA20 = 0x14,
        ShortA21 = 0x15,
        ShortA22 = 0x16,
        ShortA23 = 0x17,
        ShortA24 = 0x18,
        ShortA25 = 0x19,
        ShortA26 = 0x1A,
        ShortA27 = 0x1B,
        ShortA28 = 0x1C,
        ShortA29 = 0x1D,
        ShortA30 = 0x1E,
        ShortA31 = 0x1F,
        ShortA32 = 0x20,
        ShortA33 = 0x21,
        ShortA34 = 0x22,
        ShortA35 = 0x23,
        ShortA36 = 0x24,
        ShortA37 = 0x25,
        ShortA38 = 0x26,
        ShortA39 = 0x27,
        ShortA40 = 0x28,
        ShortA41 = 0x29,
        ShortA42 = 0x2A,
        ShortA43 = 0x2B,
        ShortA44 = 0x2C,
        ShortA45 = 0x2D,
        ShortA46 = 0x2E,
        ShortA47 = 0x2F,
        ShortA48 = 0x30,
        ShortA49 = 0x31,
        ShortA50 = 0x32,
        ShortA51 = 0x33,
        ShortA52 = 0x34,
        ShortA53 = 0x35,
        ShortA54 = 0x36,
        ShortA55 = 0x37,
        ShortA56 = 0x38,
        ShortA57 = 0x39,
        ShortA58 = 0x3A,
        ShortA59 = 0x3B,
        ShortA60 = 0x3C,
        ShortA61 = 0x3D,
        ShortA62 = 0x3E,
        ShortA63 = 0x3F,
        /// <summary>
        /// The group number is the low four bits, e.g. Group10 = 0x8A and 0x8A &amp; 0x0F = 10.
        /// Adding 16 or more to Group0 leaves the named range: 0x80 + 16 = 0x90 has no member.
        /// </summary>
        Group0 = 0x80,
        Group1 = 0x81,
        Group2 = 0x82,
        Group3 = 0x83,
        Group4 = 0x84,
        Group5 = 0x85,
        Group6 = 0x86,
        Group7 = 0x87,
        Group8 = 0x88,
        Group9 = 0x89,
        Group10 = 0x8A,
        Group11 = 0x8B,
        Group12 = 0x8C,
        Group13 = 0x8D,
        Group14 = 0x8E,
        Group15 = 0x8F
    }

    /// <summary>
    /// Values are the gateway control codes of DaliCmdControl.DaliControlCmd; the last three
    /// members are second names of table members.
    /// </summary>
    public enum ControlCmd
    {
        /// <summary>
        /// The underlying type is int, although every value here fits a byte. The gaps 0x05 to
        /// 0x07, 0x09 to 0x0A and 0x0C to 0xF0 have no member, so values there fail Enum.IsDefined.
        /// </summary>
        cc_DALI_StartAddressingWithNewInit = 0x00,
        cc_DALI_StartAddressing = 0x01,
        cc_DALI_StopAddressing = 0x02,
        cc_DALI_ResetDALi = 0x03,
        cc_DALI_QVersion = 0x04,
        cc_DALI_QBusStatus = 0x08,
        cc_DALI_QPBGroupAddress = 0x0B,
        cc_DALI_EXQueryTime = 0xF1,
        cc_DALI_EXMassSetEEValue = 0xF2,
        cc_DALI_EXSetEEValue = 0xF3,
        cc_DALI_EXReadEEValue = 0xF4,
        cc_DALI_EXResetUploadFrames = 0xF5,
        cc_DALI_EXReadUploadFrames = 0xF6,
        cc_DALI_EXRemoteReadStart = 0xF7,
        cc_DALI_EXRemoteReadStop = 0xF8,
        cc_DALI_EXSendOneByteAnswer = 0xF9,
        cc_DALI_EXSendThreeBytesAnswer = 0xFA,
        cc_DALI_EXStartDownloadDevInfo = 0xFB,
        cc_DALI_EXDownloadDevBaseInfo = 0xFC,
        cc_DALI_EXDownloadDevGroupInfo = 0xFD,
        cc_DALI_EXFinishDownloadDevInfo = 0xFE,
        cc_DALI_EXResetBusLockStatus = 0xFF,
        /// <summary>
        /// These aliases share values with earlier members. A switch therefore cannot list both an
        /// alias and its original as case labels, because the compiler rejects duplicate constants.
        /// ToString on such a value may return either name, since .NET does not say which one it
        /// picks.
        /// </summary>
        Start_Address_Without_New_Init = cc_DALI_StartAddressing,
        Address_Stop = cc_DALI_StopAddressing,
        ExtendDalIQueryTime = cc_DALI_EXQueryTime
    }

    /// <summary>
    /// Values are the IEC 62386-102 opcodes. Special commands are 0x100 + their first byte, so they
    /// do not share a value with the addressed opcodes; their data byte is the value argument.
    /// Reserved_133 is sent as a vendor command.
    /// </summary>
    public enum CGStdCmd
    {
        /// <summary>
        /// The int type is needed because special commands sit at 0x1A1 to 0x1C5, while every
        /// addressed opcode (0x00 to 0xC5) fits one byte. Only the 0x100 bit separates the two
        /// kinds, not the low byte: Initialize 0x1A5 and QueryFadeTimeRate 0xA5 share the low byte
        /// 0xA5.
        /// </summary>
        Off = 0x00,
        RecallMaxLevel = 0x05,
        RecallMinLevel = 0x06,
        /// <summary>
        /// Scene members are contiguous, so GoToScene0 + n gives GoToScene n for n 0 to 15, e.g.
        /// 0x10 + 5 = 0x15 = GoToScene5. With n = 16 the sum is 0x20, which is Reset, not an error.
        /// </summary>
        GoToScene0 = 0x10,
        GoToScene1 = 0x11,
        GoToScene2 = 0x12,
        GoToScene3 = 0x13,
        GoToScene4 = 0x14,
        GoToScene5 = 0x15,
        GoToScene6 = 0x16,
        GoToScene7 = 0x17,
        GoToScene8 = 0x18,
        GoToScene9 = 0x19,
        GoToScene10 = 0x1A,
        GoToScene11 = 0x1B,
        GoToScene12 = 0x1C,
        GoToScene13 = 0x1D,
        GoToScene14 = 0x1E,
        GoToScene15 = 0x1F,
        Reset = 0x20,
        IdentifyDevice = 0x25,
        StoreDtrAsMaxLevel = 0x2A,
        StoreDtrAsMinLevel = 0x2B,
        StoreDtrAsSysFailLevel = 0x2C,
        StoreDtrAsPowerOnLevel = 0x2D,
        StoreDtrAsFadeTime = 0x2E,
        StoreDtrAsFadeRate = 0x2F,
        /// <summary>
        /// StoreDtrAsScene uses 0x40 + n and RemoveFromScene uses 0x50 + n. The two blocks touch,
        /// so StoreDtrAsScene0 + 16 = 0x50 is RemoveFromScene0.
        /// </summary>
        StoreDtrAsScene0 = 0x40,
        StoreDtrAsScene1 = 0x41,
        StoreDtrAsScene2 = 0x42,
        StoreDtrAsScene3 = 0x43,
        StoreDtrAsScene4 = 0x44,
        StoreDtrAsScene5 = 0x45,
        StoreDtrAsScene6 = 0x46,
        StoreDtrAsScene7 = 0x47,
        StoreDtrAsScene8 = 0x48,
        StoreDtrAsScene9 = 0x49,
        StoreDtrAsScene10 = 0x4A,
        StoreDtrAsScene11 = 0x4B,
        StoreDtrAsScene12 = 0x4C,
        StoreDtrAsScene13 = 0x4D,
        StoreDtrAsScene14 = 0x4E,
        StoreDtrAsScene15 = 0x4F,
        RemoveFromScene0 = 0x50,
        RemoveFromScene1 = 0x51,
        RemoveFromScene2 = 0x52,
        RemoveFromScene3 = 0x53,
        RemoveFromScene4 = 0x54,
        RemoveFromScene5 = 0x55,
        RemoveFromScene6 = 0x56,
        RemoveFromScene7 = 0x57,
        RemoveFromScene8 = 0x58,
        RemoveFromScene9 = 0x59,
        RemoveFromScene10 = 0x5A,
        RemoveFromScene11 = 0x5B,
        RemoveFromScene12 = 0x5C,
        RemoveFromScene13 = 0x5D,
        RemoveFromScene14 = 0x5E,
        RemoveFromScene15 = 0x5F,
        /// <summary>
        /// AddToGroup uses 0x60 + n and RemoveFromGroup uses 0x70 + n, e.g. AddToGroup0 + 12 = 0x6C
        /// = AddToGroup12. One step past the end, RemoveFromGroup0 + 16 = 0x80, is
        /// StoreDtrAsShortAddr.
        /// </summary>
        AddToGroup0 = 0x60,
        AddToGroup1 = 0x61,
        AddToGroup2 = 0x62,
        AddToGroup3 = 0x63,
        AddToGroup4 = 0x64,
        AddToGroup5 = 0x65,
        AddToGroup6 = 0x66,
        AddToGroup7 = 0x67,
        AddToGroup8 = 0x68,
        AddToGroup9 = 0x69,
        AddToGroup10 = 0x6A,
        AddToGroup11 = 0x6B,
        AddToGroup12 = 0x6C,
        AddToGroup13 = 0x6D,
        AddToGroup14 = 0x6E,
        AddToGroup15 = 0x6F,
        RemoveFromGroup0 = 0x70,
        RemoveFromGroup1 = 0x71,
        RemoveFromGroup2 = 0x72,
        RemoveFromGroup3 = 0x73,
        RemoveFromGroup4 = 0x74,
        RemoveFromGroup5 = 0x75,
        RemoveFromGroup6 = 0x76,
        RemoveFromGroup7 = 0x77,
        RemoveFromGroup8 = 0x78,
        RemoveFromGroup9 = 0x79,
        RemoveFromGroup10 = 0x7A,
        RemoveFromGroup11 = 0x7B,
        RemoveFromGroup12 = 0x7C,
        RemoveFromGroup13 = 0x7D,
        RemoveFromGroup14 = 0x7E,
        RemoveFromGroup15 = 0x7F,
        StoreDtrAsShortAddr = 0x80,
        /// <summary>
        /// 0x85 is 133 in decimal, the number in the member's name.
        /// </summary>
        Reserved_133 = 0x85,
        QueryContentDtr0 = 0x98,
        QueryDeviceType = 0x99,
        QueryPhysicalMinLevel = 0x9A,
        QueryActualLevel = 0xA0,
        QueryMaxLevel = 0xA1,
        QueryMinLevel = 0xA2,
        QueryPowerOnLevel = 0xA3,
        QuerySysFailLevel = 0xA4,
        QueryFadeTimeRate = 0xA5,
        QueryNextDeviceType = 0xA7,
        /// <summary>
        /// QuerySceneLevel n is 0xB0 + n, up to 0xBF for scene 15. QuerySceneLevel0 + 16 = 0xC0 is
        /// QueryGroups0_7.
        /// </summary>
        QuerySceneLevel0 = 0xB0,
        QuerySceneLevel1 = 0xB1,
        QuerySceneLevel2 = 0xB2,
        QuerySceneLevel3 = 0xB3,
        QuerySceneLevel4 = 0xB4,
        QuerySceneLevel5 = 0xB5,
        QuerySceneLevel6 = 0xB6,
        QuerySceneLevel7 = 0xB7,
        QuerySceneLevel8 = 0xB8,
        QuerySceneLevel9 = 0xB9,
        QuerySceneLevel10 = 0xBA,
        QuerySceneLevel11 = 0xBB,
        QuerySceneLevel12 = 0xBC,
        QuerySceneLevel13 = 0xBD,
        QuerySceneLevel14 = 0xBE,
        QuerySceneLevel15 = 0xBF,
        QueryGroups0_7 = 0xC0,
        QueryGroups8_15 = 0xC1,
        ReadMemoryLocation = 0xC5,
        /// <summary>
        /// Subtracting 0x100 gives the first byte, e.g. Terminate 0x1A1 - 0x100 = 0xA1, and SetDtr0
        /// 0x1A3 gives 0xA3. A cast to byte keeps only that low byte.
        /// </summary>
        Terminate = 0x1A1,
        SetDtr0 = 0x1A3,
        Initialize = 0x1A5,
        Randomise = 0x1A7,
        Compare = 0x1A9,
        Withdraw = 0x1AB,
        /// <summary>
        /// The three search address parts are two apart, so SetSearchAddressH + 2 is
        /// SetSearchAddressM and SetSearchAddressH + 4 is SetSearchAddressL.
        /// </summary>
        SetSearchAddressH = 0x1B1,
        SetSearchAddressM = 0x1B3,
        SetSearchAddressL = 0x1B5,
        ProgramShortAddress = 0x1B7,
        EnableDeviceType = 0x1C1,
        SetDtr1 = 0x1C3,
        SetDtr2 = 0x1C5
    }

    /// <summary>
    /// IEC 62386-202 (device type 1).
    /// </summary>
    public enum cg_em_cmd
    {
        /// <summary>
        /// Codes 0xE0 to 0xF8 are contiguous, 0xF9 has no member, and 0xFA to 0xFD follow. The
        /// device-type enums reuse the same byte range, so a byte alone does not identify a
        /// command. For example, 0xF0 is Start_Identification here, QueryFeature in cg_dc_cmd,
        /// QueryFeatures in cg_lm_cmd and cg_SQSWFeatures in cg_sw_cmd.
        /// </summary>
        Rest = 0xE0,
        Inhibit = 0xE1,
        ReLigt_RstInhibit = 0xE2,
        Start_FT = 0xE3,
        Start_DT = 0xE4,
        Stop_Test = 0xE5,
        Reset_FTDoneFlag = 0xE6,
        Reset_DTDoneFlag = 0xE7,
        Reset_LampTime = 0xE8,
        Store_DTR_As_Emergency_Level = 0xE9,
        Store_DTR_As_DelayTime_HB = 0xEA,
        Store_DTR_As_DelayTime_LB = 0xEB,
        Store_DTR_As_FT_Interval = 0xEC,
        Store_DTR_As_DT_Interval = 0xED,
        Store_DTR_As_TestExe_Timeout = 0xEE,
        Store_DTR_As_ProlongTime = 0xEF,
        Start_Identification = 0xF0,
        QueryBattery_ChargeLevel = 0xF1,
        QueryTestTiming = 0xF2,
        QueryDT_Result = 0xF3,
        QueryLamp_EmergencyTime = 0xF4,
        QueryTotal_OperationTime = 0xF5,
        QueryEmergency_Level = 0xF6,
        QueryEmergency_MinLevel = 0xF7,
        QueryEmergency_MaxLevel = 0xF8,
        QueryEmergencyMode = 0xFA,
        QueryFeature = 0xFB,
        QueryFailureStatus = 0xFC,
        QueryEmergencyStatus = 0xFD
    }

    /// <summary>
    /// IEC 62386-206 (device type 5).
    /// </summary>
    public enum cg_dc_cmd
    {
        /// <summary>
        /// Only eight codes are named. The bytes 0xE2, 0xE3, 0xE6 to 0xED and 0xF1 have no member
        /// here, so they fail Enum.IsDefined for this type.
        /// </summary>
        Set_Output_Range_TO_1_10V = 0xE0,
        Set_Output_Range_TO_0_10V = 0xE1,
        Store_DTR_As_PhysMinLev = 0xE4,
        Select_DimCurve = 0xE5,
        QueryDimCurve = 0xEE,
        QueryOutput_Level = 0xEF,
        QueryFeature = 0xF0,
        QueryConverter_Status = 0xF2
    }

    /// <summary>
    /// IEC 62386-207 (device type 6).
    /// </summary>
    public enum cg_lm_cmd
    {
        /// <summary>
        /// 0xE0 has no member here, unlike cg_em_cmd, cg_dc_cmd and cg_sw_cmd, where it is the
        /// first code.
        /// </summary>
        Enable_Current_Protector = 0xE1,
        Disable_Current_Protector = 0xE2,
        Select_Dim_Curve = 0xE3,
        Store_DTR_As_Fast_Fade_Time = 0xE4,
        QueryGearType = 0xED,
        QueryDimCurve = 0xEE,
        QueryFeatures = 0xF0,
        QueryRefRunning = 0xF9,
        QueryCurrentProtectorEnable = 0xFB,
        QueryFastFadeTime = 0xFD,
        QueryMinFastFadeTime = 0xFE
    }

    /// <summary>
    /// IEC 62386-208 (device type 7); the test entry takes the code 0x3EA of its table row. The
    /// members after it are second names of table members.
    /// </summary>
    public enum cg_sw_cmd
    {
        cg_SetSWRefSysPower = 0xE0,
        cg_SetSWUpOn_ms = 0xE1,
        cg_SetSWUpOff_ms = 0xE2,
        cg_SetSWDownOn_ms = 0xE3,
        cg_SetSWDownOff_ms = 0xE4,
        cg_SetSWErrHoldOffTime_ms = 0xE5,
        cg_SW_Func6 = 0xE6,
        cg_SW_Func7 = 0xE7,
        cg_SW_Func8 = 0xE8,
        cg_SW_Func9 = 0xE9,
        cg_SW_Func10 = 0xEA,
        cg_SW_Func11 = 0xEB,
        cg_SW_Func12 = 0xEC,
        cg_SW_Func13 = 0xED,
        cg_SW_Func14 = 0xEE,
        cg_SW_Func15 = 0xEF,
        cg_SQSWFeatures = 0xF0,
        cg_SQSWStatus = 0xF1,
        cg_SQSWUpOn_ms = 0xF2,
        cg_SQSWUpOff_ms = 0xF3,
        cg_SQSWDownOn_ms = 0xF4,
        cg_SQSWDownOff_ms = 0xF5,
        cg_SQSWErrHoldOffTime_ms = 0xF6,
        cg_SQSWGearType = 0xF7,
        cg_SW_Func16 = 0xF8,
        cg_SQSWRefRunning = 0xF9,
        cg_SQSWPowerFailed = 0xFA,
        cg_SW_Func26 = 0xFB,
        cg_SW_Func27 = 0xFC,
        cg_SW_Func28 = 0xFD,
        cg_SW_Func29 = 0xFE,
        /// <summary>
        /// This is the only value in the enum above 0xFF. Its low byte is 0xEA, the value of
        /// cg_SW_Func10, so after a byte cast the two are equal and only the bits above 0xFF tell
        /// them apart.
        /// </summary>
        cg_TEST_SQSW_PARAMS = 0x3EA,
        /// <summary>
        /// Each alias equals a cg_ member, e.g. QueryRefRunning and cg_SQSWRefRunning are both
        /// 0xF9, the same value as cg_lm_cmd.QueryRefRunning. The duplicate-value rules noted for
        /// ControlCmd apply here too.
        /// </summary>
        Store_DTR_As_UpOn_Threshold = cg_SetSWUpOn_ms,
        Store_DTR_As_UpOff_Threshold = cg_SetSWUpOff_ms,
        Store_DTR_As_DownOn_Threshold = cg_SetSWDownOn_ms,
        Store_DTR_As_DownOff_Threshold = cg_SetSWDownOff_ms,
        Store_DTR_As_Error_HoldOff_Time = cg_SetSWErrHoldOffTime_ms,
        QueryFeatures = cg_SQSWFeatures,
        QueryUpOn_Threshold = cg_SQSWUpOn_ms,
        QueryUpOff_Threshold = cg_SQSWUpOff_ms,
        QueryDownOn_Threshold = cg_SQSWDownOn_ms,
        QueryDownOff_Threshold = cg_SQSWDownOff_ms,
        QueryError_HoldOff_Time = cg_SQSWErrHoldOffTime_ms,
        QueryRefRunning = cg_SQSWRefRunning
    }

    /// <summary>
    /// IEC 62386-209 (device type 8).
    /// </summary>
    public enum cg_cr_cmd
    {
        /// <summary>
        /// Only six codes are named; other bytes in 0xE0 to 0xFE have no name in this enum.
        /// </summary>
        Activate = 0xE2,
        SetTemporaryColorTemperature = 0xE7,
        SetTemporaryRgbDimLevel = 0xEB,
        QueryColorStatus = 0xF8,
        QueryColorTypeFeatures = 0xF9,
        QueryColorValue = 0xFA
    }

    /// <summary>
    /// IEC 62386-103 device commands (instance byte 0xFE). Special commands are 0x100 + their
    /// sub-opcode, so they do not share a value with the device opcodes; their data byte is the
    /// value argument.
    /// </summary>
    public enum CDDevCmd
    {
        /// <summary>
        /// Device opcodes run from 0x00 to 0x42, and special commands from 0x100 to 0x132.
        /// Subtracting 0x100 gives the sub-opcode: Terminate 0x100 gives 0x00, the same low byte as
        /// IdentifyDevice, and SetDtr0 0x130 gives 0x30. Device opcodes also reuse bytes of the
        /// instance enums below, e.g. 0x3C is ReadMemoryLocation here and Query_Hysteresis_Min in
        /// CDLsInsCmd. The opcode alone therefore does not say which command is meant; the instance
        /// byte does.
        /// </summary>
        IdentifyDevice = 0x00,
        StoreDtrAsShortAddr = 0x14,
        AddToDeviceGroups0_15 = 0x19,
        RemoveFromDeviceGroups0_15 = 0x1B,
        Start_Quiescent_Mode = 0x1D,
        Stop_Quiescent_Mode = 0x1E,
        /// <summary>
        /// The random address is read in three one-byte parts with consecutive opcodes, 0x39 for
        /// high, 0x3A for middle and 0x3B for low.
        /// </summary>
        QueryRandomAddrH = 0x39,
        QueryRandomAddrM = 0x3A,
        QueryRandomAddrL = 0x3B,
        ReadMemoryLocation = 0x3C,
        QueryDeviceGroups0_7 = 0x41,
        QueryDeviceGroups8_15 = 0x42,
        Terminate = 0x100,
        Initialize = 0x101,
        SetSearchAddressH = 0x105,
        SetSearchAddressM = 0x106,
        SetSearchAddressL = 0x107,
        ProgramShortAddress = 0x108,
        SetDtr0 = 0x130,
        SetDtr1 = 0x131,
        SetDtr2 = 0x132
    }

    /// <summary>
    /// IEC 62386-103 instance commands.
    /// </summary>
    public enum CDInsCmd
    {
        /// <summary>
        /// The four instance enums have separate ranges: CDPbInsCmd 0x00 to 0x0F, CDMsInsCmd 0x20
        /// to 0x2F, CDLsInsCmd 0x30 to 0x3F, and this one 0x61 to 0x92. An instance opcode byte
        /// therefore names at most one member among them.
        /// </summary>
        Set_Event_Priority = 0x61,
        Enable_Instance = 0x62,
        Disable_Instance = 0x63,
        Set_Primary_Instance_Group = 0x64,
        Set_Instance_Group_1 = 0x65,
        Set_Instance_Group_2 = 0x66,
        Set_Event_Scheme = 0x67,
        Set_Event_Filter = 0x68,
        Query_Event_Priority = 0x84,
        Query_Instance_Enabled = 0x86,
        Query_Primary_Instance_Group = 0x88,
        Query_Instance_Group_1 = 0x89,
        Query_Instance_Group_2 = 0x8A,
        Query_Event_Scheme = 0x8B,
        Query_Event_Filter_0_7 = 0x90,
        Query_Event_Filter_8_15 = 0x91,
        Query_Event_Filter_16_23 = 0x92
    }

    /// <summary>
    /// IEC 62386-301 push buttons.
    /// </summary>
    public enum CDPbInsCmd
    {
        /// <summary>
        /// Set codes are 0x00 to 0x03 and query codes are 0x0A to 0x0F; 0x04 to 0x09 have no
        /// member.
        /// </summary>
        Set_Short_Timer = 0x00,
        Set_Double_Timer = 0x01,
        Set_Repeat_Timer = 0x02,
        Set_Stuck_Timer = 0x03,
        Query_Short_Timer = 0x0A,
        Query_Short_Timer_Min = 0x0B,
        Query_Double_Timer = 0x0C,
        Query_Double_Timer_Min = 0x0D,
        Query_Repeat_Timer = 0x0E,
        Query_Stuck_Timer = 0x0F
    }

    /// <summary>
    /// IEC 62386-303 occupancy sensors.
    /// </summary>
    public enum CDMsInsCmd
    {
        /// <summary>
        /// 0x20 to 0x24 set or cancel, and 0x2C to 0x2F query; 0x25 to 0x2B have no member.
        /// </summary>
        Catch_Movement = 0x20,
        Set_Hold_Timer = 0x21,
        Set_Report_Timer = 0x22,
        Set_Deadtime_Timer = 0x23,
        Cancel_Hold_Timer = 0x24,
        Query_Deadtime_Timer = 0x2C,
        Query_Hold_Timer = 0x2D,
        Query_Report_Timer = 0x2E,
        Query_Catching = 0x2F
    }

    /// <summary>
    /// IEC 62386-304 light sensors.
    /// </summary>
    public enum CDLsInsCmd
    {
        /// <summary>
        /// Set codes are 0x30 to 0x33 and queries are 0x3C to 0x3F; 0x34 to 0x3B have no member.
        /// </summary>
        Set_Report_Timer = 0x30,
        Set_Hysteresis = 0x31,
        Set_Deadtime_Timer = 0x32,
        Set_Hysteresis_Min = 0x33,
        Query_Hysteresis_Min = 0x3C,
        Query_Deadtime_Timer = 0x3D,
        Query_Report_Timer = 0x3E,
        Query_Hysteresis = 0x3F
    }

    /// <summary>
    /// This enum has no members, so Enum.GetValues returns an empty array, and every value,
    /// including the default 0, is unnamed. ToString gives the number.
    /// </summary>
    public enum CDSwInsCmd
    {
    }

    /// <summary>
    /// IEC 62386 defines no temperature instance.
    /// </summary>
    public enum CDTempInsCmd
    {
    }
}
