using System;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using LanguageSwitch;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// The master fields CDMultiSensorConfigureMaster leaves out: ExternalTrigger (one entry per
    /// TargetAddressString entry, groups 0 to 15 and broadcast) and GoToScene (scenes 0 to 15).
    /// Each array goes out three entries per vendor value, entry 3k to 3k + 2 as parameter base + k,
    /// and is read back from the query of the same parameter: ExternalTrigger from 48, GoToScene
    /// from 56, the blocks BRANELIXValueType and BRANELIXCmd open after parameter 40.
    /// </summary>
    public partial class CDMultiSensorConfigureMaster2 : UserControl, IPanelOperation
    {
        int _curDevIdx = 0;                                 // Device the handlers store into

        public CDMultiSensorConfigureMaster2()
        {
            InitializeComponent();
        }

        // Wrapper function: read paths call in from other threads, controls live on the UI thread.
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

        /// <summary>
        /// Rebuilds one label and combo box per entry, so labels follow the current language. The
        /// handlers are attached after the selection is set, so filling stores nothing.
        /// </summary>
        public void update_details_function(byte devIndex)
        {
            _curDevIdx = devIndex;
            DEV_MOTION_INFO_MASTER m = DaliInfo.DevInfoBackUp[devIndex].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;

            // The choices stop at the Max of MsExternalTrigger and MsGoToScene.
            string[] triggers = DEV_MOTION_INFO_MASTER.ExternalTriggerString.Take((int)MsExternalTrigger.Max + 1).ToArray();
            string[] scenes = DEV_MOTION_INFO_MASTER.GoToSceneString.Take((int)MsGoToScene.Max + 1).ToArray();

            uniformGrid_MsExternalTrigger.Children.Clear();
            for (int i = 0; i < m.ExternalTrigger.Length; i++)
                AddEntry(uniformGrid_MsExternalTrigger, DEV_MOTION_INFO_SLAVE.TargetAddressString[i], triggers, m.ExternalTrigger[i], i, comboBox_MsExternalTrigger_SelectionChanged);

            uniformGrid_MsGoToScene.Children.Clear();
            for (int i = 0; i < m.GoToScene.Length; i++)
                AddEntry(uniformGrid_MsGoToScene, XmlLangDictionary.Get("Scene", "Scene") + " " + i, scenes, m.GoToScene[i], i, comboBox_MsGoToScene_SelectionChanged);
        }

        private static void AddEntry(UniformGrid grid, string label, string[] items, int value, int entry, SelectionChangedEventHandler handler)
        {
            ComboBox box = new ComboBox { Tag = entry };
            CDMultiSensorConfigureMaster.FillComboBox(box, items, value);
            box.SelectionChanged += handler;
            grid.Children.Add(new TextBlock { Text = label, VerticalAlignment = VerticalAlignment.Center });
            grid.Children.Add(box);
        }

        private void comboBox_MsExternalTrigger_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            ComboBox box = (ComboBox)sender;
            if (box.SelectedIndex >= 0)
                DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.ExternalTrigger[(int)box.Tag] = box.SelectedIndex;
        }

        private void comboBox_MsGoToScene_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            ComboBox box = (ComboBox)sender;
            if (box.SelectedIndex >= 0)
                DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo.GoToScene[(int)box.Tag] = box.SelectedIndex;
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamWrite
        //-------------------------------------------------------------------------------------------------
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            DEV_MOTION_INFO_MASTER b = DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;
            DEV_MOTION_INFO_MASTER w = DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;
            WriteTriples(addrIdx, writeAll, b.ExternalTrigger, w.ExternalTrigger, BRANELIXValueType.BRANELIX_Parameter_48);
            WriteTriples(addrIdx, writeAll, b.GoToScene, w.GoToScene, BRANELIXValueType.BRANELIX_Parameter_56);
        }

        /// <summary>
        /// Sends entries 3k to 3k + 2 as parameter first + k when one of them changed; a missing
        /// third entry goes out as 0.
        /// </summary>
        private static void WriteTriples(byte addrIdx, bool writeAll, int[] now, int[] written, BRANELIXValueType first)
        {
            for (int k = 0; 3 * k < now.Length; k++)
            {
                if (writeAll || Entry(now, 3 * k) != Entry(written, 3 * k) || Entry(now, 3 * k + 1) != Entry(written, 3 * k + 1) || Entry(now, 3 * k + 2) != Entry(written, 3 * k + 2))
                    Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, first + k, Entry(now, 3 * k), Entry(now, 3 * k + 1), Entry(now, 3 * k + 2), true);
            }
        }

        private static byte Entry(int[] entries, int i)
        {
            return (i < entries.Length) ? (byte)entries[i] : (byte)0;
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamRead
        //-------------------------------------------------------------------------------------------------
        public void DaliInfoRead(byte addrIdx)
        {
            AysnRead obj = new AysnRead();
            obj.addrIdx = addrIdx;
            obj.UIUpdateDelegate = new AysnRead.UpdateUIDelegate(update_details);
            obj.DoReadWork(false);                                                      // Perform the read work, do not update UI form
        }

        class AysnRead
        {
            public byte addrIdx;

            public delegate void UpdateUIDelegate(byte addrIdx);
            public UpdateUIDelegate UIUpdateDelegate;

            /// <summary>
            /// Queries every parameter DaliParaWrite sends into DevInfo. Without a normal answer the
            /// entries take the DevInfoBackUp values.
            /// </summary>
            public void DoReadWork(bool updateForm)
            {
                DEV_MOTION_INFO_MASTER m = DaliInfo.DevInfo[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;
                DEV_MOTION_INFO_MASTER b = DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BRANELIXMultiSensorInfo.MotionMasterInfo;
                ReadTriples(m.ExternalTrigger, b.ExternalTrigger, BRANELIXCmd.BRANELIX_Query_Parameter_48);
                ReadTriples(m.GoToScene, b.GoToScene, BRANELIXCmd.BRANELIX_Query_Parameter_56);

                if (updateForm && UIUpdateDelegate != null)
                {
                    UIUpdateDelegate(addrIdx);
                }
            }

            private void ReadTriples(int[] into, int[] backUp, BRANELIXCmd first)
            {
                for (int k = 0; 3 * k < into.Length; k++)
                {
                    byte[] data = CDMultiSensorConfigureMaster.Query(addrIdx, first + k);
                    for (int j = 3 * k; j < 3 * k + 3 && j < into.Length; j++)
                        into[j] = data != null ? data[j - 3 * k] : backUp[j];
                }
            }
        }
    }
}
