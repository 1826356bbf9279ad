/*
 * Shows and edits the switching thresholds of a DALI switch control gear, using
 * DaliInfo.DevInfoBackUp as the working copy that the scroll bars change. update_details copies
 * the up-on and down-off thresholds and the feature flags from that copy into the controls,
 * switching to the UI thread when needed. DaliInfoRead queries the device one value at a time
 * through Comm.ConnectedComm and stores each reply in DaliInfo.DevInfo. When a query gets no
 * normal reply, the value from DevInfoBackUp is kept instead. DaliParaWrite sends values from
 * DevInfoBackUp back to the device, either all of them or only those that differ from
 * DevInfoWriteBackUp. A threshold of 101 is shown as the mask text and travels on the bus as 255.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO.DaliInfo;
using System.IO.DaliClient;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System.Windows.Threading;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for SwitchConfigure.xaml
    /// </summary>
    public partial class SwitchConfigure : UserControl, IPanelOperation
    {
        private DaliAnswer Answer = new DaliAnswer();
        /// <summary>
        /// Index of the device on show; the scroll handlers write into DevInfoBackUp at this index,
        /// so it must be set by update_details_function before the user scrolls, otherwise edits
        /// land on device 0.
        /// </summary>
        private int _curDevIdx = 0;

        public SwitchConfigure()
        {
            InitializeComponent();
            // A selected address of 255 skips the first load, leaving the controls at their markup
            // defaults until update_details is called.
            if(ContentVm.SelectedDeviceAddr != 255)
            {
                update_details(ContentVm.SelectedDeviceAddr);
            }              
        }

        /// <summary>
        /// Tests one bit, e.g. var 0x05 and place 2 gives 5 &amp; 4 = 4, so true; a place of 8 or
        /// more makes the byte mask 0 and always yields false.
        /// </summary>
        bool ValBit(byte var, byte place)
        {
            if ((var & (byte)(1 << place)) > 0)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// On the dispatcher thread the controls are filled directly; from another thread
        /// Dispatcher.Invoke blocks the caller until the update has run at ApplicationIdle
        /// priority, because the controls may only be touched from their owning thread.
        /// </summary>
        public void update_details(byte devIndex)
        {
            if (CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, (Action)(() =>
                {
                    update_details_function(devIndex);
                }));
            }            
        }

        public void update_details_function(byte devIndex)
        {
            // Set first so that later scroll edits go to this device's entry.
            _curDevIdx = devIndex;
            // The stored threshold is either a percentage or 101; 101 shows the mask text instead
            // of a number.
            hScrollBar_SwThresholdUpOn.Value = DaliInfo.DevInfoBackUp[_curDevIdx].CgSwitchInfo.UpOnThreshold;
            if (hScrollBar_SwThresholdUpOn.Value == 101)
            {
                textBox_SwThresholdUpOn.Text = ConstantString.TextMask;
            }
            else
            {
                textBox_SwThresholdUpOn.Text = hScrollBar_SwThresholdUpOn.Value.ToString() + ConstantString.TextPercent;
            }

            hScrollBar_SwThresholdDownOff.Value = DaliInfo.DevInfoBackUp[_curDevIdx].CgSwitchInfo.DownOffThreshold;
            if (hScrollBar_SwThresholdDownOff.Value == 101)
            {
                textBox_SwThresholdDownOff.Text = ConstantString.TextMask;
            }
            else
            {
                textBox_SwThresholdDownOff.Text = hScrollBar_SwThresholdDownOff.Value.ToString() + ConstantString.TextPercent;
            }

            // The adjust-threshold feature bit decides whether the threshold group can be edited;
            // the header text comes from the language dictionary, with the English text used when
            // no entry is found.
            if (ValBit(DaliInfo.DevInfoBackUp[_curDevIdx].CgSwitchInfo.Feature, DEV_CG_SWITCH_INFO.FEATURE_ADJUST_THRESHOLD_SUPPORTED))
            {
                groupBox_SwThreshold.IsEnabled = true;
                groupBox_SwThreshold.Header = LanguageSwitch.XmlLangDictionary.Get("SwAdjustableThresholdSupport", "Adjustable Threshold Supported");
            }
            else
            {
                groupBox_SwThreshold.IsEnabled = false;
                groupBox_SwThreshold.Header = LanguageSwitch.XmlLangDictionary.Get("SwAdjustableThresholdNotSupport", "Adjustable Threshold Not Support");
            }
        }


        /// <summary>
        /// Holds the device address for one read pass; DoReadWork sends seven queries in a fixed
        /// order on the calling thread and fills DevInfo with the results.
        /// </summary>
        class AysnRead
        {
            public byte addrIdx;
            public UpdateUIDelegate UIUpdateDelegate;
            public delegate void UpdateUIDelegate(byte addrIdx);

            public void DoReadWork(Boolean updateForm)
            {
                DaliAnswer Answer = new DaliAnswer();

                // Every query follows the same rule: a normal answer supplies its first data byte,
                // while a null answer or any other answer type copies the value from
                // DevInfoBackUp, so DevInfo never keeps a stale entry from an earlier device.
                Answer = Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.QueryFeatures, 0);
                if((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.Feature = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.Feature = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.Feature;
                }

                Answer = Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.QueryRefRunning, 0);
                if((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.RefRunning = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.RefRunning = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.RefRunning;
                }

                Answer = Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.QueryUpOn_Threshold, 0);
                if((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    // A reply of 255 becomes 101, the value the view shows as the mask; any other
                    // byte is used as an index into DapcToPercent to get a percentage.
                    if(Answer.AnswerData[0] == 255)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.UpOnThreshold = 101;
                    }
                    else
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.UpOnThreshold = DaliCmd.DapcToPercent[Answer.AnswerData[0]];
                    }
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.UpOnThreshold = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.UpOnThreshold;
                }

                Answer = Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.QueryUpOff_Threshold, 0);
                if((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    // Same 255-to-101 mapping as for the up-on threshold.
                    if(Answer.AnswerData[0] == 255)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.UpOffThreshold = 101;
                    }
                    else
                    {

                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.UpOffThreshold = DaliCmd.DapcToPercent[Answer.AnswerData[0]];
                    }
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.UpOffThreshold = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.UpOffThreshold;
                }

                // The down thresholds use the same conversion, although only down-off has a
                // control in this view.
                Answer = Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.QueryDownOn_Threshold, 0);
                if((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    if (Answer.AnswerData[0] == 255)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DownOnThreshold = 101;
                    }
                    else
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DownOnThreshold = DaliCmd.DapcToPercent[Answer.AnswerData[0]];
                    }
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DownOnThreshold = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DownOnThreshold;
                }

                Answer = Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.QueryDownOff_Threshold, 0);
                if((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    if (Answer.AnswerData[0] == 255)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DownOffThreshold = 101;
                    }
                    else
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DownOffThreshold = DaliCmd.DapcToPercent[Answer.AnswerData[0]];
                    }
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DownOffThreshold = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DownOffThreshold;
                }

                // The hold-off time is stored as the raw reply byte, with no percentage
                // conversion.
                Answer = Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.QueryError_HoldOff_Time, 0);
                if((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.ErrorHoldOffTime = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.ErrorHoldOffTime = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.ErrorHoldOffTime;
                }
            }           
        }

        /// <summary>
        /// Updates the text and writes the new value into DevInfoBackUp at once, so DaliParaWrite
        /// can later find it changed; the cast to byte truncates a fractional value, e.g. 42.7
        /// becomes 42.
        /// </summary>
        private void hScrollBar_SwThresholdUpOn_Scroll(object sender, ScrollEventArgs e)
        {
            if (hScrollBar_SwThresholdUpOn.Value == 101)
            {
                textBox_SwThresholdUpOn.Text = ConstantString.TextMask;
            }
            else
            {
                textBox_SwThresholdUpOn.Text = ((byte)hScrollBar_SwThresholdUpOn.Value).ToString() + ConstantString.TextPercent;
            }
            DaliInfo.DevInfoBackUp[_curDevIdx].CgSwitchInfo.UpOnThreshold = (byte)hScrollBar_SwThresholdUpOn.Value;
        }

        /// <summary>
        /// Same as the up-on handler, but for the down-off threshold.
        /// </summary>
        private void hScrollBar_SwThresholdDownOff_Scroll(object sender, ScrollEventArgs e)
        {
            if (hScrollBar_SwThresholdDownOff.Value == 101)
            {
                textBox_SwThresholdDownOff.Text = ConstantString.TextMask;
            }
            else
            {
                textBox_SwThresholdDownOff.Text = ((byte)hScrollBar_SwThresholdDownOff.Value).ToString() + ConstantString.TextPercent;
            }
            DaliInfo.DevInfoBackUp[_curDevIdx].CgSwitchInfo.DownOffThreshold = (byte)hScrollBar_SwThresholdDownOff.Value;
        }

        /// <summary>
        /// Sends each value in a fixed order: up-on, up-off, down-on, down-off, then hold-off time.
        /// A value is written when writeAll is set or when it differs from DevInfoWriteBackUp.
        /// Device answers are not checked, and DevInfoWriteBackUp is not updated here.
        /// </summary>
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            byte tempData = 0;
            if (writeAll || (!(DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.UpOnThreshold == DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.UpOnThreshold)))
            {
                // Reverses the read conversion: 101 is sent as 255, and any other percentage goes
                // through PercentToDapc, e.g. an up-on threshold of 101 sends 255.
                tempData = (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.UpOnThreshold == 101) ? (byte)255 : DaliCmd.PercentToDapc[DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.UpOnThreshold];
                Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.Store_DTR_As_UpOn_Threshold, tempData);
            }
            if (writeAll || (!(DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.UpOffThreshold == DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.UpOffThreshold)))
            {
                tempData = (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.UpOffThreshold == 101) ? (byte)255 : DaliCmd.PercentToDapc[DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.UpOffThreshold];
                Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.Store_DTR_As_UpOff_Threshold, tempData);
            }
            if (writeAll || (!(DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DownOnThreshold == DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.DownOnThreshold)))
            {
                tempData = (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DownOnThreshold == 101) ? (byte)255 : DaliCmd.PercentToDapc[DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DownOnThreshold];
                Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.Store_DTR_As_DownOn_Threshold, tempData);
            }
            if (writeAll || (!(DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DownOffThreshold == DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.DownOffThreshold)))
            {
                tempData = (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DownOffThreshold == 101) ? (byte)255 : DaliCmd.PercentToDapc[DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DownOffThreshold];
                Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.Store_DTR_As_DownOff_Threshold, tempData);
            }
            if (writeAll || (!(DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.ErrorHoldOffTime == DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.ErrorHoldOffTime)))
            {
                // The hold-off time is sent unconverted, matching how it is read.
                Comm.ConnectedComm.WriteToCGSwitch((CGAddr)addrIdx, cg_sw_cmd.Store_DTR_As_Error_HoldOff_Time, DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.ErrorHoldOffTime);
            }
        }

        /// <summary>
        /// Runs the whole read on the calling thread and returns only after all seven queries
        /// finish; the controls are not refreshed here, so update_details must be called afterward
        /// to show the new values.
        /// </summary>
        public void DaliInfoRead(byte addrIdx)
        {
            AysnRead task = new AysnRead();
            task.addrIdx = addrIdx;
            task.UIUpdateDelegate = update_details;
            task.DoReadWork(false);
        }
    }
}
