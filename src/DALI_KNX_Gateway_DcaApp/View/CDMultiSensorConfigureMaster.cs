/*
 * Edits one device's motion-sensor master parameters, plus the slave target address, in a WPF
 * panel. update_details_function fills the controls from DaliInfo.DevInfoBackUp. The change
 * handlers then write each edit back into that same backup entry, for the device index the panel
 * last showed. The _updating flag keeps the fill itself from being written back. Levels converts
 * between combo-box positions and stored level bytes in both directions. The nested AysnRead reads
 * the device query by query into DevInfo, can trigger a redraw, and uses the shared Query helper,
 * which returns the answer bytes or null.
 */
using System;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Threading;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using LanguageSwitch;
using IntegerUpDown = Xceed.Wpf.Toolkit.IntegerUpDown;
namespace DALI_KNX_Gateway_DcaApp.View
{
    public partial class CDMultiSensorConfigureMaster : UserControl, IPanelOperation
    {
        /// <summary>
        /// While true, the change handlers store nothing: update_details is filling the controls.
        /// </summary>
        bool _updating = false;
        /// <summary>
        /// Starts at 0, so a handler that runs before the first fill stores into device 0;
        /// update_details_function moves it.
        /// </summary>
        int _curDevIdx = 0;                                 // Device the handlers store into

        /// <summary>
        /// The level that entry i of SwitchOnLevelString, LockLevelString, UnlockLevelString and
        /// MinMaxLevelString stands for: MsLockBehavior's values in the order of those lists (100 %
        /// down to 5 %, Off, None). "Calculated", the twelfth switch-on entry, takes Off's 0.
        /// </summary>
        internal static readonly byte[] Levels = { 100, 90, 80, 70, 60, 50, 40, 30, 20, 10, 5, 0, 101 };

        /// <summary>
        /// The bounds come from each Ms* type's Min and Max and are set here, before any value is
        /// loaded, so every later fill is checked against them.
        /// </summary>
        public CDMultiSensorConfigureMaster()
        {
            InitializeComponent();
            SetBounds(numericUpDown_MsFollowUpTime, (int)MsFollowUpTime.Min, (int)MsFollowUpTime.Max);
            SetBounds(numericUpDown_MsDelayOnTime, (int)MsDelayOnTime.Min, (int)MsDelayOnTime.Max);
            SetBounds(numericUpDown_MsDelayOffTime, (int)MsDelayOffTime.Min, (int)MsDelayOffTime.Max);
            SetBounds(numericUpDown_MsBurnInTime, (int)MsBurnInTime.Min, (int)MsBurnInTime.Max);
            SetBounds(numericUpDown_MsSetValueBrightness, (int)MsBrightness.Min, (int)MsBrightness.Max);
            SetBounds(numericUpDown_MsSwitchOffHys, (int)MsSwitchOffHys.Min, (int)MsSwitchOffHys.Max);
            SetBounds(numericUpDown_MsRegulateLag, (int)MsRegulateLag.Min, (int)MsRegulateLag.Max);
            SetBounds(numericUpDown_MsOrientationLightLevel, (int)MsOrienLevel.Min, (int)MsOrienLevel.Max);
            SetBounds(numericUpDown_MsOrientationLightTime, (int)MsOrienTime.Min, (int)MsOrienTime.Max);
            SetBounds(numericUpDown_MsOffsetBrightness, (int)MsOffsetValue.Min, (int)MsOffsetValue.Max);
            SetBounds(numericUpDown_MsOffsetBrightnessCh1Ch3, (int)MsOffsetValueCh3.Min, (int)MsOffsetValueCh3.Max);
        }

        /// <summary>
        /// A shared static helper so the bounds for each box are set in one call, lower then upper.
        /// </summary>
        internal static void SetBounds(IntegerUpDown box, int min, int max)
        {
            box.Minimum = min;
            box.Maximum = max;
        }

        /// <summary>
        /// Shows items in box and selects entry index; an index with no entry shows no selection.
        /// </summary>
        internal static void FillComboBox(ComboBox box, string[] items, int index)
        {
            box.ItemsSource = items;
            // ItemsSource is set before SelectedIndex so the index refers to the new list. A
            // stored level not found in Levels makes Array.IndexOf return -1 and leaves the box
            // blank. For example, a MinLevel of 55 gives -1. Setting SelectedIndex raises
            // SelectionChanged, which the handler ignores while _updating is true.
            box.SelectedIndex = (index >= 0 && index < items.Length) ? index : -1;
        }

