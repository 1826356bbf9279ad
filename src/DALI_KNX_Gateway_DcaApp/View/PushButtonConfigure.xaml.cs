/*
 * Lets the user view and change the four timers of each push-button instance of one device, and
 * sends or reads them over the bus. update_details lists the instances found in the DevInfoBackUp
 * entry; selecting one makes show_timers copy its timers into the scroll bars and text boxes.
 * Scrolling stores the new value into the same backup entry and shows it again. DaliParaWrite
 * sends every timer that differs from DevInfoWriteBackUp, or all with writeAll, while DaliInfoRead
 * queries timers and minimums into DevInfo. Position j ties InstantIndex[j], the instance number,
 * to Proprietary[j], its timers.
 */
using LanguageSwitch;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// The timers of the push-button instances (IEC 62386-301), kept in CdInfo.PB.Proprietary: the
    /// short, double and repeat timers count in 20 ms, the stuck timer in 1 s. The short and double
    /// timer minimums are the device's own and are only read.
    /// </summary>
    public partial class PushButtonConfigure : UserControl, IPanelOperation
    {
        //-------------------------------------------------------------------------------------------------
        // Local vars and objects
        //-------------------------------------------------------------------------------------------------
        int _curDevIdx = 0;                                 // Current device index number

        //-------------------------------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------------------------------
        public PushButtonConfigure()
        {
            InitializeComponent();
            // The short timer range comes from the enums, not from the ShortMultiplierMin the
            // device reports; that minimum only appears in the text.
            hScrollBar_PbShortTimer.Minimum = (int)CdPbShortMultiplier.Min;
            hScrollBar_PbShortTimer.Maximum = (int)CdPbShortMultiplier.Max;
            // The step below the minimum stands for 0, double press disabled.
            hScrollBar_PbDoubleTimer.Minimum = (int)CdPbDoubleMultiplier.Min - 1;
            hScrollBar_PbDoubleTimer.Maximum = (int)CdPbDoubleMultiplier.Max;
            hScrollBar_PbRepeatTimer.Minimum = (int)CdPbRepeatMultiplier.Min;
            hScrollBar_PbRepeatTimer.Maximum = (int)CdPbRepeatMultiplier.Max;
            hScrollBar_PbStuckTimer.Minimum = (int)CdPbStuckMultiplier.Min;
            hScrollBar_PbStuckTimer.Maximum = (int)CdPbStuckMultiplier.Max;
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
                // Invoke blocks the calling thread until the UI thread has rebuilt the instance
                // list at idle priority.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => update_details_function(devIndex)));
            }
        }

        public void update_details_function(byte devIndex)
        {
            _curDevIdx = devIndex;
            DEV_CONTROL_DEVICE_PB_INFO pb = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.PB;
            // The first InstantNum entries of InstantIndex are the instance numbers in use;
            // Proprietary holds their timers in the same order. Selecting the first one shows it.
            comboBox_PbInstance.Items.Clear();
            // The loop stops at whichever is smaller, InstantNum or InstantIndex.Count. With
            // InstantNum 4 and two indices, two instances are listed.
            for (int j = 0; j < pb.InstantNum && j < pb.InstantIndex.Count; j++)
                comboBox_PbInstance.Items.Add(pb.InstantIndex[j] + ConstantString.TextInstancePushButton);
            // With no instance the group box is disabled, and SelectedIndex -1 makes show_timers
            // do nothing.
            groupBox_PbMain.IsEnabled = comboBox_PbInstance.Items.Count > 0;
            // Clearing the items has already left the selection at -1, so selecting index 0 always
            // raises SelectionChanged and shows the first instance's timers.
            comboBox_PbInstance.SelectedIndex = (comboBox_PbInstance.Items.Count > 0) ? 0 : -1;
        }

        // Shows the timers of the selected instance. Setting Value in code raises no Scroll event.
        void show_timers()
        {
            if (comboBox_PbInstance.SelectedIndex < 0)
                return;
            DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO pb = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.PB.Proprietary[comboBox_PbInstance.SelectedIndex];
            string min = " (" + XmlLangDictionary.Get("Min", "Min") + " ";
            // Short, double and repeat values are multiples of 20 ms. A ShortMultiplier of 25 with
            // a minimum of 10 reads as 500 ms with a minimum of 200 ms, using the localized unit
            // texts.
            hScrollBar_PbShortTimer.Value = pb.ShortMultiplier;
            textBox_PbShortTimer.Text = pb.ShortMultiplier * 20 + ConstantString.TextMillisecond + min + pb.ShortMultiplierMin * 20 + ConstantString.TextMillisecond + ")";
            hScrollBar_PbDoubleTimer.Value = pb.DoubleMultiplier;
            // A double multiplier of 0 shows the localized disable text instead of a time.
            if (pb.DoubleMultiplier == 0)
                textBox_PbDoubleTimer.Text = XmlLangDictionary.Get("Disable", "DISABLE");
            else
                textBox_PbDoubleTimer.Text = pb.DoubleMultiplier * 20 + ConstantString.TextMillisecond + min + pb.DoubleMultiplierMin * 20 + ConstantString.TextMillisecond + ")";
            hScrollBar_PbRepeatTimer.Value = pb.RepeatMultiplier;
            textBox_PbRepeatTimer.Text = pb.RepeatMultiplier * 20 + ConstantString.TextMillisecond;
            hScrollBar_PbStuckTimer.Value = pb.StuckMultiplier;
            // The stuck timer is shown as plain seconds, without scaling and without a minimum.
            textBox_PbStuckTimer.Text = pb.StuckMultiplier + ConstantString.TextSecond;
        }

        //-------------------------------------------------------------------------------------------------
        // Interface visual call
        //-------------------------------------------------------------------------------------------------
        private void comboBox_PbInstance_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            show_timers();
        }

        /// <summary>
        /// Stores the thumb position into the selected instance's entry in DevInfoBackUp, then
        /// shows the timers again so the text follows the thumb.
        /// </summary>
        private void hScrollBar_PbTimer_Scroll(object sender, ScrollEventArgs e)
        {
            if (comboBox_PbInstance.SelectedIndex < 0)
                return;
            DEV_CONTROL_DEVICE_PB_PROPRIETARY_INFO pb = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.PB.Proprietary[comboBox_PbInstance.SelectedIndex];
            // The byte cast truncates values from dragging the thumb.
            byte value = (byte)((ScrollBar)sender).Value;
            if (sender == hScrollBar_PbShortTimer)
                pb.ShortMultiplier = value;
            else if (sender == hScrollBar_PbDoubleTimer)
                pb.DoubleMultiplier = (value < (byte)CdPbDoubleMultiplier.Min) ? (byte)0 : value;
            else if (sender == hScrollBar_PbRepeatTimer)
                pb.RepeatMultiplier = value;
            else
                pb.StuckMultiplier = value;
            // Redrawing also sets the scroll bar back to the stored whole value, so a thumb
            // dragged to 12.7 snaps to 12.
            show_timers();
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamWrite
        //-------------------------------------------------------------------------------------------------
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            // Walks the edited backup's instances. written must hold a Proprietary entry at each
            // position j, since both are indexed alike.
            DEV_CONTROL_DEVICE_PB_INFO pb = DaliInfo.DevInfoBackUp[addrIdx].CdInfo.PB;
            DEV_CONTROL_DEVICE_PB_INFO written = DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.PB;
            for (int j = 0; j < pb.InstantNum && j < pb.InstantIndex.Count; j++)
            {
                // Each timer is checked and sent on its own, so changing only the repeat timer
                // sends one command for that instance.
                SetIfChanged(addrIdx, writeAll, CDPbInsCmd.Set_Short_Timer, pb.InstantIndex[j], pb.Proprietary[j].ShortMultiplier, written.Proprietary[j].ShortMultiplier);
                SetIfChanged(addrIdx, writeAll, CDPbInsCmd.Set_Double_Timer, pb.InstantIndex[j], pb.Proprietary[j].DoubleMultiplier, written.Proprietary[j].DoubleMultiplier);
                SetIfChanged(addrIdx, writeAll, CDPbInsCmd.Set_Repeat_Timer, pb.InstantIndex[j], pb.Proprietary[j].RepeatMultiplier, written.Proprietary[j].RepeatMultiplier);
                SetIfChanged(addrIdx, writeAll, CDPbInsCmd.Set_Stuck_Timer, pb.InstantIndex[j], pb.Proprietary[j].StuckMultiplier, written.Proprietary[j].StuckMultiplier);
            }
        }

        // Sends the timer with the instance byte in value byte 0 and the timer in byte 1 (DTR0).
        static void SetIfChanged(byte addrIdx, bool writeAll, CDPbInsCmd cmd, byte ins, byte value, byte written)
        {
            // Shift binds tighter than OR, so the sent value is ins | (value << 8): instance 2
            // with timer 25 sends 0x1902, which is 6402.
            if (writeAll || (value != written))
                Comm.ConnectedComm.WriteToCDInsPushButton((CDAddr)addrIdx, cmd, (uint)(ins | value << 8));
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamRead
        //-------------------------------------------------------------------------------------------------
        public void DaliInfoRead(byte addrIdx)
        {
            // Runs the read synchronously; with false the update_details callback is not invoked.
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

            /// <summary>
            /// Reads six values per instance: the four timers plus the short and double minimums,
            /// which show_timers displays but DaliParaWrite never sends.
            /// </summary>
            public void DoReadWork(bool updateForm)
            {
                // The instance count and numbers come from DevInfo, while fallbacks come from the
                // backup at the same position j.
                DEV_CONTROL_DEVICE_PB_INFO pb = DaliInfo.DevInfo[addrIdx].CdInfo.PB;
                DEV_CONTROL_DEVICE_PB_INFO backUp = DaliInfo.DevInfoBackUp[addrIdx].CdInfo.PB;
                for (int j = 0; j < pb.InstantNum && j < pb.InstantIndex.Count; j++)
                {
                    byte ins = pb.InstantIndex[j];
                    pb.Proprietary[j].ShortMultiplier = Query(CDPbInsCmd.Query_Short_Timer, ins, backUp.Proprietary[j].ShortMultiplier);
                    pb.Proprietary[j].ShortMultiplierMin = Query(CDPbInsCmd.Query_Short_Timer_Min, ins, backUp.Proprietary[j].ShortMultiplierMin);
                    pb.Proprietary[j].DoubleMultiplier = Query(CDPbInsCmd.Query_Double_Timer, ins, backUp.Proprietary[j].DoubleMultiplier);
                    pb.Proprietary[j].DoubleMultiplierMin = Query(CDPbInsCmd.Query_Double_Timer_Min, ins, backUp.Proprietary[j].DoubleMultiplierMin);
                    pb.Proprietary[j].RepeatMultiplier = Query(CDPbInsCmd.Query_Repeat_Timer, ins, backUp.Proprietary[j].RepeatMultiplier);
                    pb.Proprietary[j].StuckMultiplier = Query(CDPbInsCmd.Query_Stuck_Timer, ins, backUp.Proprietary[j].StuckMultiplier);
                }
            }

            // On a null or not-normal answer the field takes the backup value.
            byte Query(CDPbInsCmd cmd, byte ins, byte backUp)
            {
                // The instance number is passed as the command's value; only byte 0 of a normal
                // answer is used.
                DaliAnswer Answer = Comm.ConnectedComm.WriteToCDInsPushButton((CDAddr)addrIdx, cmd, ins);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    return Answer.AnswerData[0];
                return backUp;
            }
        }
    }
}
