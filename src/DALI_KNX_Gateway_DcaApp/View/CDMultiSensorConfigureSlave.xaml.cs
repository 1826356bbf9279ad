/*
 * Edits, writes and reads back the sensor-side settings of one multi-sensor device, all kept in
 * the shared DaliInfo tables. update_details fills the controls from the DevInfoBackUp entry of
 * the chosen device and records that device in _curDevIdx. The change handlers then write user
 * edits straight into that same backup object through SlaveInfo. DaliParaWrite compares the backup
 * with DevInfoWriteBackUp and sends only the parameters whose fields differ, or every parameter
 * when writeAll is set. DaliInfoRead queries the same parameters into DevInfo, taking the backup
 * value for any parameter that gets no answer.
 */
using System;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using IntegerUpDown = Xceed.Wpf.Toolkit.IntegerUpDown;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// The sensor side of a multi-sensor: DEV_MOTION_INFO_SLAVE, except TargetAddress, which
    /// CDMultiSensorConfigureMaster writes as parameter 3. Each field goes out as a vendor value,
    /// 16-bit values high byte first, and is read back from the query of the same parameter:
    /// 0 OperationMode; 1 MotionCycleMinute, MotionCycleSecond; 2 LuxMode, LuxCycleMinute,
    /// LuxCycleSecond; 12 LuxThreshold; 13 MotionSensitivity; 14 ReflectionFactor; 18 + i
    /// MotionMultiSensitivity[i]; 22 CalibrationFactor[0], [1]; 23 BRANELIXMotionSend,
    /// InternalWeight, LedIndication: codes below 24 that the master leaves free.
    /// </summary>
    public partial class CDMultiSensorConfigureSlave : UserControl, IPanelOperation
    {
        /// <summary>
        /// The control handlers return at once while this is set, so values that the fill assigns
        /// to combo boxes, up-downs and check boxes are not handled as user edits and stored back
        /// into the backup.
        /// </summary>
        bool _updating = false;                             // True while update_details fills the controls
        /// <summary>
        /// Set only by update_details_function; until the first fill, SlaveInfo and so every
        /// handler address device 0.
        /// </summary>
        int _curDevIdx = 0;                                 // Device the handlers store into

        public CDMultiSensorConfigureSlave()
        {
            InitializeComponent();
            // The lux cycle has no bounds of its own and takes the motion cycle's.
            CDMultiSensorConfigureMaster.SetBounds(numericUpDown_MsMotionCycleMinute, (int)MsMotionCycleMinute.Min, (int)MsMotionCycleMinute.Max);
            CDMultiSensorConfigureMaster.SetBounds(numericUpDown_MsMotionCycleSecond, (int)MsMotionCycleSecond.Min, (int)MsMotionCycleSecond.Max);
            CDMultiSensorConfigureMaster.SetBounds(numericUpDown_MsLuxCycleMinute, (int)MsMotionCycleMinute.Min, (int)MsMotionCycleMinute.Max);
            CDMultiSensorConfigureMaster.SetBounds(numericUpDown_MsLuxCycleSecond, (int)MsMotionCycleSecond.Min, (int)MsMotionCycleSecond.Max);
            CDMultiSensorConfigureMaster.SetBounds(numericUpDown_MsLuxThreshold, (int)MsBrightness.Min, (int)MsBrightness.Max);
            CDMultiSensorConfigureMaster.SetBounds(numericUpDown_MsCalibrationFactor0, (int)MsCalibrationFactor.Min, (int)MsCalibrationFactor.Max);
            CDMultiSensorConfigureMaster.SetBounds(numericUpDown_MsCalibrationFactor1, (int)MsCalibrationFactor.Min, (int)MsCalibrationFactor.Max);
        }

        /// <summary>
        /// Returns the live backup object rather than a copy. Assignments through it, such as the
        /// one checkBox_Ms_CheckedChanged makes directly, only compile for a reference type, so the
        /// handlers change DevInfoBackUp[_curDevIdx] in place.
        /// </summary>
        DEV_MOTION_INFO_SLAVE SlaveInfo
        {
            get { return DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo; }
        }

        /// <summary>
        /// Builds a new array on every access. Position i in it is the index into
        /// MotionMultiSensitivity and the offset from parameter 18. comboBox_Ms_SelectionChanged
        /// finds that position with Array.IndexOf, which compares the sender by reference.
        /// </summary>
        ComboBox[] MultiSensitivityBoxes
        {
            get { return new[] { comboBox_MsMotionMultiSensitivity0, comboBox_MsMotionMultiSensitivity1, comboBox_MsMotionMultiSensitivity2, comboBox_MsMotionMultiSensitivity3 }; }
        }

        // Wrapper function: read paths call in from other threads, controls live on the UI thread.
        public void update_details(byte devIndex)
        {
            // CheckAccess is true only on the thread that owns the control; any other caller goes
            // through the dispatcher.
            if (this.CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                // Invoke is synchronous: the reading thread blocks until the UI thread reaches
                // idle priority and has filled every control.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => update_details_function(devIndex)));
            }
        }

        public void update_details_function(byte devIndex)
        {
            _curDevIdx = devIndex;
            // Raised before the first control is touched and cleared only after the last one, so
            // every event fired by the fill is ignored.
            _updating = true;
            DEV_MOTION_INFO_SLAVE s = SlaveInfo;

            // FillComboBox is the master panel's shared helper. The selection handler stores
            // SelectedIndex as the byte value, so list position i stands for value i in each
            // string table.
            CDMultiSensorConfigureMaster.FillComboBox(comboBox_MsSlaveMode, DEV_MOTION_INFO_SLAVE.SlaveModeString, s.OperationMode);
            CDMultiSensorConfigureMaster.FillComboBox(comboBox_MsLuxMode, DEV_MOTION_INFO_SLAVE.LuxModeString, s.LuxMode);
            CDMultiSensorConfigureMaster.FillComboBox(comboBox_MsMotionSensitivity, DEV_MOTION_INFO_SLAVE.FormerMotionSensitivityString, s.MotionSensitivity);
            CDMultiSensorConfigureMaster.FillComboBox(comboBox_MsReflectionFactor, DEV_MOTION_INFO_SLAVE.ReflectionFactorStringDca, s.ReflectionFactor);
            CDMultiSensorConfigureMaster.FillComboBox(comboBox_MsInternalWeight, DEV_MOTION_INFO_SLAVE.InternalWeightString, s.InternalWeight);
            // The four boxes need at least four entries in MotionMultiSensitivity, while writes
            // and reads walk that array's own length.
            for (int i = 0; i < MultiSensitivityBoxes.Length; i++)
            {
                CDMultiSensorConfigureMaster.FillComboBox(MultiSensitivityBoxes[i], DEV_MOTION_INFO_SLAVE.MotionSensitivityString, s.MotionMultiSensitivity[i]);
                // MsMotionSensitivity.Inactive marks a sensor the device does not have.
                MultiSensitivityBoxes[i].IsEnabled = (s.MotionMultiSensitivity[i] != (byte)MsMotionSensitivity.Inactive);
            }

            // Assigning Value raises ValueChanged, which the _updating flag discards.
            numericUpDown_MsMotionCycleMinute.Value = s.MotionCycleMinute;
            numericUpDown_MsMotionCycleSecond.Value = s.MotionCycleSecond;
            numericUpDown_MsLuxCycleMinute.Value = s.LuxCycleMinute;
            numericUpDown_MsLuxCycleSecond.Value = s.LuxCycleSecond;
            numericUpDown_MsLuxThreshold.Value = s.LuxThreshold;
            // MsCalibrationFactor.Default (255, not calibrated) lies above Max: it shows empty.
            numericUpDown_MsCalibrationFactor0.Value = (s.CalibrationFactor[0] <= (int)MsCalibrationFactor.Max) ? s.CalibrationFactor[0] : (int?)null;
            numericUpDown_MsCalibrationFactor1.Value = (s.CalibrationFactor[1] <= (int)MsCalibrationFactor.Max) ? s.CalibrationFactor[1] : (int?)null;

            // Any non-zero byte shows as checked; clearing and checking the box again stores
            // exactly 1.
            checkBox_MsBRANELIXMotion.IsChecked = (s.BRANELIXMotionSend != 0);
            checkBox_MsLedIndication.IsChecked = (s.LedIndication != 0);

            _updating = false;
        }

        private void comboBox_Ms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marking the event handled stops the routed SelectionChanged from bubbling on to an
            // enclosing selector.
            e.Handled = true;
            int i = ((ComboBox)sender).SelectedIndex;
            // SelectedIndex is -1 while a box is being refilled or has no selection, which would
            // not fit the byte fields.
            if (_updating || i < 0)
                return;
            DEV_MOTION_INFO_SLAVE s = SlaveInfo;
            if (sender == comboBox_MsSlaveMode) s.OperationMode = (byte)i;
            else if (sender == comboBox_MsLuxMode) s.LuxMode = (byte)i;
            else if (sender == comboBox_MsMotionSensitivity) s.MotionSensitivity = (byte)i;
            else if (sender == comboBox_MsReflectionFactor) s.ReflectionFactor = (byte)i;
            else if (sender == comboBox_MsInternalWeight) s.InternalWeight = (byte)i;
            else s.MotionMultiSensitivity[Array.IndexOf(MultiSensitivityBoxes, sender)] = (byte)i;
        }

        private void numericUpDown_Ms_ValueChanged(object sender, EventArgs e)
        {
            // Value is null while the field is empty. For example, a calibration factor of 255
            // shows empty, so the backup keeps 255 until the user types a number.
            int? v = ((IntegerUpDown)sender).Value;
            if (_updating || v == null)
                return;
            DEV_MOTION_INFO_SLAVE s = SlaveInfo;
            // The byte casts rely on the ranges set in the constructor; only LuxThreshold is an
            // int field and is stored uncast.
            if (sender == numericUpDown_MsMotionCycleMinute) s.MotionCycleMinute = (byte)v.Value;
            else if (sender == numericUpDown_MsMotionCycleSecond) s.MotionCycleSecond = (byte)v.Value;
            else if (sender == numericUpDown_MsLuxCycleMinute) s.LuxCycleMinute = (byte)v.Value;
            else if (sender == numericUpDown_MsLuxCycleSecond) s.LuxCycleSecond = (byte)v.Value;
            else if (sender == numericUpDown_MsLuxThreshold) s.LuxThreshold = v.Value;
            else if (sender == numericUpDown_MsCalibrationFactor0) s.CalibrationFactor[0] = (byte)v.Value;
            else if (sender == numericUpDown_MsCalibrationFactor1) s.CalibrationFactor[1] = (byte)v.Value;
        }

        private void checkBox_Ms_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (_updating)
                return;
            // An indeterminate check box (IsChecked null) counts as unchecked and stores 0.
            byte v = (((CheckBox)sender).IsChecked == true) ? (byte)1 : (byte)0;
            if (sender == checkBox_MsBRANELIXMotion) SlaveInfo.BRANELIXMotionSend = v;
            else if (sender == checkBox_MsLedIndication) SlaveInfo.LedIndication = v;
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamWrite
        //-------------------------------------------------------------------------------------------------
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            // b holds the edited values; w holds the state the comparison treats as already on the
            // device. A parameter is resent when any field it carries differs, so changing only
            // LuxCycleSecond also resends LuxMode and LuxCycleMinute as parameter 2.
            DEV_MOTION_INFO_SLAVE b = DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo;
            DEV_MOTION_INFO_SLAVE w = DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo;

            if (writeAll || b.OperationMode != w.OperationMode)
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_0, b.OperationMode, 0, 0, true);
            if (writeAll || b.MotionCycleMinute != w.MotionCycleMinute || b.MotionCycleSecond != w.MotionCycleSecond)
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_1, b.MotionCycleMinute, b.MotionCycleSecond, 0, true);
            if (writeAll || b.LuxMode != w.LuxMode || b.LuxCycleMinute != w.LuxCycleMinute || b.LuxCycleSecond != w.LuxCycleSecond)
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_2, b.LuxMode, b.LuxCycleMinute, b.LuxCycleSecond, true);
            if (writeAll || b.LuxThreshold != w.LuxThreshold)
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_12, (byte)(b.LuxThreshold >> 8), (byte)b.LuxThreshold, 0, true);
            if (writeAll || b.MotionSensitivity != w.MotionSensitivity)
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_13, b.MotionSensitivity, 0, 0, true);
            if (writeAll || b.ReflectionFactor != w.ReflectionFactor)
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_14, b.ReflectionFactor, 0, 0, true);
            for (int i = 0; i < b.MotionMultiSensitivity.Length; i++)
            {
                if (writeAll || b.MotionMultiSensitivity[i] != w.MotionMultiSensitivity[i])
                    Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_18 + i, b.MotionMultiSensitivity[i], 0, 0, true);
            }
            if (writeAll || b.CalibrationFactor[0] != w.CalibrationFactor[0] || b.CalibrationFactor[1] != w.CalibrationFactor[1])
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_22, b.CalibrationFactor[0], b.CalibrationFactor[1], 0, true);
            if (writeAll || b.BRANELIXMotionSend != w.BRANELIXMotionSend || b.InternalWeight != w.InternalWeight || b.LedIndication != w.LedIndication)
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_23, b.BRANELIXMotionSend, b.InternalWeight, b.LedIndication, true);
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamRead
        //-------------------------------------------------------------------------------------------------
        public void DaliInfoRead(byte addrIdx)
        {
            // Runs the whole query sequence synchronously on the calling thread; with updateForm
            // false the registered update_details callback is not invoked.
            AysnRead obj = new AysnRead();
            obj.addrIdx = addrIdx;
            obj.UIUpdateDelegate = new AysnRead.UpdateUIDelegate(update_details);
            obj.DoReadWork(false);                                                      // Perform the read work, do not update UI form
        }

        /// <summary>
        /// Carries the device address and an optional callback that DoReadWork calls after the read
        /// when asked to.
        /// </summary>
        class AysnRead
        {
            public byte addrIdx;

            public delegate void UpdateUIDelegate(byte addrIdx);
            public UpdateUIDelegate UIUpdateDelegate;

            /// <summary>
            /// Queries every parameter DaliParaWrite sends into DevInfo. Without a normal answer a
            /// field takes the DevInfoBackUp value.
            /// </summary>
            public void DoReadWork(bool updateForm)
            {
                // Each query returns its bytes in the order the matching write sends them, so
                // data[0], data[1] and data[2] map back onto the same fields that DaliParaWrite
                // packs.
                DEV_MOTION_INFO_SLAVE s = DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo;
                DEV_MOTION_INFO_SLAVE b = DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionSlaveInfo;
                byte[] data;

                data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_0);
                s.OperationMode = (data != null) ? data[0] : b.OperationMode;

                data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_1);
                s.MotionCycleMinute = (data != null) ? data[0] : b.MotionCycleMinute;
                s.MotionCycleSecond = (data != null) ? data[1] : b.MotionCycleSecond;

                data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_2);
                s.LuxMode = (data != null) ? data[0] : b.LuxMode;
                s.LuxCycleMinute = (data != null) ? data[1] : b.LuxCycleMinute;
                s.LuxCycleSecond = (data != null) ? data[2] : b.LuxCycleSecond;

                data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_12);
                // Same high-byte-first layout as the write: data[0] is the high byte and data[1]
                // the low byte.
                s.LuxThreshold = (data != null) ? ((data[0] << 8) | data[1]) : b.LuxThreshold;

                data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_13);
                s.MotionSensitivity = (data != null) ? data[0] : b.MotionSensitivity;

                data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_14);
                s.ReflectionFactor = (data != null) ? data[0] : b.ReflectionFactor;

                // The loop runs to s's array length, while the fallback reads b's array at the
                // same index, so both arrays must be equally long.
                for (int i = 0; i < s.MotionMultiSensitivity.Length; i++)
                {
                    data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_18 + i);
                    s.MotionMultiSensitivity[i] = (data != null) ? data[0] : b.MotionMultiSensitivity[i];
                }

                data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_22);
                s.CalibrationFactor[0] = (data != null) ? data[0] : b.CalibrationFactor[0];
                s.CalibrationFactor[1] = (data != null) ? data[1] : b.CalibrationFactor[1];

                data = CDMultiSensorConfigureMaster.Query(addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_23);
                s.BRANELIXMotionSend = (data != null) ? data[0] : b.BRANELIXMotionSend;
                s.InternalWeight = (data != null) ? data[1] : b.InternalWeight;
                s.LedIndication = (data != null) ? data[2] : b.LedIndication;

                // The callback runs only when asked; DaliInfoRead passes false.
                if (updateForm && UIUpdateDelegate != null)
                {
                    UIUpdateDelegate(addrIdx);
                }
            }
        }
    }
}