        /// <summary>
        /// Looks the entry up again on every access using _curDevIdx, so the handlers always follow
        /// the device most recently shown.
        /// </summary>
        DEV_MOTION_INFO_MASTER MasterInfo
        {
            get { return System.IO.DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo; }
        }

        // Wrapper function: read paths call in from other threads, controls live on the UI thread.
        public void update_details(byte devIndex)
        {
            // CheckAccess is true only on the thread that owns this control's dispatcher, so the
            // fill runs directly there.
            if (this.CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                // Invoke blocks the calling thread until the fill has run. ApplicationIdle lets
                // input and rendering work queued ahead of it finish first.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => update_details_function(devIndex)));
            }
        }

        /// <summary>
        /// Fills the controls from DevInfoBackUp[devIndex], the fields DaliParaWrite sends.
        /// </summary>
        public void update_details_function(byte devIndex)
        {
            // The index is stored before anything else so that MasterInfo, one line down, reads
            // the right device.
            _curDevIdx = devIndex;
            // Set before any control is touched, so every change event raised by the assignments
            // below returns without storing.
            _updating = true;
            DEV_MOTION_INFO_MASTER m = MasterInfo;

            // The target address belongs to the slave info of the same device, so its strings come
            // from the slave type, not from MasterInfo.
            FillComboBox(comboBox_MsTargetAddress, DEV_MOTION_INFO_SLAVE.TargetAddressString, System.IO.DaliInfo.DaliInfo.DevInfoBackUp[devIndex].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.TargetAddress);
            FillComboBox(comboBox_MsOperationMode, DEV_MOTION_INFO_MASTER.MasterModeString, m.OperationMode);
            FillComboBox(comboBox_MsOutputType, DEV_MOTION_INFO_MASTER.OutputTypeString, m.OutputType);
            FillComboBox(comboBox_MsPowerOnBehavior, DEV_MOTION_INFO_MASTER.PowerOnBehaviorString, m.PowerOnBehavior);
            FillComboBox(comboBox_MsCentralOffBehavior, DEV_MOTION_INFO_MASTER.CentralOffBehaviorString, m.CentralOffBehavior);
            FillComboBox(comboBox_MsTransientTime, DEV_MOTION_INFO_MASTER.TransientTimeString, m.TransientTime);
            // The stored byte is turned back into a list position. For example, a stored 50 gives
            // index 5, and a stored 0 gives index 11, the first match for 0.
            FillComboBox(comboBox_MsSwitchOnLevel, DEV_MOTION_INFO_MASTER.SwitchOnLevelString, Array.IndexOf(Levels, m.SwitchOnLevel));
            FillComboBox(comboBox_MsMinLevel, DEV_MOTION_INFO_MASTER.MinMaxLevelString, Array.IndexOf(Levels, m.MinLevel));
            FillComboBox(comboBox_MsMaxLevel, DEV_MOTION_INFO_MASTER.MinMaxLevelString, Array.IndexOf(Levels, m.MaxLevel));
            FillComboBox(comboBox_MsRegulateSpeed, DEV_MOTION_INFO_MASTER.RegulateSpeedString, m.RegulateSpeed);
            // MsOrienControl: 0 is Off, 1 and 2 are the two entries of OrienControlString.
            FillComboBox(comboBox_MsOrientationLight, new[] { XmlLangDictionary.Get("Off", "Off"), DEV_MOTION_INFO_MASTER.OrienControlString[0], DEV_MOTION_INFO_MASTER.OrienControlString[1] }, m.OrientationLight);
            FillComboBox(comboBox_MsLockingLevel, DEV_MOTION_INFO_MASTER.LockLevelString, Array.IndexOf(Levels, m.LockingLevel));
            FillComboBox(comboBox_MsUnlockingLevel, DEV_MOTION_INFO_MASTER.UnlockLevelString, Array.IndexOf(Levels, m.UnlockingLevel));
            FillComboBox(comboBox_MsBoardLightMode, DEV_MOTION_INFO_MASTER.BoardModeString, m.BoardLightMode);
            FillComboBox(comboBox_MsBoardLightOutputType, DEV_MOTION_INFO_MASTER.BoardOutputTypeString, m.BoardLightOutputType);

            // Values outside a box's Ms* bounds show clamped; the stored value stays as it is.
            numericUpDown_MsFollowUpTime.Value = m.FollowUpTime;
            numericUpDown_MsDelayOnTime.Value = m.DelayOnTime;
            numericUpDown_MsDelayOffTime.Value = m.DelayOffTime;
            numericUpDown_MsBurnInTime.Value = m.BurnInTime;
            numericUpDown_MsSetValueBrightness.Value = m.SetValueBrightness;
            numericUpDown_MsSwitchOffHys.Value = m.SwitchOffHys;
            numericUpDown_MsRegulateLag.Value = m.RegulateLag;
            numericUpDown_MsOrientationLightLevel.Value = m.OrientationLightLevel;
            numericUpDown_MsOrientationLightTime.Value = m.OrientationLightTime;
            numericUpDown_MsOffsetBrightness.Value = m.OffsetBrightness;
            numericUpDown_MsOffsetBrightnessCh1Ch3.Value = m.OffsetBrightnessCh1Ch3;

            // Any nonzero byte shows as checked. A stored 2 therefore shows checked and only
            // becomes 1 if the user toggles the box.
            checkBox_MsTooBrightActive.IsChecked = (m.TooBrightActive != 0);
            checkBox_MsOffsetActive.IsChecked = (m.OffsetActive != 0);
            checkBox_MsOffsetActiveCh1Ch3.IsChecked = (m.OffsetActiveCh1Ch3 != 0);
            checkBox_MsBoardActive.IsChecked = (m.BoardActive != 0);
            checkBox_MsPbMainLightActive.IsChecked = (m.PbMainLightActive != 0);

            // Cleared only after every control is set, so from here on user edits are stored
            // again.
            _updating = false;
        }

