using System;
using System.IO.DaliClient;
using System.Windows.Controls;
using System.Windows;
namespace DALI_KNX_Gateway_DcaApp.View
{
    public partial class CDMultiSensorConfigureMaster : UserControl, IPanelOperation
    {
        public CDMultiSensorConfigureMaster()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Redraws the panel for the device at devIndex. The panel has no controls of its own yet,
        /// so there is nothing to redraw.
        /// </summary>
        public void update_details(byte devIndex)
        {
        }

        /// <summary>
        /// Nested helper for background reads; its callback refreshes the panel after a read
        /// completes.
        /// </summary>
        private class AysnRead
        {
            /// <summary>
            /// Invoked with the device address index whose values should be redrawn.
            /// </summary>
            public delegate void UpdateUIDelegate(Byte addrIdx);

            public byte addrIdx;

            public UpdateUIDelegate UIUpdateDelegate;

            /// <summary>
            /// Reads every parameter DaliParaWrite sends, each from the query of the same parameter
            /// number, into DevInfo. The answer bytes come in the order they are written: 16-bit
            /// values high byte first. Without a normal answer a field takes the DevInfoBackUp
            /// value, so every field is always filled. The panel is redrawn only when updateForm
            /// is true.
            /// </summary>
            public void DoReadWork(bool updateForm)
            {
                var slave = System.IO.DaliInfo.DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo;
                var slaveBackUp = System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo;
                var master = System.IO.DaliInfo.DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;
                var masterBackUp = System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;
                byte[] data;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_3);
                slave.TargetAddress = (data != null) ? data[0] : slaveBackUp.TargetAddress;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_4);
                master.OperationMode = (data != null) ? data[0] : masterBackUp.OperationMode;
                master.OutputType = (data != null) ? data[1] : masterBackUp.OutputType;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_5);
                master.FollowUpTime = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.FollowUpTime;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_6);
                master.SetValueBrightness = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.SetValueBrightness;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_7);
                master.SwitchOnLevel = (data != null) ? data[0] : masterBackUp.SwitchOnLevel;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_8);
                master.OrientationLight = (data != null) ? data[0] : masterBackUp.OrientationLight;
                master.OrientationLightLevel = (data != null) ? data[1] : masterBackUp.OrientationLightLevel;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_9);
                master.OrientationLightTime = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.OrientationLightTime;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_10);
                master.PowerOnBehavior = (data != null) ? data[0] : masterBackUp.PowerOnBehavior;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_11);
                master.LockingLevel = (data != null) ? data[0] : masterBackUp.LockingLevel;
                master.UnlockingLevel = (data != null) ? data[1] : masterBackUp.UnlockingLevel;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_15);
                master.BurnInTime = (data != null) ? data[0] : masterBackUp.BurnInTime;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_16);
                master.OffsetActive = (data != null) ? data[0] : masterBackUp.OffsetActive;
                master.OffsetBrightness = (data != null) ? data[1] : masterBackUp.OffsetBrightness;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_17);
                master.RegulateSpeed = (data != null) ? data[0] : masterBackUp.RegulateSpeed;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_25);
                master.RegulateLag = (data != null) ? data[0] : masterBackUp.RegulateLag;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_27);
                master.OffsetActiveCh1Ch3 = (data != null) ? data[0] : masterBackUp.OffsetActiveCh1Ch3;
                master.OffsetBrightnessCh1Ch3 = (data != null) ? data[1] : masterBackUp.OffsetBrightnessCh1Ch3;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_28);
                master.BoardActive = (data != null) ? data[0] : masterBackUp.BoardActive;
                master.BoardLightMode = (data != null) ? data[1] : masterBackUp.BoardLightMode;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_29);
                master.PbMainLightActive = (data != null) ? data[0] : masterBackUp.PbMainLightActive;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_30);
                master.SwitchOffHys = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.SwitchOffHys;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_31);
                master.DelayOnTime = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.DelayOnTime;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_32);
                master.DelayOffTime = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.DelayOffTime;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_33);
                master.BoardLightOutputType = (data != null) ? data[0] : masterBackUp.BoardLightOutputType;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_34);
                master.CentralOffBehavior = (data != null) ? data[0] : masterBackUp.CentralOffBehavior;
                master.TransientTime = (data != null) ? data[1] : masterBackUp.TransientTime;
                master.TooBrightActive = (data != null) ? data[2] : masterBackUp.TooBrightActive;

                data = Query(BRANELIXCmd.BRANELIX_Query_Parameter_35);
                master.MinLevel = (data != null) ? data[0] : masterBackUp.MinLevel;
                master.MaxLevel = (data != null) ? data[1] : masterBackUp.MaxLevel;

                if (updateForm && UIUpdateDelegate != null)
                {
                    UIUpdateDelegate(addrIdx);
                }
            }

            /// <summary>
            /// Sends one parameter query to the device at addrIdx. Returns the answer bytes of a
            /// normal answer, else null.
            /// </summary>
            private byte[] Query(BRANELIXCmd cmd)
            {
                DaliAnswer Answer = ViewModel.Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, cmd, true);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    return Answer.AnswerData;
                return null;
            }
        }
    }
}
