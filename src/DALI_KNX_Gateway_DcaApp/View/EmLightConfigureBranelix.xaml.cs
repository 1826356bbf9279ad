/*
 * Shows and edits the LED stripe count of one emergency light module, picked by device index.
 * update_details moves onto the UI thread and loads the combo box from the DevInfoBackUp entry.
 * The selection handler writes the user's choice back into that same entry. DaliParaWrite sends
 * the entry to the bus as parameter 36 when it differs from DevInfoWriteBackUp, or when writeAll
 * is set. DaliInfoRead queries the device into DevInfo and keeps the backed-up value when the
 * reply is missing or out of range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.DaliClient;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System.Windows.Threading;
using LanguageSwitch;
using System.IO.DaliInfo;
using DaliInfo = System.IO.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.View
{
    public partial class EmLightConfigureBranelix : UserControl, IPanelOperation
    {
        //-------------------------------------------------------------------------------------------------
        // Local vars and objects
        //-------------------------------------------------------------------------------------------------
        DaliAnswer Answer = new DaliAnswer();               // DALI interface Answer class
        /// <summary>
        /// Set while update_details_function fills the combo box, because assigning ItemsSource or
        /// SelectedIndex raises SelectionChanged and the handler must not copy those programmatic
        /// changes back into the backup.
        /// </summary>
        bool _updating = false;                             // Disable full UI update
        /// <summary>
        /// Index into DevInfoBackUp that the selection handler edits; it stays 0 until the first
        /// update sets it.
        /// </summary>
        int _curDevIdx = 0;                                 // Current device index number

        //-------------------------------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------------------------------
        public EmLightConfigureBranelix()
        {
            // A SelectedDeviceAddr of 0xFF is treated as no selection, so the panel is filled at
            // construction only when a real device index is present.
            InitializeComponent();
            //redraw interface
            if (ContentVm.SelectedDeviceAddr != 0xFF)
            {
                update_details(ContentVm.SelectedDeviceAddr);
            }
        }

        //-------------------------------------------------------------------------------------------------
        // Local Function calls
        //-------------------------------------------------------------------------------------------------

        // Wrapper function
        public void update_details(byte devIndex)
        {
            // On the UI thread the update runs directly; from any other thread Invoke runs it at
            // ApplicationIdle priority and blocks the caller until it has finished.
            if (this.CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => update_details_function(devIndex)));
            }
        }

        // Update Control Gear BRANELIX Emergency Light Module to the UI
        public void update_details_function(byte devIndex)
        {
            _curDevIdx = devIndex;                                  // Used outside of this configuration screen

            // Disable update during to formal init
            _updating = true;

            // Fill led stripes selection
            comboBox_BranelixEmLedStripes.ItemsSource = DEV_CG_BRANELIX_EMLIGHT_INFO.LedStripesString;
            // A stored value above Max has no matching combo entry, so the selection is cleared
            // instead of leaving whatever the box showed before.
            if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgBranelixEmLightInfo.LedStripes <= (int)EmLedStripes.Max)
                comboBox_BranelixEmLedStripes.SelectedIndex = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgBranelixEmLightInfo.LedStripes;
            else
                comboBox_BranelixEmLedStripes.SelectedItem = null;

            // Cleared only after the selection is set, so that later changes made by the user are
            // stored.
            _updating = false;

        }

        //-------------------------------------------------------------------------------------------------
        // Interface visual call
        //-------------------------------------------------------------------------------------------------

        /**
         * Called if control gear led stripes get changed
         */
        private void comboBox_BranelixEmLedStripes_SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the selection changes that update_details_function causes while it loads the
            // box.
            if (!_updating)
            {
                if (comboBox_BranelixEmLedStripes.SelectedIndex <= (int)EmLedStripes.Max)
                    DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgBranelixEmLightInfo.LedStripes = (byte)comboBox_BranelixEmLedStripes.SelectedIndex;
            }
            // Marks the routed SelectionChanged event as handled so it does not bubble further up
            // the visual tree.
            e.Handled = true;
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamWrite
        //-------------------------------------------------------------------------------------------------

        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            // Without writeAll, the parameter is sent only when the edited backup differs from
            // DevInfoWriteBackUp. The stripe count goes in as the first data byte and the other
            // two are zero.
            if (writeAll || DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgBranelixEmLightInfo.LedStripes != DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CgBranelixEmLightInfo.LedStripes)
            {
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_36, DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgBranelixEmLightInfo.LedStripes, 0x00, 0x00, true);
            }
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamRead
        //-------------------------------------------------------------------------------------------------

        public void DaliInfoRead(byte addrIdx)
        {
            // Runs the read synchronously on the calling thread; the false argument asks for no
            // form update.
            AysnRead obj = new AysnRead();
            obj.addrIdx = addrIdx;                                                      // prepare device index number
            obj.UIUpdateDelegate += new AysnRead.UpdateUIDelegate(update_details);      // Register UI Update Delegate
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

            // Local work function for Begemergency, Feb 12, 2021
            public void DoReadWork(bool updateForm)
            {
                DaliAnswer Answer;

                // BRANELIX Query Parameter, Oct 17, 2022
                Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)addrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_36, true);         // Use retry here
                // Only a normally received answer is used. A missing or failed reply, or a value
                // above Max, leaves DevInfo holding the backup value, so DevInfo never takes an
                // out-of-range stripe count.
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    if (Answer.AnswerData[0] <= (int)EmLedStripes.Max)
                        DaliInfo.DaliInfo.DevInfo[addrIdx].CgBranelixEmLightInfo.LedStripes = Answer.AnswerData[0];
                    else        // Restore illegal value
                        DaliInfo.DaliInfo.DevInfo[addrIdx].CgBranelixEmLightInfo.LedStripes = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgBranelixEmLightInfo.LedStripes;
                }
                else
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgBranelixEmLightInfo.LedStripes = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgBranelixEmLightInfo.LedStripes;
            }
        }
    }
}