        /**
         * Called if a master combo box gets changed: stores its field into DevInfoBackUp
         */
        private void comboBox_Ms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marked handled before the _updating check, so even events raised during a fill stop
            // bubbling to parent elements.
            e.Handled = true;
            int i = ((ComboBox)sender).SelectedIndex;
            // An index of -1 means no selection, as after FillComboBox finds no match; storing
            // then would index Levels at -1.
            if (_updating || i < 0)
                return;
            // Most boxes store their position as the byte itself. The four level boxes map it
            // through Levels instead, so index 10 stores 5 and index 0 stores 100.
            DEV_MOTION_INFO_MASTER m = MasterInfo;
            // The target address goes into the slave info of the current device; every other box
            // writes to the master info.
            if (sender == comboBox_MsTargetAddress) System.IO.DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo.TargetAddress = (byte)i;
            else if (sender == comboBox_MsOperationMode) m.OperationMode = (byte)i;
            else if (sender == comboBox_MsOutputType) m.OutputType = (byte)i;
            else if (sender == comboBox_MsPowerOnBehavior) m.PowerOnBehavior = (byte)i;
            else if (sender == comboBox_MsCentralOffBehavior) m.CentralOffBehavior = (byte)i;
            else if (sender == comboBox_MsTransientTime) m.TransientTime = (byte)i;
            else if (sender == comboBox_MsSwitchOnLevel) m.SwitchOnLevel = Levels[i];
            else if (sender == comboBox_MsMinLevel) m.MinLevel = Levels[i];
            else if (sender == comboBox_MsMaxLevel) m.MaxLevel = Levels[i];
            else if (sender == comboBox_MsRegulateSpeed) m.RegulateSpeed = (byte)i;
            else if (sender == comboBox_MsOrientationLight) m.OrientationLight = (byte)i;
            else if (sender == comboBox_MsLockingLevel) m.LockingLevel = Levels[i];
            else if (sender == comboBox_MsUnlockingLevel) m.UnlockingLevel = Levels[i];
            else if (sender == comboBox_MsBoardLightMode) m.BoardLightMode = (byte)i;
            else if (sender == comboBox_MsBoardLightOutputType) m.BoardLightOutputType = (byte)i;
        }

