/*
 * Displays and edits the relay settings held in DaliInfo.DevInfoBackUp[index].CgSwitchInfo for one
 * device, and moves those settings to and from the device over Comm.ConnectedComm. update_details
 * refreshes the controls from the stored data, and the change handlers write each edit straight
 * back into DevInfoBackUp. The _updating flag stops those handlers from writing while a refresh is
 * setting the controls. DaliParaWrite sends parameter groups to the device, either all of them or
 * only those that differ from DevInfoWriteBackUp. DaliInfoRead queries the device into
 * DaliInfo.DevInfo, falling back to DevInfoBackUp values when an answer is missing or out of
 * range.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

using System.IO.DaliClient;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System.IO.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// RelayModuleConfigure.xaml 的交互逻辑
    /// </summary>
    public partial class RelayModuleConfigure : UserControl, IPanelOperation
    {
        const int AnswerNotReceived = 1;
        const int AnswerReceivedNormal = 2;
        const int AnswerInvalidFrame = 3;

        const int Number = 0;
        const int ShortAddrIdx = 1;
        const int GroupIndex = 2;
        const int SceneIndex = 3;
        const int LocationIndex = 4;
        const int DevTypeIndex = 5;
        const int VersionIndex = 6;

        private DaliAnswer Answer = new DaliAnswer();
        /// <summary>
        /// Index into the DaliInfo arrays that every change handler edits. It is set only by
        /// update_details_function, so the handlers act on whichever device was shown last.
        /// </summary>
        int _currentDevIndex = 0;

        /// <summary>
        /// True while update_details_function assigns control values. Every change handler checks
        /// it, so the programmatic refresh does not write the same values back or apply the mode
        /// defaults set in comboBox_operation_mode_SelectedIndexChanged.
        /// </summary>
        bool _updating = false;

        //构造函数
        public RelayModuleConfigure()
        {
            InitializeComponent();

            // The controls are filled at construction only when the view model holds an address
            // other than 255. With 255 they stay empty until update_details is called.
            if (ContentVm.SelectedDeviceAddr != 255)
            {
                update_details(ContentVm.SelectedDeviceAddr);
            }
        }

        /// <summary>
        /// 委托更新
        /// </summary>
        /// <param name="devIndex"></param>
        public void update_details(byte devIndex)
        {
            // CheckAccess is true only on the thread that owns this control. Any other caller is
            // moved to the application dispatcher with the synchronous Invoke, so it blocks until
            // the refresh has run at ApplicationIdle priority.
            if (this.CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                          new Action(delegate
                          {
                              update_details_function(devIndex);
                          }));
            }
        }

        #region  界面显示
        /// <summary>
        /// Copies the stored switch settings for devIndex into the controls and enables only the
        /// groups that apply to the stored operation mode. It must run on the UI thread, and it
        /// raises _updating for its whole body.
        /// </summary>
        public void update_details_function(byte devIndex)
        {
            _updating = true;

            _currentDevIndex = devIndex;

            // ItemsSource is assigned before SelectedIndex so that the index refers to the entries
            // of DEV_CG_SWITCH_INFO.OperateModeString.
            comboBox_SwOperationMode.ItemsSource = DEV_CG_SWITCH_INFO.OperateModeString;
            // Each mode from 0 to 4 selects its own combo entry and enables a different set of
            // groups. Mode 0 allows only repeat and power-down behaviour, mode 1 adds the
            // delay-off time, mode 2 allows delay-off and delay-on, and modes 3 and 4 disable all
            // four groups.
            if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode == 0)
            {
                comboBox_SwOperationMode.SelectedIndex = 0;
                groupBox_SwDelayOff.IsEnabled = false;
                groupbox_SwSwitchOnRepeat.IsEnabled = true;
                groupBox_SwDelayOn.IsEnabled = false;
                // The power-down group stays disabled when PowerDown is above SwPowerDown.Max, for
                // example 0xff after a failed read in AysnRead.DoReadWork.
                if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.PowerDown <= (int)SwPowerDown.Max)
                    groupBox_SwPowerDownBehavior.IsEnabled = true;
                else
                    groupBox_SwPowerDownBehavior.IsEnabled = false;
            }
            else if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode == 1)
            {
                comboBox_SwOperationMode.SelectedIndex = 1;
                groupBox_SwDelayOff.IsEnabled = true;
                groupbox_SwSwitchOnRepeat.IsEnabled = true;
                groupBox_SwDelayOn.IsEnabled = false;
                if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.PowerDown <= (int)SwPowerDown.Max)
                    groupBox_SwPowerDownBehavior.IsEnabled = true;
                else
                    groupBox_SwPowerDownBehavior.IsEnabled = false;
            }
            else if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode == 2)
            {
                comboBox_SwOperationMode.SelectedIndex = 2;
                groupBox_SwDelayOff.IsEnabled = true;
                groupbox_SwSwitchOnRepeat.IsEnabled = false;
                groupBox_SwDelayOn.IsEnabled = true;
                groupBox_SwPowerDownBehavior.IsEnabled = false;
            }
            else if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode == 3)
            {
                comboBox_SwOperationMode.SelectedIndex = 3;
                groupBox_SwDelayOff.IsEnabled = false;
                groupbox_SwSwitchOnRepeat.IsEnabled = false;
                groupBox_SwDelayOn.IsEnabled = false;
                groupBox_SwPowerDownBehavior.IsEnabled = false;
            }
            else if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode == 4)
            {
                comboBox_SwOperationMode.SelectedIndex = 4;
                groupBox_SwDelayOff.IsEnabled = false;
                groupbox_SwSwitchOnRepeat.IsEnabled = false;
                groupBox_SwDelayOn.IsEnabled = false;
                groupBox_SwPowerDownBehavior.IsEnabled = false;
            }
            else
            {
                // Any other stored mode, including 5, which the selection handler can store,
                // leaves the combo without a selection and disables every group.
                comboBox_SwOperationMode.SelectedItem = null;
                groupBox_SwDelayOff.IsEnabled = false;
                groupbox_SwSwitchOnRepeat.IsEnabled = false;
                groupBox_SwDelayOn.IsEnabled = false;
                groupBox_SwPowerDownBehavior.IsEnabled = false;
            }
            checkBox_SwSwitchOnRepeat.IsChecked = (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.Repeat == 1);
            checkBox_SwDelayOn.IsChecked = (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.DelayOn == 1);
            // FollowUpTime is a count of seconds split into minutes and seconds. For example, 125
            // gives 125/60 = 2 minutes and 125 % 60 = 5 seconds. A value above SwDelayOff.Max is
            // shown as 0:00 but is not changed in the stored data.
            if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.FollowUpTime <= (int)SwDelayOff.Max)
            {
                numericUpDown_SwDelayOffMinute.Value =  DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.FollowUpTime/60;
                numericUpDown_SwDelayOffSecond.Value =  DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.FollowUpTime % 60;
            }
            else
            {
                numericUpDown_SwDelayOffMinute.Value = 0;
                numericUpDown_SwDelayOffSecond.Value = 0;
            }

            comboBox_SwPowerDown.ItemsSource = DEV_CG_SWITCH_INFO.PowerOnBehaviorString;
            // The power-down combo index is the PowerDown byte itself. An out-of-range value such
            // as 0xff shows no selection.
            if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.PowerDown <= (int)SwPowerDown.Max)
                comboBox_SwPowerDown.SelectedIndex = DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.PowerDown;
            else
                comboBox_SwPowerDown.SelectedItem = null;

            // The flag is cleared only at the end, so handlers fired by any of the assignments
            // above are ignored.
            _updating = false;
        }
        #endregion

        #region 界面改变参数
        /// <summary>
        /// Stores the new operation mode in DevInfoBackUp, updates which groups are enabled, and
        /// for some modes resets dependent controls to defaults. These resets go through the
        /// controls, so their own handlers can store the new values, because _updating is false
        /// here.
        /// </summary>
        private void comboBox_operation_mode_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_updating)
            {
                if (comboBox_SwOperationMode.SelectedIndex == 0)
                {
                    // The mode is stored before the dependent controls change.
                    // numericUpDown_follow_up_ValueChanged reads OperationMode to decide its
                    // 1-second minimum, so it must already see the new mode.
                    DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode = 0;

                    // Mode 0 clears repeat, and mode 1 sets it, through the checkbox rather than
                    // in the stored data.
                    checkBox_SwSwitchOnRepeat.IsChecked = false;
                    groupBox_SwDelayOff.IsEnabled = false;
                    groupbox_SwSwitchOnRepeat.IsEnabled = true;
                    groupBox_SwDelayOn.IsEnabled = false;
                    if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.PowerDown <= (int)SwPowerDown.Max)
                        groupBox_SwPowerDownBehavior.IsEnabled = true;
                    else
                        groupBox_SwPowerDownBehavior.IsEnabled = false;
                }

                else if (comboBox_SwOperationMode.SelectedIndex == 1)
                {
                    DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode = 1;

                    checkBox_SwSwitchOnRepeat.IsChecked = true;
                    groupBox_SwDelayOff.IsEnabled = true;
                    groupbox_SwSwitchOnRepeat.IsEnabled = true;
                    groupBox_SwDelayOn.IsEnabled = false;
                    if (DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.PowerDown <= (int)SwPowerDown.Max)
                        groupBox_SwPowerDownBehavior.IsEnabled = true;
                    else
                        groupBox_SwPowerDownBehavior.IsEnabled = false;

                    // Mode 1 resets the delay-off time to 0:00. The 1-second minimum applies only
                    // to mode 2, so zero is kept.
                    numericUpDown_SwDelayOffMinute.Value = 0;
                    numericUpDown_SwDelayOffSecond.Value = 0;
                }
                else if (comboBox_SwOperationMode.SelectedIndex == 2)
                {
                    DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode = 2;

                    groupBox_SwDelayOff.IsEnabled = true;
                    groupbox_SwSwitchOnRepeat.IsEnabled = false;
                    groupBox_SwDelayOn.IsEnabled = true;
                    groupBox_SwPowerDownBehavior.IsEnabled = false;

                    // Mode 2 defaults the delay to 10 minutes, which is 600 seconds once the value
                    // handler combines minutes and seconds.
                    numericUpDown_SwDelayOffMinute.Value = 10;
                    numericUpDown_SwDelayOffSecond.Value = 0;
                }
                else if (comboBox_SwOperationMode.SelectedIndex == 3)
                {
                    DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode = 3;

                    groupBox_SwDelayOff.IsEnabled = false;
                    groupbox_SwSwitchOnRepeat.IsEnabled = false;
                    groupBox_SwDelayOn.IsEnabled = false;
                    groupBox_SwPowerDownBehavior.IsEnabled = false;
                }
                else if (comboBox_SwOperationMode.SelectedIndex == 4)
                {
                    DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode = 4;

                    groupBox_SwDelayOff.IsEnabled = false;
                    groupbox_SwSwitchOnRepeat.IsEnabled = false;
                    groupBox_SwDelayOn.IsEnabled = false;
                    groupBox_SwPowerDownBehavior.IsEnabled = false;
                }
                else if (comboBox_SwOperationMode.SelectedIndex == 5)
                {
                    // Mode 5 can be chosen here, but update_details_function has no branch for it
                    // and shows such a device with no selection.
                    DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode = 5;

                    groupBox_SwDelayOff.IsEnabled = false;
                    groupbox_SwSwitchOnRepeat.IsEnabled = false;
                    groupBox_SwDelayOn.IsEnabled = false;
                    groupBox_SwPowerDownBehavior.IsEnabled = false;
                }
            }
            // SelectionChanged is a bubbling routed event. Marking it handled keeps the selection
            // change from reaching handlers on parent elements.
            e.Handled = true;
        }
        private void checkBox_Repeat_CheckedChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                // Repeat is stored as 1 when checked and 0 otherwise. This matches the == 1 test
                // used when the checkbox is filled.
                DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.Repeat = checkBox_SwSwitchOnRepeat.IsChecked.Value ? (byte)1:(byte)0;
            }
        }

        private void checkBox_Delay_On_CheckedChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                // DelayOn uses the same 1/0 encoding as Repeat.
                DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.DelayOn = checkBox_SwDelayOn.IsChecked.Value ? (byte)1:(byte)0;
            }
        }
        private void numericUpDown_follow_up_ValueChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                // In mode 2 a total delay of 0 seconds is raised to 1 second before it is stored.
                // In every other mode 0:00 is allowed.
                if(numericUpDown_SwDelayOffMinute.Value == 0 && numericUpDown_SwDelayOffSecond.Value < 1 && DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.OperationMode == 2)
                {
                    numericUpDown_SwDelayOffSecond.Value = 1;
                }
                // The stored delay is minutes * 60 + seconds. For example, 10 and 0 give 600, and
                // 2 and 5 give 125. The controls hold nullable values, so the result is unwrapped
                // with .Value.
                DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.FollowUpTime = (numericUpDown_SwDelayOffMinute.Value * 60 + numericUpDown_SwDelayOffSecond.Value).Value;
            }
        }

        private void comboBox_SwPowerDown_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_updating)
            {
                // The selected index becomes the PowerDown byte only when it does not exceed
                // SwPowerDown.Max.
                if (comboBox_SwPowerDown.SelectedIndex <= (int)SwPowerDown.Max)
                {
                    DaliInfo.DevInfoBackUp[_currentDevIndex].CgSwitchInfo.PowerDown = (byte)comboBox_SwPowerDown.SelectedIndex;
                }
            }
            e.Handled = true;
        }
        #endregion 界面改变参数

        #region 读取下发参数
        /// <summary>
        /// Sends the edited settings of device addrIdx as six parameter writes, in order 0, 1, 2,
        /// 3, 5, 4. A write is skipped when writeAll is false and its fields match
        /// DevInfoWriteBackUp. Two-byte values go high byte first, so a FollowUpTime of 600 is sent
        /// as 0x02 then 0x58. CurrentFeedback is also skipped in change-only mode when it is above
        /// SwCurrent.Max, for example 0xff after a failed read, but writeAll sends it anyway.
        /// Parameter 5 combines AvgCurrent (high, low) with CurrentHyster as its third byte.
        /// </summary>
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            //写继电器操作模式
            if (writeAll || (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.OperationMode != DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.OperationMode))
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_0, DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.OperationMode, 0, 0, true);
            //写duplicate & switchon delay
            if (writeAll || (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.Repeat != DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.Repeat || DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DelayOn != DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.DelayOn))
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_1, DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.Repeat, DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DelayOn, 0, true);
            //写delay time
            if (writeAll || (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.FollowUpTime != DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.FollowUpTime))
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_2, (byte)(DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.FollowUpTime >> 8), (byte)DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.FollowUpTime, 0, true);

            //写当前反馈方式
            if (writeAll || (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentFeedback != DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.CurrentFeedback && DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentFeedback <= (int)SwCurrent.Max))
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_3, DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentFeedback, 0, 0, true);
            //写平均功耗 & 磁滞系数
            if (writeAll || (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.AvgCurrent != DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.AvgCurrent || DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentHyster != DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.CurrentHyster))
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_5, (byte)(DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.AvgCurrent >> 8), (byte)DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.AvgCurrent,
                DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentHyster, true);

            //写powerup 行为           
            if (writeAll || DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.PowerDown != DaliInfo.DevInfoWriteBackUp[addrIdx].CgSwitchInfo.PowerDown)
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_4, DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.PowerDown, 0, 0, true);

        }

        #endregion

        #region "--设备信息读取--"


        /// <summary>
        /// Runs the device read on the calling thread through an AysnRead instance, giving it the
        /// device index and update_details as the refresh delegate.
        /// </summary>
        public void DaliInfoRead(byte addrIdx)
        {
            AysnRead taskInstance = new AysnRead();
            taskInstance.addrIdx = addrIdx;
            taskInstance.UIUpdateDelegate = update_details;
            taskInstance.DoReadWork(false);
        }


        /// <summary>
        /// Holds the device index and a refresh delegate, and performs the sequence of parameter
        /// queries for that one device.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code")]
        class AysnRead
        {
            public delegate void UpdateUIDelegate(byte devIndex);

            public byte addrIdx;

            public UpdateUIDelegate UIUpdateDelegate;
            /// <summary>
            /// Sends six queries in order 0, 1, 2, 3, 5, 4 and stores each usable answer in
            /// DaliInfo.DevInfo. For most fields, a missing answer, an abnormal answer type or an
            /// out-of-range value copies the current DevInfoBackUp value instead. This leaves
            /// DevInfo equal to the edited copy for that field. CurrentFeedback and PowerDown are
            /// handled differently, as noted at their queries.
            /// </summary>
            public void DoReadWork(bool updateForm)
            {
                DaliAnswer Answer = null;

                // An answer is used only when it is non-null and of type Answer_Received_Normal.
                // Each of the six queries applies the same test.
                Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_0, true);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    // A mode byte above SwOperationMode.Max is treated like no answer.
                    if (Answer.AnswerData[0] > (int)SwOperationMode.Max)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.OperationMode = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.OperationMode;
                    }
                    else
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.OperationMode = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.OperationMode = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.OperationMode;
                }

                // One answer carries two fields: byte 0 is Repeat and byte 1 is DelayOn. Each byte
                // is range-checked on its own, so one can be accepted while the other falls back.
                Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_1, true);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    if (Answer.AnswerData[0] > (int)SwRepeat.Max)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.Repeat = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.Repeat;
                    }
                    else DaliInfo.DevInfo[addrIdx].CgSwitchInfo.Repeat = Answer.AnswerData[0];
                    if (Answer.AnswerData[1] > (int)SwDelayOn.Max)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DelayOn = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DelayOn;
                    }
                    else DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DelayOn = Answer.AnswerData[1];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.Repeat = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.Repeat;
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.DelayOn = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.DelayOn;
                }

                Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_2, true);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    // The device sends the time high byte first, e.g. 0x02, 0x58 gives 600 s.
                    // Values above 7259 keep the value already held in DevInfoBackUp.
                    if (((Answer.AnswerData[0] << 8) | Answer.AnswerData[1]) > (int)SwDelayOff.Max)
                    {
                        // An out-of-range delay time keeps the DevInfoBackUp value. An in-range
                        // value is stored as a ushort.
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.FollowUpTime = (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.FollowUpTime);
                    }
                    else DaliInfo.DevInfo[addrIdx].CgSwitchInfo.FollowUpTime = (ushort)((Answer.AnswerData[0] << 8) | Answer.AnswerData[1]);
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.FollowUpTime = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.FollowUpTime;
                }

                // For current feedback, there is no fallback to the backup value.
                Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_3, true);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    if (Answer.AnswerData[0] > (int)SwCurrent.Max)
                    {
                        // An out-of-range or missing answer marks CurrentFeedback as 0xff in both
                        // DevInfo and DevInfoBackUp. DaliParaWrite then skips this field unless
                        // writeAll is set.
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.CurrentFeedback = 0xff;
                        DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentFeedback = 0xff;
                    }
                    else
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.CurrentFeedback = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.CurrentFeedback = 0xff;
                    DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentFeedback = 0xff;
                }

                // Parameter 5 returns three bytes: bytes 0 and 1 form the 16-bit average current,
                // high byte first, and byte 2 is the hysteresis. Each value must lie within its
                // own Min..Max range, or else the backup value is kept.
                Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_5, true);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    if (((Answer.AnswerData[0] << 8) | Answer.AnswerData[1]) < (int)SwCurrentAvg.Min || ((Answer.AnswerData[0] << 8) | Answer.AnswerData[1]) > (int)SwCurrentAvg.Max)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.AvgCurrent = (DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.AvgCurrent);
                    }
                    else DaliInfo.DevInfo[addrIdx].CgSwitchInfo.AvgCurrent = (ushort)((Answer.AnswerData[0] << 8) | Answer.AnswerData[1]);

                    if (Answer.AnswerData[2] < (int)SwCurrentHys.Min || Answer.AnswerData[2] > (int)SwCurrentHys.Max)
                    {
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.CurrentHyster = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentHyster;
                    }
                    else DaliInfo.DevInfo[addrIdx].CgSwitchInfo.CurrentHyster = Answer.AnswerData[2];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.AvgCurrent = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.AvgCurrent;
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.CurrentHyster = DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.CurrentHyster;
                }

                // Power-down behaviour follows the current-feedback rule: an invalid or missing
                // answer marks it 0xff in both copies.
                Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_4, true);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    if (Answer.AnswerData[0] > (int)SwPowerDown.Max)
                    {
                        // With PowerDown at 0xff, update_details_function shows no power-down
                        // selection and disables the power-down group.
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.PowerDown = 0xff;
                        DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.PowerDown = 0xff;
                    }
                    else
                        DaliInfo.DevInfo[addrIdx].CgSwitchInfo.PowerDown = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgSwitchInfo.PowerDown = 0xff;
                    DaliInfo.DevInfoBackUp[addrIdx].CgSwitchInfo.PowerDown = 0xff;
                }

                return;
            }
        }
        #endregion
    }
}
