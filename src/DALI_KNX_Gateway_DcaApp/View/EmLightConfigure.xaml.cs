/*
 * Edits the emergency-lighting settings of one DALI control gear through scroll bars and text
 * boxes. The values live in the shared DevInfoBackUp table, which is imported statically from
 * DaliInfo. update_details loads one device's values into the controls, moving to the UI thread
 * when needed, and each scroll handler writes its new value straight back into DevInfoBackUp while
 * keeping related timing fields consistent. DaliParaWrite sends the settings to the gear through
 * Comm.ConnectedComm and skips groups that equal their DevInfoWriteBackUp copy unless writeAll is
 * set. DaliInfoRead queries the gear into DevInfo and falls back to DevInfoBackUp for each field
 * that gets no normal answer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.DaliInfo;
using System.IO.DaliClient;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using static System.IO.DaliInfo.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for EmLightConfigure.xaml
    /// </summary>
    public partial class EmLightConfigure : UserControl, IPanelOperation
    {
        /// <summary>
        /// Event argument that carries a raw command as a byte array; the constructor stores the
        /// reference it is given without copying the bytes.
        /// </summary>
        public class NotifyEventArgs : System.EventArgs
        {
            public byte[] UniCommand;

            public NotifyEventArgs(byte[] rcv_command)
                : base()
            {
                UniCommand = rcv_command;
            }
        }

       
        /// <summary>
        /// Index into DevInfoBackUp of the device shown now; update_details_function sets it and
        /// every scroll handler writes through it, so an edit goes to whichever device was loaded
        /// last.
        /// </summary>
        int _curDevIdx = 0;
        DaliAnswer Answer = new DaliAnswer();

        public EmLightConfigure()
        {
            InitializeComponent();

            // An address of 255 is treated as no selection, so the controls keep their XAML
            // defaults until update_details is called with a real index.
            if (ContentVm.SelectedDeviceAddr != 255)
            {
                update_details(ContentVm.SelectedDeviceAddr);
            }

        }

        /// <summary>
        /// Tests bit number place of var, for example var 0x05 and place 2 give 0x05 &amp; 0x04 =
        /// 4, which is above zero, so the result is true.
        /// </summary>
        bool ValBit(byte var, byte place)
        {
            if ((var & (1 << place)) > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// May be called from any thread; CheckAccess is true only on the thread that owns this
        /// control's dispatcher, and on that thread the update runs directly.
        /// </summary>
        public void update_details(byte devIndex)
        {
            if (this.CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                // Invoke is synchronous, so a background caller blocks until the update has run at
                // ApplicationIdle priority, after the dispatcher's higher-priority work is done.
                System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                        (Action)delegate()
                        {
                            update_details_function(devIndex);
                            return;
                        }
                    );
            }
        }
        /// <summary>
        /// Must run on the UI thread. It sets _curDevIdx first so that later scroll events edit
        /// this device. For each setting it then puts the stored raw byte on the scroll bar and
        /// shows a text converted into that setting's unit.
        /// </summary>
        public void update_details_function(byte devIndex)
        {
            _curDevIdx = devIndex;
            this.hScrollBar_EmLevel.Value = DevInfoBackUp[_curDevIdx].CgEmLightInfo.Level;
            this.textBox_EmLevel.Text = this.hScrollBar_EmLevel.Value.ToString() + ConstantString.TextPercent;

            this.hScrollBar_EmProlongTime.Value = DevInfoBackUp[_curDevIdx].CgEmLightInfo.ProlongTime;
            // ProlongTime counts half minutes, so a raw 5 shows as 2.5; with no format string a
            // raw 4 shows as 2, while the scroll handler shows 2.0.
            double prolong_time_val = (double)DevInfoBackUp[_curDevIdx].CgEmLightInfo.ProlongTime * 0.5f;
            this.textBox_EmProlongTime.Text = prolong_time_val.ToString() + ConstantString.TextMinute;

            this.hScrollBar_EmTestTimeOut.Value = DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut;
            // A raw timeout of 0 is shown as a quarter hour; any other raw value is read as a
            // count of days.
            if (this.hScrollBar_EmTestTimeOut.Value == 0)
            {
                this.textBox_EmTestTimeOut.Text = ConstantString.TextQuarterHour;//15min
            }
            else
            {
                this.textBox_EmTestTimeOut.Text = DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut.ToString() + ConstantString.TextDay;
            }

            this.hScrollBar_EmFTInterval.Value = DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval;
            // A zero function-test interval is shown as disabled; other values are days.
            if (DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval == 0)
            {
                this.textBox_EmFTInterval.Text = LanguageSwitch.XmlLangDictionary.Get("Disable", "DISABLE");
            }
            else
            {
                this.textBox_EmFTInterval.Text = DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval.ToString() + ConstantString.TextDay;
            }

            this.hScrollBar_EmDTInterval.Value = DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval;
            // The duration-test interval is counted in weeks, unlike the function-test interval,
            // which is counted in days.
            if (DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval == 0)
            {
                this.textBox_EmDTInterval.Text = LanguageSwitch.XmlLangDictionary.Get("Disable", "DISABLE");
            }
            else
            {
                this.textBox_EmDTInterval.Text = DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval.ToString() + "week";
            }

            this.hScrollBar_EmFTDelay.Value = DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtDelayTime;
            // Delay times count 15-minute steps and are multiplied in int, so a raw 4 shows 60
            // minutes and the largest byte, 255, gives 3825 without overflow.
            int ft_delay_mins = DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtDelayTime * 15;
            this.textBox_EmFTDelay.Text = ft_delay_mins.ToString() + ConstantString.TextMinute;

            this.hScrollBar_EmDTDelay.Value = DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtDelayTime;
            int dt_delay_mins = DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtDelayTime * 15;
            this.textBox_EmDTDelay.Text = dt_delay_mins.ToString() + ConstantString.TextMinute;


            // The Feature byte, as filled by DoReadWork, decides whether the level and auto-test
            // group boxes are enabled, and their headers are changed to match.
            if (ValBit(DevInfoBackUp[_curDevIdx].CgEmLightInfo.Feature,DEV_CG_EMLIGHT_INFO.FTE_ADJUSTABLE_EM_LEVEL))
            {
                this.groupBox_EmLevel.IsEnabled = true;
                this.groupBox_EmLevel.Header = LanguageSwitch.XmlLangDictionary.Get("EmAdjustableLevelSupport", "Adjustable Level Supported");
            }
            else
            {
                this.groupBox_EmLevel.IsEnabled = false;
                this.groupBox_EmLevel.Header = LanguageSwitch.XmlLangDictionary.Get("EmAdjustableLevelNotSupport", "Adjustable Level Not Support");
            }

            if (ValBit(DevInfoBackUp[_curDevIdx].CgEmLightInfo.Feature, DEV_CG_EMLIGHT_INFO.FTE_AUTO_TEST_CAPABILITY))
            {
                this.groupBox_EmAutoTest.IsEnabled = true;
                this.groupBox_EmAutoTest.Header = LanguageSwitch.XmlLangDictionary.Get("EmAutoTestSupport", "Auto Test Capability Supported");
            }
            else
            {
                this.groupBox_EmAutoTest.IsEnabled = false;
                this.groupBox_EmAutoTest.Header = LanguageSwitch.XmlLangDictionary.Get("EmAutoTestNotSupport", "Auto Test Capability Not Support");
            }

        }
        /// <summary>
        /// Stores the scroll value as a percent, then clamps it to MaxLevel; with MaxLevel 80 and
        /// the bar moved to 95, both the text and the stored Level become 80, while the bar's own
        /// Value is left at 95.
        /// </summary>
        private void hScrollBar_EmLevel_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // The cast to byte drops any fraction of the scroll value, so 42.7 becomes 42.
            this.textBox_EmLevel.Text = ((byte)this.hScrollBar_EmLevel.Value).ToString() + ConstantString.TextPercent;
            DevInfoBackUp[_curDevIdx].CgEmLightInfo.Level = (byte)this.hScrollBar_EmLevel.Value;

            if (this.hScrollBar_EmLevel.Value > DevInfoBackUp[_curDevIdx].CgEmLightInfo.MaxLevel)
            {
                this.textBox_EmLevel.Text = DevInfoBackUp[_curDevIdx].CgEmLightInfo.MaxLevel.ToString() + ConstantString.TextPercent;
                DevInfoBackUp[_curDevIdx].CgEmLightInfo.Level = DevInfoBackUp[_curDevIdx].CgEmLightInfo.MaxLevel;
            }
         }

        private void hScrollBar_ProlongTime_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // A raw value of 7 gives 3.5 and shows as 3.5 minutes; the "0.0" format keeps one
            // decimal, so 8 shows as 4.0.
            double prolong_time_val = this.hScrollBar_EmProlongTime.Value * 0.5f;
            this.textBox_EmProlongTime.Text = prolong_time_val.ToString("0.0") + ConstantString.TextMinute;

            DevInfoBackUp[_curDevIdx].CgEmLightInfo.ProlongTime = (byte)this.hScrollBar_EmProlongTime.Value;
        }

        /// <summary>
        /// Stores the raw value first; a nonzero value on gear with the auto-test bit is then
        /// clamped so it does not exceed the function-test interval in days or the duration-test
        /// interval times seven. For example FtInterval 10, DtInterval 1 and a scroll to 20 give
        /// 10, then 7, shown as 7 days. For gear without that bit, a nonzero value is stored but
        /// the text is not updated.
        /// </summary>
        private void hScrollBar_TestTimeOut_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut = (byte)this.hScrollBar_EmTestTimeOut.Value;

            if (this.hScrollBar_EmTestTimeOut.Value == 0)
            {
                this.textBox_EmTestTimeOut.Text = ConstantString.TextQuarterHour;//15min
            }
            else
            {
                if (ValBit(DevInfoBackUp[_curDevIdx].CgEmLightInfo.Feature,DEV_CG_EMLIGHT_INFO.FTE_AUTO_TEST_CAPABILITY))
                {
                    if ((DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval != 0) && (DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut > DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval))
                    {
                        DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut = DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval;

                    }
                    // 7 * DtInterval is computed as int, so it can reach 1785; the cast to byte
                    // below runs only when that product is below TestTimeOut, which is at most
                    // 255, so the result fits.
                    if ((DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval != 0) && (DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut > (7 * DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval)))
                    {
                        DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut = (byte)(7 * DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval);
                    }

                    this.textBox_EmTestTimeOut.Text = DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut.ToString() + ConstantString.TextDay;

                }

            }
        }

        /// <summary>
        /// A zero interval disables the function test. Otherwise the interval is raised to at least
        /// TestTimeOut, the reverse of the clamp in the timeout handler; with a timeout of 14, a
        /// scroll to 7 stores and shows 14.
        /// </summary>
        private void hScrollBar_FTInterval_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval = (byte)this.hScrollBar_EmFTInterval.Value;
            // This test reads the scroll bar and the stored byte gets the same value, so a raise
            // made below changes only the stored byte and the text, not the bar.
            if (this.hScrollBar_EmFTInterval.Value == 0)
            {
                this.textBox_EmFTInterval.Text = LanguageSwitch.XmlLangDictionary.Get("Disable", "DISABLE");
            }
            else
            {

                if (DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval < DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut)
                {
                    DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval = DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut;

                }
                this.textBox_EmFTInterval.Text = DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtInterval.ToString() + ConstantString.TextDay;
            }
        }

        /// <summary>
        /// Each step of the function-test delay bar is 15 minutes, so a value of 3 shows 45 minutes
        /// and stores the raw 3.
        /// </summary>
        private void hScrollBar_FTDelay_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            int times_val = (int)this.hScrollBar_EmFTDelay.Value * 15;

            this.textBox_EmFTDelay.Text = times_val.ToString() + ConstantString.TextMinute;
            DevInfoBackUp[_curDevIdx].CgEmLightInfo.FtDelayTime = (byte)this.hScrollBar_EmFTDelay.Value;
        }

        /// <summary>
        /// A zero week count disables the duration test. Otherwise the stored weeks are raised,
        /// when needed, until seven times them covers TestTimeOut, which mirrors the rule in the
        /// timeout handler.
        /// </summary>
        private void hScrollBar_DTInterval_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval = (byte)this.hScrollBar_EmDTInterval.Value;
            if (this.hScrollBar_EmDTInterval.Value == 0)
            {
                this.textBox_EmDTInterval.Text = LanguageSwitch.XmlLangDictionary.Get("Disable", "DISABLE");
            }
            else
            {
                if ((7 * DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval) < DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut)
                {
                    // Rounds the interval up to whole weeks covering the timeout. For example, a
                    // timeout of 20 days gives (20 + 6) / 7 = 3 weeks (21 days), and a timeout of
                    // 14 gives 2. The largest timeout, 255, gives 37, inside the scroll bar
                    // maximum of 97.
                    DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval = (byte)((DevInfoBackUp[_curDevIdx].CgEmLightInfo.TestTimeOut + 6) / 7);

                }
                this.textBox_EmDTInterval.Text = DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtInterval.ToString() + "week";
            }
        }

        /// <summary>
        /// Same 15-minute steps as the function-test delay; a value of 8 shows 120 minutes.
        /// </summary>
        private void hScrollBar_DTDelay_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            int times_val = (int)this.hScrollBar_EmDTDelay.Value * 15;

            this.textBox_EmDTDelay.Text = times_val.ToString() + ConstantString.TextMinute;
            DevInfoBackUp[_curDevIdx].CgEmLightInfo.DtDelayTime = (byte)this.hScrollBar_EmDTDelay.Value;
        }

        /// <summary>
        /// Sends each setting group when writeAll is true or when it differs from the
        /// DevInfoWriteBackUp copy. The answers of these writes are not checked, and
        /// DevInfoWriteBackUp is not updated here.
        /// </summary>
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {

            if (writeAll || (DevInfoBackUp[addrIdx].CgEmLightInfo.Level != DevInfoWriteBackUp[addrIdx].CgEmLightInfo.Level))
            {
                // The stored Level is a percent that indexes PercentToDapc, so it has to be a
                // valid index of that table; the table's entry is the value sent.
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_Emergency_Level, DaliCmd.PercentToDapc[DevInfoBackUp[addrIdx].CgEmLightInfo.Level]);
            }
            if (writeAll || (DevInfoBackUp[addrIdx].CgEmLightInfo.ProlongTime != DevInfoWriteBackUp[addrIdx].CgEmLightInfo.ProlongTime))
            {
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_ProlongTime, DevInfoBackUp[addrIdx].CgEmLightInfo.ProlongTime);
            }
            // A change to either the function-test delay or its interval resends all three
            // commands: the delay as its low byte, a high byte of 0, and then the interval.
            if (writeAll || (DevInfoBackUp[addrIdx].CgEmLightInfo.FtDelayTime != DevInfoWriteBackUp[addrIdx].CgEmLightInfo.FtDelayTime) ||
                            (DevInfoBackUp[addrIdx].CgEmLightInfo.FtInterval != DevInfoWriteBackUp[addrIdx].CgEmLightInfo.FtInterval))
            {
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_DelayTime_LB, DevInfoBackUp[addrIdx].CgEmLightInfo.FtDelayTime);
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_DelayTime_HB, 0);
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_FT_Interval, DevInfoBackUp[addrIdx].CgEmLightInfo.FtInterval);
            }
            // This block sends the same DelayTime_LB and DelayTime_HB commands as the
            // function-test block, each time followed by its own interval command.
            if (writeAll || (DevInfoBackUp[addrIdx].CgEmLightInfo.DtDelayTime != DevInfoWriteBackUp[addrIdx].CgEmLightInfo.DtDelayTime) ||
                            (DevInfoBackUp[addrIdx].CgEmLightInfo.DtInterval != DevInfoWriteBackUp[addrIdx].CgEmLightInfo.DtInterval))
            {
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_DelayTime_LB, DevInfoBackUp[addrIdx].CgEmLightInfo.DtDelayTime);
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_DelayTime_HB, 0);
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_DT_Interval, DevInfoBackUp[addrIdx].CgEmLightInfo.DtInterval);
            }
            // The timeout is written last, after both test-timing groups have been sent.
            if (writeAll || (DevInfoBackUp[addrIdx].CgEmLightInfo.TestTimeOut != DevInfoWriteBackUp[addrIdx].CgEmLightInfo.TestTimeOut))
            {
                Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.Store_DTR_As_TestExe_Timeout, DevInfoBackUp[addrIdx].CgEmLightInfo.TestTimeOut);
            }

        }

        /// <summary>
        /// Bundles the target address and a UI-update delegate for one device read; DoReadWork
        /// performs every query in order on the calling thread.
        /// </summary>
        private class AysnRead
        {
            public byte addrIdx;
            public UpdateUIDelegate UIUpdateDelegate;

            public delegate void UpdateUIDelegate(byte addrIdx);
            
            /// <summary>
            /// Each query is followed by the same pattern: a non-null answer of type
            /// Answer_Received_Normal sets the DevInfo field, and any other result copies the
            /// matching DevInfoBackUp field, so every field gets a value.
            /// </summary>
            public void DoReadWork(bool updateForm)
            {
                DaliAnswer Answer;
                // Emergency_Level
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryEmergency_Level, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    // A level reply of 0xFF is not looked up in DapcToPercent; the backup value is
                    // kept instead, and any other byte is converted back to a percent.
                    if (Answer.AnswerData[0] != 0xFF)
                    {
                        DevInfo[addrIdx].CgEmLightInfo.Level = DaliCmd.DapcToPercent[Answer.AnswerData[0]];
                    }
                    else DevInfo[addrIdx].CgEmLightInfo.Level = DevInfoBackUp[addrIdx].CgEmLightInfo.Level;
                }
                else DevInfo[addrIdx].CgEmLightInfo.Level = DevInfoBackUp[addrIdx].CgEmLightInfo.Level;

                // Emergency_MaxLevel
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryEmergency_MaxLevel, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    if (Answer.AnswerData[0] != 0xFF)
                    {
                        DevInfo[addrIdx].CgEmLightInfo.MaxLevel = DaliCmd.DapcToPercent[Answer.AnswerData[0]];
                    }
                    else DevInfo[addrIdx].CgEmLightInfo.MaxLevel = DevInfoBackUp[addrIdx].CgEmLightInfo.MaxLevel;
                }
                else DevInfo[addrIdx].CgEmLightInfo.MaxLevel = DevInfoBackUp[addrIdx].CgEmLightInfo.MaxLevel;

                // Emergency_MinLevel
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryEmergency_MinLevel, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    if (Answer.AnswerData[0] != 0xFF)
                    {
                        DevInfo[addrIdx].CgEmLightInfo.MinLevel = DaliCmd.DapcToPercent[Answer.AnswerData[0]];
                    }
                    else DevInfo[addrIdx].CgEmLightInfo.MinLevel = DevInfoBackUp[addrIdx].CgEmLightInfo.MinLevel;
                }
                else DevInfo[addrIdx].CgEmLightInfo.MinLevel = DevInfoBackUp[addrIdx].CgEmLightInfo.MinLevel;

                // Query FTI/DTI/TO/PT
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTestTiming, 0);
                // Selectors 0 and 1 are sent in that order, and the function-test delay is taken
                // from the reply to selector 1.
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTestTiming, 1);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.FtDelayTime = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.FtDelayTime = DevInfoBackUp[addrIdx].CgEmLightInfo.FtDelayTime;

                // Selectors 2 and 3 are sent in that order, and the duration-test delay is taken
                // from the reply to selector 3.
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTestTiming, 2);
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTestTiming, 3);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.DtDelayTime = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.DtDelayTime = DevInfoBackUp[addrIdx].CgEmLightInfo.DtDelayTime;

                // Selector 4 gives the function-test interval as a raw byte, the same day count
                // the panel shows.
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTestTiming, 4);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.FtInterval = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.FtInterval = DevInfoBackUp[addrIdx].CgEmLightInfo.FtInterval;

                // Selector 5 gives the duration-test interval in weeks, the unit that
                // hScrollBar_DTInterval_Scroll uses.
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTestTiming, 5);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.DtInterval = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.DtInterval = DevInfoBackUp[addrIdx].CgEmLightInfo.DtInterval;

                // Selector 6 gives the test timeout, whose raw 0 the panel shows as a quarter
                // hour.
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTestTiming, 6);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.TestTimeOut = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.TestTimeOut = DevInfoBackUp[addrIdx].CgEmLightInfo.TestTimeOut;

                // Selector 7 gives the prolong time in half-minute steps.
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTestTiming, 7);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.ProlongTime = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.ProlongTime = DevInfoBackUp[addrIdx].CgEmLightInfo.ProlongTime;

                // Query feature mode status failure Charge ChargeLevel DT_Result Emergency_Time Total_OpTime
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryFeature, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.Feature = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.Feature = DevInfoBackUp[addrIdx].CgEmLightInfo.Feature;

                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryEmergencyMode, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.Mode = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.Mode = DevInfoBackUp[addrIdx].CgEmLightInfo.Mode;

                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryEmergencyStatus, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.Status = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.Status = DevInfoBackUp[addrIdx].CgEmLightInfo.Status;

                // The failure, charge, duration-test result, emergency time and total operation
                // time replies are each stored as their first raw byte, with no conversion.
                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryFailureStatus, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.FailureStatus = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.FailureStatus = DevInfoBackUp[addrIdx].CgEmLightInfo.FailureStatus;


                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryBattery_ChargeLevel, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.ChargeLevel = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.ChargeLevel = DevInfoBackUp[addrIdx].CgEmLightInfo.ChargeLevel;

                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryDT_Result, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.DtResult = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.DtResult = DevInfoBackUp[addrIdx].CgEmLightInfo.DtResult;

                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryLamp_EmergencyTime, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.EmergencyTime = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.EmergencyTime = DevInfoBackUp[addrIdx].CgEmLightInfo.EmergencyTime;

                Answer = Comm.ConnectedComm.WriteToCGEmLight((CGAddr)addrIdx, cg_em_cmd.QueryTotal_OperationTime, 0);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DevInfo[addrIdx].CgEmLightInfo.TotalOpTime = Answer.AnswerData[0];
                }
                else DevInfo[addrIdx].CgEmLightInfo.TotalOpTime = DevInfoBackUp[addrIdx].CgEmLightInfo.TotalOpTime;
          
            }

        };

        /// <summary>
        /// Runs the whole read synchronously on the caller's thread and returns only after every
        /// query has finished; the results go into DevInfo, while the panel shows DevInfoBackUp.
        /// </summary>
        public void DaliInfoRead(byte addrIdx)
        {
            AysnRead aread = new AysnRead();
            aread.addrIdx = addrIdx;
            aread.UIUpdateDelegate += this.update_details;
            aread.DoReadWork(false);
        }

    }
}