        /**
         * Called if a master number box gets changed; an empty box stores nothing
         */
        private void numericUpDown_Ms_ValueChanged(object sender, EventArgs e)
        {
            // Value is null while the box is empty, and an empty box leaves the stored field
            // unchanged.
            int? v = ((IntegerUpDown)sender).Value;
            if (_updating || v == null)
                return;
            DEV_MOTION_INFO_MASTER m = MasterInfo;
            // The fields set from the int directly are the ones DoReadWork reads as two bytes; the
            // fields cast to byte are the one-byte fields.
            if (sender == numericUpDown_MsFollowUpTime) m.FollowUpTime = v.Value;
            else if (sender == numericUpDown_MsDelayOnTime) m.DelayOnTime = v.Value;
            else if (sender == numericUpDown_MsDelayOffTime) m.DelayOffTime = v.Value;
            else if (sender == numericUpDown_MsBurnInTime) m.BurnInTime = (byte)v.Value;
            else if (sender == numericUpDown_MsSetValueBrightness) m.SetValueBrightness = v.Value;
            else if (sender == numericUpDown_MsSwitchOffHys) m.SwitchOffHys = v.Value;
            else if (sender == numericUpDown_MsRegulateLag) m.RegulateLag = (byte)v.Value;
            else if (sender == numericUpDown_MsOrientationLightLevel) m.OrientationLightLevel = (byte)v.Value;
            else if (sender == numericUpDown_MsOrientationLightTime) m.OrientationLightTime = v.Value;
            else if (sender == numericUpDown_MsOffsetBrightness) m.OffsetBrightness = (byte)v.Value;
            else if (sender == numericUpDown_MsOffsetBrightnessCh1Ch3) m.OffsetBrightnessCh1Ch3 = (byte)v.Value;
        }

