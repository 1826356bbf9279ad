/*
 * Pushes one multi-sensor master's settings to the device and starts reading them back.
 * DaliParaWrite takes every value from DevInfoBackUp[addrIdx] and compares it with the same field
 * in DevInfoWriteBackUp[addrIdx]. For each parameter whose fields differ, or for all of them when
 * writeAll is set, it calls WriteToBRANELIXValue with a parameter number and up to three bytes.
 * Neither collection is changed here, so a second call with unchanged data repeats the same
 * writes. DaliInfoRead passes the same address index to an AysnRead worker, with update_details as
 * its UIUpdateDelegate.
 */
using System;
using System.IO.DaliClient;
using System.Windows;
using System.Windows.Controls;

namespace DALI_KNX_Gateway_DcaApp.View
{
    public partial class CDMultiSensorConfigureMaster : UserControl, IPanelOperation
    {
        /// <summary>
        /// The checks run in a fixed order from parameter 3 up to 35, and each check stands on its
        /// own. A parameter is sent when writeAll is true or when any field it carries differs
        /// between the two collections. The bytes written always come from DevInfoBackUp. addrIdx
        /// serves both as the index and, cast to CGAddr, as the target of every write. The value
        /// arguments index DevInfoBackUp even when writeAll skips the comparison, so an index those
        /// collections can't resolve fails at the first statement, before anything is sent. If a
        /// write throws, no later parameter is sent.
        /// </summary>
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        { 
            // Parameter 3 is the only one taken from MotionSlaveInfo, and every later one comes
            // from MotionMasterInfo. It holds one byte, so the other two byte slots go out as 0.
            if (writeAll ||         System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.TargetAddress != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.TargetAddress)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_3, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.TargetAddress, 0, 0, true); }
            // Parameter 4 carries OperationMode as its first byte and OutputType as its second.
            // They share one write, so a change to either field resends both.
            if (writeAll ||
                        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OperationMode != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OperationMode ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OutputType        != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OutputType)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_4, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OperationMode,    System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OutputType, 0, true); }
            // FollowUpTime is split into two bytes, high byte first. For example, 300 (0x012C)
            // goes out as 0x01 and then 0x2C, with 0 as the third byte. Bits above the lower 16
            // are in neither byte.
            if (writeAll ||         System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.FollowUpTime   != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.FollowUpTime)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_5, (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.FollowUpTime >> 8), (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.FollowUpTime), 0, true); }
            // SetValueBrightness uses the same high-then-low split for parameter 6. For example,
            // 1000 (0x03E8) is sent as 0x03 and then 0xE8.
            if (writeAll ||       System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SetValueBrightness   != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SetValueBrightness)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_6, (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SetValueBrightness >> 8), (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SetValueBrightness), 0, true); }
            // SwitchOnLevel is a single byte for parameter 7, and the second and third bytes are
            // 0.
            if (writeAll ||        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SwitchOnLevel    != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SwitchOnLevel)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_7, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SwitchOnLevel, 0, 0, true); }
            // Parameter 8 pairs OrientationLight with OrientationLightLevel. Editing only the
            // level still resends the OrientationLight byte with it.
            if (writeAll ||
                        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLight      != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLight ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLightLevel != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLightLevel)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_8, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLight,   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLightLevel, 0, true); }
            // OrientationLightTime is split into high and low bytes for parameter 9. For any value
            // below 256 the high byte is 0, so 60 goes out as 0x00 and then 0x3C.
            if (writeAll ||         System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLightTime != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLightTime)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_9, (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLightTime >> 8), (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OrientationLightTime), 0, true); }
            // PowerOnBehavior is sent alone as parameter 10, with zero padding in the other two
            // slots.
            if (writeAll ||         System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.PowerOnBehavior    != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.PowerOnBehavior)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_10, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.PowerOnBehavior, 0, 0, true); }
            // Parameter 11 carries LockingLevel first and UnlockingLevel second. Changing either
            // one sends both, so the device always receives the two levels together.
            if (writeAll ||
                        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.LockingLevel         != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.LockingLevel ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.UnlockingLevel       != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.UnlockingLevel)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_11, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.LockingLevel,      System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.UnlockingLevel, 0, true); }
            // BurnInTime is passed as the first byte without any shift, unlike the time fields
            // that are split into two bytes. Parameter 15 therefore carries one byte and two
            // zeros.
            if (writeAll ||           System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BurnInTime        != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BurnInTime)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_15, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BurnInTime, 0, 0, true); }
            // Parameter 16 pairs OffsetActive with OffsetBrightness, in that byte order, and
            // either change triggers the write.
            if (writeAll ||
                        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetActive         != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetActive ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetBrightness       != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetBrightness)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_16, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetActive,       System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetBrightness, 0, true); }
            // RegulateSpeed is a single byte for parameter 17.
            if (writeAll ||        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.RegulateSpeed    != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.RegulateSpeed)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_17, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.RegulateSpeed, 0, 0, true); }
            // RegulateLag goes out as parameter 25, a single byte padded with zeros.
            if (writeAll ||          System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.RegulateLag      != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.RegulateLag)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_25, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.RegulateLag, 0, 0, true); }
            // This offset pair for Ch1Ch3 is compared apart from the pair in parameter 16. Editing
            // only OffsetBrightnessCh1Ch3 sends parameter 27 and leaves parameter 16 alone unless
            // its own fields also differ.
            if (writeAll ||
                        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetActiveCh1Ch3       != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetActiveCh1Ch3 ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetBrightnessCh1Ch3     != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetBrightnessCh1Ch3)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_27, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetActiveCh1Ch3,     System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.OffsetBrightnessCh1Ch3, 0, true); }
            // Parameter 28 sends BoardActive as the first byte and BoardLightMode as the second,
            // whenever either differs.
            if (writeAll ||
                        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardActive         != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardActive ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardLightMode      != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardLightMode)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_28, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardActive,       System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardLightMode, 0, true); }
            // PbMainLightActive is sent alone as parameter 29.
            if (writeAll ||       System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.PbMainLightActive != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.PbMainLightActive)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_29, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.PbMainLightActive, 0, 0, true); }
            // SwitchOffHys is split high byte first for parameter 30. For example, 0x0102 is sent
            // as 0x01 and then 0x02.
            if (writeAll ||           System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SwitchOffHys    != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SwitchOffHys)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_30, (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SwitchOffHys >> 8), (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.SwitchOffHys), 0, true); }
            // DelayOnTime is split into two bytes for parameter 31. For example, 500 (0x01F4) is
            // sent as 0x01 and then 0xF4.
            if (writeAll ||            System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.DelayOnTime     != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.DelayOnTime)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_31, (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.DelayOnTime >> 8), (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.DelayOnTime), 0, true); }
            // DelayOffTime is compared on its own, apart from DelayOnTime, so a change to only one
            // of the two delays sends only its own parameter (32 here).
            if (writeAll ||           System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.DelayOffTime    != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.DelayOffTime)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_32, (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.DelayOffTime >> 8), (byte)(System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.DelayOffTime), 0, true); }
            // BoardLightOutputType is a separate single-byte parameter 33. It is not part of the
            // OutputType byte sent with parameter 4.
            if (writeAll || System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardLightOutputType != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardLightOutputType)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_33, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.BoardLightOutputType, 0, 0, true); }
            // This is the only parameter that fills all three bytes. A change in
            // CentralOffBehavior, TransientTime or TooBrightActive sends all three, with TooBrightActive as the
            // third byte.
            if (writeAll ||
                        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.CentralOffBehavior != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.CentralOffBehavior ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.TransientTime     != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.TransientTime ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.TooBrightActive   != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.TooBrightActive)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_34, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.CentralOffBehavior,    System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.TransientTime, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.TooBrightActive, true); }
            // Parameter 35 is the last write. It carries MinLevel first and MaxLevel second, and
            // either change resends both levels.
            if (writeAll ||
                        System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.MinLevel              != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.MinLevel ||
                   System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.MaxLevel              != System.IO.DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.MaxLevel)
            { ViewModel.Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_35, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.MinLevel,              System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.MaxLevel,              0, true); }
        }

        /// <summary>
        /// Starts a read of the device at addrIdx through a fresh AysnRead worker. This method only
        /// sets up the worker and calls DoReadWork, and it returns nothing. Any result of the read
        /// reaches the panel through update_details.
        /// </summary>
        public void DaliInfoRead(byte addrIdx)
        {
            // A new worker is created on each call, so each read carries its own address and
            // callback and shares no fields with an earlier read.
            AysnRead asRead = new AysnRead();
            // The same address index given to DaliParaWrite selects the device here, so the write
            // and the read refer to the same entry.
            asRead.addrIdx = addrIdx;
            // Both this field and addrIdx are set before DoReadWork is called, so the work starts
            // with the address and callback already in place.
            asRead.UIUpdateDelegate = update_details;
            asRead.DoReadWork(false);
        }
    }
}
