using LanguageSwitch;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System;
using System.Collections.Generic;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Control device settings of IEC 62386-103: the device groups 0 to 15 and, for each instance,
    /// the instance groups, event scheme, event filter, event priority and whether it is enabled.
    /// </summary>
    public partial class ControlDeviceConfigure1 : UserControl, IPanelOperation
    {
        //-------------------------------------------------------------------------------------------------
        // Local vars and objects
        //-------------------------------------------------------------------------------------------------
        int _curDevIdx = 0;                                 // Current device index number
        bool _updating = false;                             // Set while the controls show a device

        // Event schemes 0 to 4 of IEC 62386-103, by the address an event carries.
        static readonly string[] SchemeText = { "Instance", "Device", "Device / Instance", "Device Group", "Instance Group" };

        /// <summary>
        /// One instance of a control device: its instance number, its settings in one DEV_CD_INFO
        /// (Info), the entry of the same position in a second one (Other: the written or the
        /// backed-up copy), its kind text and the texts of its event filter bits.
        /// </summary>
        class CdInstance
        {
            public byte Num;
            public DEV_CONTROL_DEVICE_INSTANT_INFO Info, Other;
            public string Kind;
            public string[] Filter;
        }

        /// <summary>
        /// The instances of cd, push buttons, switches, motion and light sensors in turn. Of each
        /// kind the first InstantNum entries of InstantIndex are in use; Instance holds their
        /// settings in the same order.
        /// </summary>
        static List<CdInstance> Instances(DEV_CD_INFO cd, DEV_CD_INFO other)
        {
            List<CdInstance> list = new List<CdInstance>();
            AddInstances(list, cd.PB.InstantNum, cd.PB.InstantIndex, cd.PB.Instance, other.PB.Instance, ConstantString.TextInstancePushButton, DEV_CONTROL_DEVICE_PB_INFO.FilterDisplay);
            AddInstances(list, cd.SW.InstantNum, cd.SW.InstantIndex, cd.SW.Instance, other.SW.Instance, ConstantString.TextInstanceSwitch, DEV_CONTROL_DEVICE_SW_INFO.FilterDisplay);
            AddInstances(list, cd.MS.InstantNum, cd.MS.InstantIndex, cd.MS.Instance, other.MS.Instance, ConstantString.TextInstanceMotionSensor, DEV_CONTROL_DEVICE_MS_INFO.FilterDisplay);
            AddInstances(list, cd.LS.InstantNum, cd.LS.InstantIndex, cd.LS.Instance, other.LS.Instance, ConstantString.TextInstanceLightSensor, DEV_CONTROL_DEVICE_LS_INFO.FilterDisplay);
            return list;
        }

        static void AddInstances(List<CdInstance> list, byte num, List<byte> index, DEV_CONTROL_DEVICE_INSTANT_INFO[] info, DEV_CONTROL_DEVICE_INSTANT_INFO[] other, string kind, string[] filter)
        {
            for (int j = 0; j < num && j < index.Count; j++)
                list.Add(new CdInstance { Num = index[j], Info = info[j], Other = other[j], Kind = kind, Filter = filter });
        }

        // The instance shown, in the backup entry of the current device.
        CdInstance SelectedInstance()
        {
            DEV_CD_INFO cd = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo;
            return Instances(cd, cd)[comboBox_CdInstance.SelectedIndex];
        }

        // Combo entry of an instance group: entry 0 is MASK (no group, 255), entry n is group n - 1.
        static int GroupIndex(byte group)
        {
            return (group <= (byte)CdInstanceGroup.Max) ? group + 1 : 0;
        }

        //-------------------------------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------------------------------
        public ControlDeviceConfigure1()
        {
            InitializeComponent();
            // One box per device group and per event filter bit. Tag holds the bit number.
            for (int i = 0; i < 16; i++)
                uniformGrid_CdDeviceGroup.Children.Add(NewBox(i.ToString(), i, checkBox_CdDeviceGroup_CheckedChanged));
            for (int i = 0; i < 8; i++)
                uniformGrid_CdEventFilter.Children.Add(NewBox("", i, checkBox_CdEventFilter_CheckedChanged));
            foreach (ComboBox box in new[] { comboBox_CdPrimaryGroup, comboBox_CdGroup1, comboBox_CdGroup2 })
            {
                box.Items.Add(ConstantString.TextMask);
                for (int g = (int)CdInstanceGroup.Min; g <= (int)CdInstanceGroup.Max; g++)
                    box.Items.Add(g.ToString());
            }
            for (int s = (int)CdInstanceScheme.Min; s <= (int)CdInstanceScheme.Max; s++)
                comboBox_CdEventScheme.Items.Add(XmlLangDictionary.Get("CdEventScheme" + s, SchemeText[s]));
            for (int p = (int)CdEventPriority.Min; p <= (int)CdEventPriority.Max; p++)
                comboBox_CdEventPriority.Items.Add(p.ToString());
        }

        CheckBox NewBox(string text, int bit, RoutedEventHandler changed)
        {
            CheckBox box = new CheckBox { Content = text, Tag = bit, Margin = new Thickness(2) };
            box.Checked += changed;
            box.Unchecked += changed;
            return box;
        }

        //-------------------------------------------------------------------------------------------------
        // Local Function calls
        //-------------------------------------------------------------------------------------------------
        // Wrapper function: read paths call in from other threads.
        public void update_details(byte devIndex)
        {
            if (this.CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => update_details_function(devIndex)));
            }
        }

        public void update_details_function(byte devIndex)
        {
            _updating = true;
            _curDevIdx = devIndex;
            DEV_CD_INFO cd = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo;
            foreach (CheckBox box in uniformGrid_CdDeviceGroup.Children)
                box.IsChecked = (cd.DevGroup & (1u << (int)box.Tag)) != 0;

            // The instance list is rebuilt for each device. Selecting the first entry shows it.
            comboBox_CdInstance.Items.Clear();
            foreach (CdInstance ins in Instances(cd, cd))
                comboBox_CdInstance.Items.Add(ins.Num + ins.Kind);
            groupBox_CdInstance.IsEnabled = comboBox_CdInstance.Items.Count > 0;
            _updating = false;
            comboBox_CdInstance.SelectedIndex = (comboBox_CdInstance.Items.Count > 0) ? 0 : -1;
        }

        // Shows the settings of the selected instance.
        void show_instance()
        {
            if (comboBox_CdInstance.SelectedIndex < 0)
                return;
            _updating = true;
            CdInstance ins = SelectedInstance();
            comboBox_CdPrimaryGroup.SelectedIndex = GroupIndex(ins.Info.InstancePrimaryGroup);
            comboBox_CdGroup1.SelectedIndex = GroupIndex(ins.Info.InstanceGroup1);
            comboBox_CdGroup2.SelectedIndex = GroupIndex(ins.Info.InstanceGroup2);
            // Values out of the enums' range show no selection.
            comboBox_CdEventScheme.SelectedIndex = (ins.Info.EventScheme <= (byte)CdInstanceScheme.Max) ? ins.Info.EventScheme : -1;
            comboBox_CdEventPriority.SelectedIndex = (ins.Info.EventPriority >= (byte)CdEventPriority.Min && ins.Info.EventPriority <= (byte)CdEventPriority.Max) ? ins.Info.EventPriority - (int)CdEventPriority.Min : -1;
            checkBox_CdInstanceActive.IsChecked = ins.Info.InstanceActive != 0;
            foreach (CheckBox box in uniformGrid_CdEventFilter.Children)
            {
                box.Content = ins.Filter[(int)box.Tag];
                box.IsChecked = (ins.Info.EventFilter & (1u << (int)box.Tag)) != 0;
            }
            _updating = false;
        }

        //-------------------------------------------------------------------------------------------------
        // Interface visual call
        //-------------------------------------------------------------------------------------------------
        private void comboBox_CdInstance_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            show_instance();
        }

        private void checkBox_CdDeviceGroup_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (_updating)
                return;
            CheckBox box = (CheckBox)sender;
            if (box.IsChecked == true)
                DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.DevGroup |= 1u << (int)box.Tag;
            else
                DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.DevGroup &= ~(1u << (int)box.Tag);
        }

        private void comboBox_CdInstanceGroup_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updating || comboBox_CdInstance.SelectedIndex < 0)
                return;
            ComboBox box = (ComboBox)sender;
            byte group = (box.SelectedIndex > 0) ? (byte)(box.SelectedIndex - 1) : (byte)CdInstanceGroup.Default;
            if (box == comboBox_CdPrimaryGroup)
                SelectedInstance().Info.InstancePrimaryGroup = group;
            else if (box == comboBox_CdGroup1)
                SelectedInstance().Info.InstanceGroup1 = group;
            else
                SelectedInstance().Info.InstanceGroup2 = group;
        }

        private void comboBox_CdEventScheme_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updating || comboBox_CdInstance.SelectedIndex < 0 || comboBox_CdEventScheme.SelectedIndex < 0)
                return;
            SelectedInstance().Info.EventScheme = (byte)(comboBox_CdEventScheme.SelectedIndex + (int)CdInstanceScheme.Min);
        }

        private void comboBox_CdEventPriority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_updating || comboBox_CdInstance.SelectedIndex < 0 || comboBox_CdEventPriority.SelectedIndex < 0)
                return;
            SelectedInstance().Info.EventPriority = (byte)(comboBox_CdEventPriority.SelectedIndex + (int)CdEventPriority.Min);
        }

        private void checkBox_CdInstanceActive_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (_updating || comboBox_CdInstance.SelectedIndex < 0)
                return;
            SelectedInstance().Info.InstanceActive = (checkBox_CdInstanceActive.IsChecked == true) ? (byte)1 : (byte)0;
        }

        private void checkBox_CdEventFilter_CheckedChanged(object sender, RoutedEventArgs e)
        {
            if (_updating || comboBox_CdInstance.SelectedIndex < 0)
                return;
            CheckBox box = (CheckBox)sender;
            if (box.IsChecked == true)
                SelectedInstance().Info.EventFilter |= 1u << (int)box.Tag;
            else
                SelectedInstance().Info.EventFilter &= ~(1u << (int)box.Tag);
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamWrite
        //-------------------------------------------------------------------------------------------------
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            DEV_CD_INFO cd = DaliInfo.DevInfoBackUp[addrIdx].CdInfo;
            // Device groups 0 to 15: one command adds the groups set, one removes the others.
            if (writeAll || (cd.DevGroup != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.DevGroup))
            {
                Comm.ConnectedComm.WriteToCDDevice((CDAddr)addrIdx, CDDevCmd.AddToDeviceGroups0_15, cd.DevGroup & 0xFFFF);
                Comm.ConnectedComm.WriteToCDDevice((CDAddr)addrIdx, CDDevCmd.RemoveFromDeviceGroups0_15, ~cd.DevGroup & 0xFFFF);
            }

            foreach (CdInstance ins in Instances(cd, DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo))
            {
                SetIfChanged(addrIdx, writeAll, CDInsCmd.Set_Primary_Instance_Group, ins.Num, ins.Info.InstancePrimaryGroup, ins.Other.InstancePrimaryGroup);
                SetIfChanged(addrIdx, writeAll, CDInsCmd.Set_Instance_Group_1, ins.Num, ins.Info.InstanceGroup1, ins.Other.InstanceGroup1);
                SetIfChanged(addrIdx, writeAll, CDInsCmd.Set_Instance_Group_2, ins.Num, ins.Info.InstanceGroup2, ins.Other.InstanceGroup2);
                SetIfChanged(addrIdx, writeAll, CDInsCmd.Set_Event_Scheme, ins.Num, ins.Info.EventScheme, ins.Other.EventScheme);
                SetIfChanged(addrIdx, writeAll, CDInsCmd.Set_Event_Filter, ins.Num, ins.Info.EventFilter, ins.Other.EventFilter);
                SetIfChanged(addrIdx, writeAll, CDInsCmd.Set_Event_Priority, ins.Num, ins.Info.EventPriority, ins.Other.EventPriority);
                // Enabling has no data byte: enable and disable are separate commands.
                if (writeAll || (ins.Info.InstanceActive != ins.Other.InstanceActive))
                    Comm.ConnectedComm.WriteToCDInsStandard((CDAddr)addrIdx, (ins.Info.InstanceActive != 0) ? CDInsCmd.Enable_Instance : CDInsCmd.Disable_Instance, ins.Num);
            }
        }

        // Sends value with the instance byte in value byte 0 and the data from byte 1 (DTR0, and
        // DTR1, DTR2 for the 24-bit event filter).
        static void SetIfChanged(byte addrIdx, bool writeAll, CDInsCmd cmd, byte ins, uint value, uint written)
        {
            if (writeAll || (value != written))
                Comm.ConnectedComm.WriteToCDInsStandard((CDAddr)addrIdx, cmd, ins | value << 8);
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamRead
        //-------------------------------------------------------------------------------------------------
        public void DaliInfoRead(byte addrIdx)
        {
            AysnRead obj = new AysnRead();
            obj.addrIdx = addrIdx;                                                      // prepare device index number
            obj.UIUpdateDelegate = new AysnRead.UpdateUIDelegate(update_details);       // Register UI Update Delegate
            obj.DoReadWork(false);                                                      // Perform the read work, do not update UI form
        }

        /// <summary>
        /// Read class for reading the device parameters from the DALI bus.
        /// </summary>
        class AysnRead
        {
            public byte addrIdx;

            //-- Define a delegate
            public delegate void UpdateUIDelegate(byte addrIdx);
            public UpdateUIDelegate UIUpdateDelegate;

            public void DoReadWork(bool updateForm)
            {
                DEV_CD_INFO cd = DaliInfo.DevInfo[addrIdx].CdInfo;
                DEV_CD_INFO backUp = DaliInfo.DevInfoBackUp[addrIdx].CdInfo;
                // Groups 0 to 7 give the low byte of the device groups, 8 to 15 the high byte.
                byte low = Answered(Comm.ConnectedComm.WriteToCDDevice((CDAddr)addrIdx, CDDevCmd.QueryDeviceGroups0_7, 0), (byte)backUp.DevGroup);
                byte high = Answered(Comm.ConnectedComm.WriteToCDDevice((CDAddr)addrIdx, CDDevCmd.QueryDeviceGroups8_15, 0), (byte)(backUp.DevGroup >> 8));
                cd.DevGroup = (uint)(low | high << 8);

                // The instances of DevInfo, each with the backup entry of the same position.
                foreach (CdInstance ins in Instances(cd, backUp))
                {
                    ins.Info.InstancePrimaryGroup = Query(CDInsCmd.Query_Primary_Instance_Group, ins.Num, ins.Other.InstancePrimaryGroup);
                    ins.Info.InstanceGroup1 = Query(CDInsCmd.Query_Instance_Group_1, ins.Num, ins.Other.InstanceGroup1);
                    ins.Info.InstanceGroup2 = Query(CDInsCmd.Query_Instance_Group_2, ins.Num, ins.Other.InstanceGroup2);
                    ins.Info.EventScheme = Query(CDInsCmd.Query_Event_Scheme, ins.Num, ins.Other.EventScheme);
                    // The panel edits filter bits 0 to 7 only.
                    ins.Info.EventFilter = Query(CDInsCmd.Query_Event_Filter_0_7, ins.Num, (byte)ins.Other.EventFilter);
                    ins.Info.EventPriority = Query(CDInsCmd.Query_Event_Priority, ins.Num, ins.Other.EventPriority);
                    // The query answers only when the instance is enabled. A normal answer means
                    // enabled and Answer_Not_Received means disabled; anything else keeps the backup.
                    DaliAnswer Answer = Comm.ConnectedComm.WriteToCDInsStandard((CDAddr)addrIdx, CDInsCmd.Query_Instance_Enabled, ins.Num);
                    if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                        ins.Info.InstanceActive = 1;
                    else if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Not_Received)
                        ins.Info.InstanceActive = 0;
                    else
                        ins.Info.InstanceActive = ins.Other.InstanceActive;
                }
            }

            byte Query(CDInsCmd cmd, byte ins, byte backUp)
            {
                return Answered(Comm.ConnectedComm.WriteToCDInsStandard((CDAddr)addrIdx, cmd, ins), backUp);
            }

            // On a null or not-normal answer the field takes the backup value.
            static byte Answered(DaliAnswer Answer, byte backUp)
            {
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    return Answer.AnswerData[0];
                return backUp;
            }
        }
    }
}