        /**
         * Called if a master check box gets changed: checked stores 1, unchecked 0
         */
        private void checkBox_Ms_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // During a fill, IsChecked assignments raise this handler as well, so it must return
            // before storing anything.
            if (_updating)
                return;
            // Comparing with true turns both false and a null (indeterminate) state into 0.
            byte v = (((CheckBox)sender).IsChecked == true) ? (byte)1 : (byte)0;
            DEV_MOTION_INFO_MASTER m = MasterInfo;
            if (sender == checkBox_MsTooBrightActive) m.TooBrightActive = v;
            else if (sender == checkBox_MsOffsetActive) m.OffsetActive = v;
            else if (sender == checkBox_MsOffsetActiveCh1Ch3) m.OffsetActiveCh1Ch3 = v;
            else if (sender == checkBox_MsBoardActive) m.BoardActive = v;
            else if (sender == checkBox_MsPbMainLightActive) m.PbMainLightActive = v;
        }

        /// <summary>
        /// The caller sets addrIdx and, if it wants a redraw, UIUpdateDelegate, then calls
        /// DoReadWork. DoReadWork runs on the caller's thread, so a delegate that touches controls
        /// has to switch threads itself.
        /// </summary>
        private class AysnRead
        {
            /// <summary>
            /// Receives the device index that was just read.
            /// </summary>
            public delegate void UpdateUIDelegate(Byte addrIdx);

            /// <summary>
            /// Used both as the index into DevInfo and DevInfoBackUp and, cast to CGAddr, as the
            /// address Query sends to.
            /// </summary>
            public byte addrIdx;

            /// <summary>
            /// May be null; DoReadWork then skips the redraw.
            /// </summary>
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
                // Results go into DevInfo. DevInfoBackUp is only read here, as the fallback
                // source, and is never written.
                var slave = System.IO.DaliInfo.DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo;
                var slaveBackUp = System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo;
                var master = System.IO.DaliInfo.DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;
                var masterBackUp = System.IO.DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;
                byte[] data;

                // Each query is its own round trip, sent one after another. A failed query only
                // makes its own fields fall back, and later queries still run.
                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_3);
                slave.TargetAddress = (data != null) ? data[0] : slaveBackUp.TargetAddress;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_4);
                master.OperationMode = (data != null) ? data[0] : masterBackUp.OperationMode;
                master.OutputType = (data != null) ? data[1] : masterBackUp.OutputType;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_5);
                // Two-byte values are combined high byte first. For example, answer bytes 0x01 and
                // 0x2C give 256 + 44 = 300.
                master.FollowUpTime = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.FollowUpTime;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_6);
                master.SetValueBrightness = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.SetValueBrightness;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_7);
                master.SwitchOnLevel = (data != null) ? data[0] : masterBackUp.SwitchOnLevel;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_8);
                master.OrientationLight = (data != null) ? data[0] : masterBackUp.OrientationLight;
                master.OrientationLightLevel = (data != null) ? data[1] : masterBackUp.OrientationLightLevel;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_9);
                master.OrientationLightTime = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.OrientationLightTime;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_10);
                master.PowerOnBehavior = (data != null) ? data[0] : masterBackUp.PowerOnBehavior;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_11);
                master.LockingLevel = (data != null) ? data[0] : masterBackUp.LockingLevel;
                master.UnlockingLevel = (data != null) ? data[1] : masterBackUp.UnlockingLevel;

                // The query numbers are not consecutive: after 11 the reads go on at 15, then 16,
                // 17, 25, and 27 to 35.
                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_15);
                master.BurnInTime = (data != null) ? data[0] : masterBackUp.BurnInTime;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_16);
                master.OffsetActive = (data != null) ? data[0] : masterBackUp.OffsetActive;
                master.OffsetBrightness = (data != null) ? data[1] : masterBackUp.OffsetBrightness;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_17);
                master.RegulateSpeed = (data != null) ? data[0] : masterBackUp.RegulateSpeed;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_25);
                master.RegulateLag = (data != null) ? data[0] : masterBackUp.RegulateLag;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_27);
                master.OffsetActiveCh1Ch3 = (data != null) ? data[0] : masterBackUp.OffsetActiveCh1Ch3;
                master.OffsetBrightnessCh1Ch3 = (data != null) ? data[1] : masterBackUp.OffsetBrightnessCh1Ch3;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_28);
                master.BoardActive = (data != null) ? data[0] : masterBackUp.BoardActive;
                master.BoardLightMode = (data != null) ? data[1] : masterBackUp.BoardLightMode;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_29);
                master.PbMainLightActive = (data != null) ? data[0] : masterBackUp.PbMainLightActive;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_30);
                master.SwitchOffHys = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.SwitchOffHys;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_31);
                master.DelayOnTime = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.DelayOnTime;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_32);
                master.DelayOffTime = (data != null) ? ((data[0] << 8) | data[1]) : masterBackUp.DelayOffTime;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_33);
                master.BoardLightOutputType = (data != null) ? data[0] : masterBackUp.BoardLightOutputType;

                // One answer carries three one-byte fields, taken from positions 0, 1 and 2.
                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_34);
                master.CentralOffBehavior = (data != null) ? data[0] : masterBackUp.CentralOffBehavior;
                master.TransientTime = (data != null) ? data[1] : masterBackUp.TransientTime;
                master.TooBrightActive = (data != null) ? data[2] : masterBackUp.TooBrightActive;

                data = Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_35);
                master.MinLevel = (data != null) ? data[0] : masterBackUp.MinLevel;
                master.MaxLevel = (data != null) ? data[1] : masterBackUp.MaxLevel;

                // The redraw is requested only after every field has been filled, so the panel
                // never shows a partly read device.
                if (updateForm && UIUpdateDelegate != null)
                {
                    UIUpdateDelegate(addrIdx);
                }
            }
        }

        /// <summary>
        /// Sends one parameter query to the device at addrIdx. Returns the answer bytes of a
        /// normal answer, else null. The other multi-sensor panels read through it too.
        /// </summary>
        internal static byte[] Query(byte addrIdx, BRANELIXCmd cmd)
        {
            // addrIdx is cast to CGAddr for the call; Answer can come back null as well as with a
            // non-normal type.
            DaliAnswer Answer = ViewModel.Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, cmd, true);
            // A null answer and any answer type other than Answer_Received_Normal both give null,
            // so callers handle them the same way and use their backup value.
            if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                return Answer.AnswerData;
            return null;
        }
    }
}
