/*
 * A Windows Forms dialog that shows and controls one emergency-light device on a DALI bus,
 * addressed by a single byte. Em_SetCurrentAddr stores the address and renders the device's cached
 * record from DaliInfo.DevInfoBackUp into four read-only text boxes. The Em_Monitor* methods send
 * query commands through Comm.ConnectedComm, write each valid reply byte back into that cached
 * record, and then re-render it. Action buttons send one command and then refresh part of the
 * record, and a timer repeats the full query set while monitoring is on. Closing only hides the
 * form, resets its state and stops the timer, so the same instance can be shown again.
 */
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.DaliClient;
using DaliInfo = System.IO.DaliInfo;
using System.Windows.Forms;

namespace DALI_KNX_Gateway_DcaApp
{
    public class frmEmergencyLightControl : Form
    {
        /// <summary>
        /// Outer container that holds the control group on the left and the info group on the
        /// right; it is anchored on all four sides.
        /// </summary>
        private GroupBox groupBox_EmControlBox;

        private GroupBox groupBox_EmInfo;

        private Label label_EmFeature;

        private Label label_EmMode;

        private Label label_EmFailureStatus;

        private Label label_EmStatus;

        private TextBox textBox_EmStatus;

        private TextBox textBox_EmFailureStatus;

        private TextBox textBox_EmFeature;

        private TextBox textBox_EmMode;

        /// <summary>
        /// Parent of every command and monitor button; handlers disable it while they talk to the
        /// device and enable it again afterwards.
        /// </summary>
        private GroupBox groupBox_EmControl;

        private GroupBox groupBox_Em_Monitor;

        private Label label_StopMonitor;

        private Label label_StartMonitor;

        private Button button_EmStartMonitor;

        private Button button_EmStopMonitor;

        private GroupBox groupBox_EmDeviceTest;

        private Button button_EmStopTest;

        private Button button_EmResetDTFlag;

        private Button button_EmStartDT;

        private Button button_EmStartFT;

        private Button button_EmResetFTFlag;

        private GroupBox groupBox_EmOtherControl;

        private Button button_EmRelightOrResetInhibit;

        private Button button_EmIndentify;

        private Button button_EmRest;

        private Button button_EmResetLampTime;

        private Button button_EmInhibit;

        /// <summary>
        /// Drives repeated polling; created stopped, enabled by Em_StartMonitorTimer and disabled
        /// by Em_StopMonitorTimer.
        /// </summary>
        private Timer timer_EmMonitor;
        /// <summary>
        /// Address of the device this form acts on. byte.MaxValue is the value before any address
        /// is set and the value restored on close.
        /// </summary>
        byte _emCurrentAddr = byte.MaxValue;
        /// <summary>
        /// Holds the reply of the most recent query; each query in the monitor methods overwrites
        /// it before it is tested.
        /// </summary>
        DaliAnswer Answer = new DaliAnswer();

        /// <summary>
        /// Designer container; the monitor timer is registered in it, so disposing it also disposes
        /// the timer.
        /// </summary>
        private IContainer components = null;

        public frmEmergencyLightControl()
        {
            // Builds the controls with their designer texts first, so the lookups below can
            // overwrite those texts.
            InitializeComponent();
            // Each lookup passes a key and the same English text the designer sets, replacing the
            // visible caption with the dictionary entry for that key.
            groupBox_EmControl.Text = LanguageSwitch.XmlLangDictionary.Get("EmergencyLightControl", "Emergency Light Control");
            groupBox_EmDeviceTest.Text = LanguageSwitch.XmlLangDictionary.Get("groupBox_EmDeviceTest", "Device Test");
            button_EmStartFT.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmStartFT", "Start FT");
            button_EmResetFTFlag.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmResetFTFlag", "Reset FT Flag");
            button_EmStartDT.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmStartDT", "Start DT");
            button_EmResetDTFlag.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmResetDTFlag", "Reset DT Flag");
            button_EmStopTest.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmStopTest", "Stop Test");
            groupBox_EmOtherControl.Text = LanguageSwitch.XmlLangDictionary.Get("groupBox_EmOtherControl", "Other Control");
            button_EmIndentify.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmIndentify", "Indentify");
            button_EmRest.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmRest", "Rest");
            button_EmInhibit.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmInhibit", "Inhibit");
            button_EmRelightOrResetInhibit.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmRelightOrResetInhibit", "Relight Or Reset Inhibit");
            button_EmResetLampTime.Text = LanguageSwitch.XmlLangDictionary.Get("button_EmResetLampTime", "Reset  LampTime");
            groupBox_Em_Monitor.Text = LanguageSwitch.XmlLangDictionary.Get("groupBox_Em_Monitor", "Monitor Mode And Status");
            label_StartMonitor.Text = LanguageSwitch.XmlLangDictionary.Get("label_StartMonitor", "Start Monitor");
            label_StopMonitor.Text = LanguageSwitch.XmlLangDictionary.Get("label_StopMonitor", "Stop Monitor");
            groupBox_EmInfo.Text = LanguageSwitch.XmlLangDictionary.Get("groupBox_EmInfo", "Emergency Light Device Info");
            label_EmStatus.Text = LanguageSwitch.XmlLangDictionary.Get("label_EmStatus", "Emergency Status");
            label_EmFailureStatus.Text = LanguageSwitch.XmlLangDictionary.Get("label_EmFailureStatus", "Failure Status");
            label_EmMode.Text = LanguageSwitch.XmlLangDictionary.Get("label_EmMode", "Emergency Mode");
            label_EmFeature.Text = LanguageSwitch.XmlLangDictionary.Get("label_EmFeature", "Device Feature");
        }

        private void frmEmergencyLightControl_Load(object sender, EventArgs e)
        {
            // Load runs before the form is first displayed, so the title shows the address held at
            // that moment.
            Text = ConstantString.TextEmAddress + _emCurrentAddr.ToString();
        }

        private void frmEmergencyLightControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps this instance and its controls alive; the form is only
            // hidden and reused on the next show.
            e.Cancel = true;
            Hide();
            // Detaches the form from any container control it was placed in.
            Parent = null;
            // Resets the address to the unset value before clearing the display and stopping the
            // timer, so no later tick or handler picks up the old device.
            _emCurrentAddr = byte.MaxValue;
            Em_ClearDeviceInfo();
            Em_StopMonitor();
            // Restores the button pair to the not-monitoring state, matching the stopped timer.
            button_EmStartMonitor.Enabled = true;
            button_EmStopMonitor.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.ContentVm.StopQuiescent();
        }

        /// <summary>
        /// Tests one bit of a byte by masking it with 1 shifted left by place. Example: var = 5
        /// (binary 101), place 2 gives 5 &amp; 4 = 4, so true; place 1 gives 5 &amp; 2 = 0, so
        /// false. Callers pass place 0 to 7.
        /// </summary>
        private bool ValBit(byte var, byte place)
        {
            if ((var & (1 << place)) > 0)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Entry point for choosing the device. It renders only the cached record for addrIdx and
        /// sends nothing on the bus; DevInfoBackUp must have an entry at that index.
        /// </summary>
        public void Em_SetCurrentAddr(byte addrIdx)
        {
            _emCurrentAddr = addrIdx;
            Em_GenerateDeviceInfo(_emCurrentAddr);
        }

        /// <summary>
        /// Rebuilds all four text boxes from the cached record for addrIdx. Each set bit b of
        /// Feature, Mode, Status and FailureStatus appends entry b of the matching string table as
        /// its own line. For example, Feature = 0x03 lists FeatureString[0] and FeatureString[1].
        /// The tables are read at indexes 0 to 7.
        /// </summary>
        private void Em_GenerateDeviceInfo(byte addrIdx)
        {
            // Clearing first is needed because the loop only appends with +=; without it each
            // refresh would repeat the previous text.
            Em_ClearDeviceInfo();
            for (byte b = 0; b < 8; b++)
            {
                if (ValBit(DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Feature, b))
                {
                    textBox_EmFeature.Text += DaliInfo.DEV_CG_EMLIGHT_INFO.FeatureString[b] + "\r\n";
                }
                if (ValBit(DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Mode, b))
                {
                    textBox_EmMode.Text += DaliInfo.DEV_CG_EMLIGHT_INFO.ModeString[b] + "\r\n";
                }
                if (ValBit(DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Status, b))
                {
                    textBox_EmStatus.Text += DaliInfo.DEV_CG_EMLIGHT_INFO.StatusString[b] + "\r\n";
                }
                if (ValBit(DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.FailureStatus, b))
                {
                    textBox_EmFailureStatus.Text += DaliInfo.DEV_CG_EMLIGHT_INFO.FailureStatusString[b] + "\r\n";
                }
            }
            // After the bit lists, four numeric lines are appended to the status box: emergency
            // time, total operation time, charge level and DT result, each followed by a unit
            // suffix from ConstantString.
            textBox_EmStatus.Text += LanguageSwitch.XmlLangDictionary.Get("EmTime", "Emergency Time:") + "  " + DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.EmergencyTime + ConstantString.Text1hUnit + "\r\n";
            textBox_EmStatus.Text += LanguageSwitch.XmlLangDictionary.Get("EmTotalTime", "Total Time:") + "  " + DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.TotalOpTime + ConstantString.Text4hUnit + "\r\n";
            textBox_EmStatus.Text += LanguageSwitch.XmlLangDictionary.Get("EmBatteryLev", "Battery Lev:") + "  " + DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.ChargeLevel + ConstantString.TextUnit + "\r\n";
            textBox_EmStatus.Text += LanguageSwitch.XmlLangDictionary.Get("EmDtResult", "DT Result:") + "  " + DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.DtResult + ConstantString.Text2mUnit + "\r\n";
        }

        private void Em_ClearDeviceInfo()
        {
            textBox_EmFeature.Text = "";
            textBox_EmMode.Text = "";
            textBox_EmStatus.Text = "";
            textBox_EmFailureStatus.Text = "";
        }

        /// <summary>
        /// Sends eight query commands to addrIdx in a fixed order, one at a time. Each cached field
        /// is updated only when the reply is non-null and of type Answer_Received_Normal, and then
        /// only from AnswerData[0]; otherwise the field keeps its earlier value. dataSetIdx is not
        /// read.
        /// </summary>
        public void Em_Monitor(byte addrIdx, int dataSetIdx)
        {
            // With no connection, no query is sent, but the display is still rebuilt below from
            // the cached values.
            if (ContentVm.IsConnection)
            {
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryFeature, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Feature = Answer.AnswerData[0];
                }
                else
                {
                    // On a missing or abnormal reply the field is assigned to itself, which leaves
                    // the cached value unchanged.
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Feature = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Feature;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryEmergencyMode, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Mode = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Mode = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Mode;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryEmergencyStatus, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Status = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Status = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Status;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryFailureStatus, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.FailureStatus = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.FailureStatus = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.FailureStatus;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryBattery_ChargeLevel, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.ChargeLevel = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.ChargeLevel = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.ChargeLevel;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryDT_Result, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.DtResult = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.DtResult = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.DtResult;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryLamp_EmergencyTime, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.EmergencyTime = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.EmergencyTime = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.EmergencyTime;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryTotal_OperationTime, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.TotalOpTime = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.TotalOpTime = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.TotalOpTime;
                }
            }
            // Re-rendering runs whether or not any query succeeded, so the text boxes always show
            // the current cache for this address.
            Em_GenerateDeviceInfo(addrIdx);
        }

        /// <summary>
        /// Narrow refresh used after a lamp-time reset: only EmergencyTime and TotalOpTime are
        /// queried, with the same rule of keeping the cached value when no normal reply arrives,
        /// and then the whole record is re-rendered.
        /// </summary>
        private void Em_MonitorDeviceTime(byte addrIdx)
        {
            if (ContentVm.IsConnection)
            {
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryLamp_EmergencyTime, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.EmergencyTime = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.EmergencyTime = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.EmergencyTime;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryTotal_OperationTime, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.TotalOpTime = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.TotalOpTime = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.TotalOpTime;
                }
            }
            Em_GenerateDeviceInfo(addrIdx);
        }

        /// <summary>
        /// Refresh used after test and mode commands: it queries mode, emergency status, failure
        /// status and DT result, which are the fields those commands can change, then re-renders.
        /// Feature, charge level and the two times stay as cached.
        /// </summary>
        private void Em_MonitorStatus(byte addrIdx)
        {
            if (ContentVm.IsConnection)
            {
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryEmergencyMode, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Mode = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Mode = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Mode;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryEmergencyStatus, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Status = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Status = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.Status;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryFailureStatus, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.FailureStatus = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.FailureStatus = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.FailureStatus;
                }
                Answer = DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(addrIdx), cg_em_cmd.QueryDT_Result, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.DtResult = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.DtResult = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgEmLightInfo.DtResult;
                }
            }
            Em_GenerateDeviceInfo(addrIdx);
        }

        /// <summary>
        /// Enables polling every 4000 ms, that is one full Em_Monitor pass every four seconds.
        /// </summary>
        private void Em_StartMonitorTimer()
        {
            timer_EmMonitor.Enabled = true;
            timer_EmMonitor.Interval = 4000;
        }

        private void Em_StopMonitorTimer()
        {
            timer_EmMonitor.Enabled = false;
        }

        /// <summary>
        /// Stopping the monitor only stops the timer; the display keeps the last rendered values.
        /// </summary>
        private void Em_StopMonitor()
        {
            Em_StopMonitorTimer();
        }

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so each pass of eight queries runs
        /// there. It always polls the current field value, so changing the address redirects the
        /// next tick.
        /// </summary>
        private void timer_EmMonitor_Tick(object sender, EventArgs e)
        {
            Em_Monitor(_emCurrentAddr, 0);
        }

        /// <summary>
        /// Polls once at once so the display is current without waiting four seconds for the first
        /// tick, then starts the timer and swaps which of the two buttons is enabled.
        /// </summary>
        private void button_EmStartMonitor_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            Em_Monitor(_emCurrentAddr, 0);
            Em_StartMonitorTimer();
            button_EmStartMonitor.Enabled = false;
            button_EmStopMonitor.Enabled = true;
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Stops polling and restores the button pair; the control group is disabled and re-enabled
        /// around it like the other handlers.
        /// </summary>
        private void button_EmStopMonitor_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            Em_StopMonitor();
            button_EmStartMonitor.Enabled = true;
            button_EmStopMonitor.Enabled = false;
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends the Start_FT command to the current address. The reply is not inspected; the
        /// status refresh that follows shows the device's new state if it answers.
        /// </summary>
        private void button_EmStartFT_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Start_FT, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends Reset_FTDoneFlag, then re-reads the status fields so the cleared flag appears in
        /// the display.
        /// </summary>
        private void button_EmResetFTFlag_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Reset_FTDoneFlag, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends Start_DT, then refreshes mode, status, failure status and DT result.
        /// </summary>
        private void button_EmStartDT_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Start_DT, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends Reset_DTDoneFlag, then refreshes the status fields.
        /// </summary>
        private void button_EmResetDTFlag_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Reset_DTDoneFlag, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends Stop_Test, then refreshes the status fields so the display leaves the test state
        /// if the device reports it.
        /// </summary>
        private void button_EmStopTest_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Stop_Test, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends Start_Identification only; unlike the other action handlers it does not refresh
        /// the display afterwards.
        /// </summary>
        private void button_EmIndentify_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Start_Identification, 0);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends the Rest command, then refreshes mode and status.
        /// </summary>
        private void button_EmRest_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Rest, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends Inhibit, then refreshes mode and status.
        /// </summary>
        private void button_EmInhibit_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Inhibit, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends ReLigt_RstInhibit, then refreshes mode and status.
        /// </summary>
        private void button_EmRelightOrResetInhibit_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.ReLigt_RstInhibit, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Sends Reset_LampTime, then uses the time-only refresh because the reset affects the time
        /// fields rather than status.
        /// </summary>
        private void button_EmResetLampTime_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGEmLight((CGAddr)(_emCurrentAddr), cg_em_cmd.Reset_LampTime, 0);
            Em_MonitorDeviceTime(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        private void button_EmMain_Click(object sender, EventArgs e)
        {
            groupBox_EmControl.Enabled = false;
            DALI_KNX_Gateway_DcaApp.ViewModel.Comm.ConnectedComm.WriteToCGStandard((CGAddr)(_emCurrentAddr), CGStdCmd.Reserved_133, 0);
            Em_MonitorStatus(_emCurrentAddr);
            groupBox_EmControl.Enabled = true;
        }

        /// <summary>
        /// Standard dispose pattern: managed components, including the timer, are released only on
        /// an explicit dispose, and the base form then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: three action groups inside the control group, four labelled read-only
        /// multiline boxes inside the info group, and the Click, Tick, Load and FormClosing
        /// handlers wired to the methods above. The timer's Tick is wired here, but the timer stays
        /// stopped until monitoring starts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox_EmControlBox = new System.Windows.Forms.GroupBox();
            this.groupBox_EmControl = new System.Windows.Forms.GroupBox();
            this.groupBox_Em_Monitor = new System.Windows.Forms.GroupBox();
            this.label_StopMonitor = new System.Windows.Forms.Label();
            this.label_StartMonitor = new System.Windows.Forms.Label();
            this.button_EmStartMonitor = new System.Windows.Forms.Button();
            this.button_EmStopMonitor = new System.Windows.Forms.Button();
            this.groupBox_EmDeviceTest = new System.Windows.Forms.GroupBox();
            this.button_EmStopTest = new System.Windows.Forms.Button();
            this.button_EmResetDTFlag = new System.Windows.Forms.Button();
            this.button_EmStartDT = new System.Windows.Forms.Button();
            this.button_EmStartFT = new System.Windows.Forms.Button();
            this.button_EmResetFTFlag = new System.Windows.Forms.Button();
            this.groupBox_EmOtherControl = new System.Windows.Forms.GroupBox();
            this.button_EmRelightOrResetInhibit = new System.Windows.Forms.Button();
            this.button_EmIndentify = new System.Windows.Forms.Button();
            this.button_EmRest = new System.Windows.Forms.Button();
            this.button_EmResetLampTime = new System.Windows.Forms.Button();
            this.button_EmInhibit = new System.Windows.Forms.Button();
            this.groupBox_EmInfo = new System.Windows.Forms.GroupBox();
            this.label_EmFeature = new System.Windows.Forms.Label();
            this.label_EmMode = new System.Windows.Forms.Label();
            this.label_EmFailureStatus = new System.Windows.Forms.Label();
            this.label_EmStatus = new System.Windows.Forms.Label();
            this.textBox_EmStatus = new System.Windows.Forms.TextBox();
            this.textBox_EmFailureStatus = new System.Windows.Forms.TextBox();
            this.textBox_EmFeature = new System.Windows.Forms.TextBox();
            this.textBox_EmMode = new System.Windows.Forms.TextBox();
            this.timer_EmMonitor = new System.Windows.Forms.Timer(this.components);
            this.groupBox_EmControlBox.SuspendLayout();
            this.groupBox_EmControl.SuspendLayout();
            this.groupBox_Em_Monitor.SuspendLayout();
            this.groupBox_EmDeviceTest.SuspendLayout();
            this.groupBox_EmOtherControl.SuspendLayout();
            this.groupBox_EmInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_EmControlBox
            // 
            this.groupBox_EmControlBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_EmControlBox.BackColor = System.Drawing.Color.AliceBlue;
            this.groupBox_EmControlBox.Controls.Add(this.groupBox_EmControl);
            this.groupBox_EmControlBox.Controls.Add(this.groupBox_EmInfo);
            this.groupBox_EmControlBox.Location = new System.Drawing.Point(1, -3);
            this.groupBox_EmControlBox.Name = "groupBox_EmControlBox";
            this.groupBox_EmControlBox.Size = new System.Drawing.Size(886, 648);
            this.groupBox_EmControlBox.TabIndex = 1;
            this.groupBox_EmControlBox.TabStop = false;
            // 
            // groupBox_EmControl
            // 
            this.groupBox_EmControl.Controls.Add(this.groupBox_Em_Monitor);
            this.groupBox_EmControl.Controls.Add(this.groupBox_EmDeviceTest);
            this.groupBox_EmControl.Controls.Add(this.groupBox_EmOtherControl);
            this.groupBox_EmControl.ForeColor = System.Drawing.Color.Navy;
            this.groupBox_EmControl.Location = new System.Drawing.Point(10, 24);
            this.groupBox_EmControl.Name = "groupBox_EmControl";
            this.groupBox_EmControl.Size = new System.Drawing.Size(518, 599);
            this.groupBox_EmControl.TabIndex = 1;
            this.groupBox_EmControl.TabStop = false;
            this.groupBox_EmControl.Text = "Emergency Light Control";
            // 
            // groupBox_Em_Monitor
            // 
            this.groupBox_Em_Monitor.Controls.Add(this.label_StopMonitor);
            this.groupBox_Em_Monitor.Controls.Add(this.label_StartMonitor);
            this.groupBox_Em_Monitor.Controls.Add(this.button_EmStartMonitor);
            this.groupBox_Em_Monitor.Controls.Add(this.button_EmStopMonitor);
            this.groupBox_Em_Monitor.ForeColor = System.Drawing.Color.Navy;
            this.groupBox_Em_Monitor.Location = new System.Drawing.Point(17, 348);
            this.groupBox_Em_Monitor.Name = "groupBox_Em_Monitor";
            this.groupBox_Em_Monitor.Size = new System.Drawing.Size(487, 116);
            this.groupBox_Em_Monitor.TabIndex = 2;
            this.groupBox_Em_Monitor.TabStop = false;
            this.groupBox_Em_Monitor.Text = "Monitor Mode And Status";
            // 
            // label_StopMonitor
            // 
            this.label_StopMonitor.AutoSize = true;
            this.label_StopMonitor.Location = new System.Drawing.Point(218, 84);
            this.label_StopMonitor.Name = "label_StopMonitor";
            this.label_StopMonitor.Size = new System.Drawing.Size(86, 17);
            this.label_StopMonitor.TabIndex = 3;
            this.label_StopMonitor.Text = "Stop Monitor";
            // 
            // label_StartMonitor
            // 
            this.label_StartMonitor.AutoSize = true;
            this.label_StartMonitor.Location = new System.Drawing.Point(34, 84);
            this.label_StartMonitor.Name = "label_StartMonitor";
            this.label_StartMonitor.Size = new System.Drawing.Size(86, 17);
            this.label_StartMonitor.TabIndex = 1;
            this.label_StartMonitor.Text = "Start Monitor";
            // 
            // button_EmStartMonitor
            // 
            this.button_EmStartMonitor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.button_EmStartMonitor.FlatAppearance.BorderSize = 0;
            this.button_EmStartMonitor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_EmStartMonitor.ForeColor = System.Drawing.Color.Blue;
            this.button_EmStartMonitor.Image = global::DALI_KNX_Gateway_DcaApp.Properties.Resources.start;
            this.button_EmStartMonitor.Location = new System.Drawing.Point(50, 33);
            this.button_EmStartMonitor.Name = "button_EmStartMonitor";
            this.button_EmStartMonitor.Size = new System.Drawing.Size(48, 48);
            this.button_EmStartMonitor.TabIndex = 0;
            this.button_EmStartMonitor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_EmStartMonitor.UseVisualStyleBackColor = true;
            this.button_EmStartMonitor.Click += new System.EventHandler(this.button_EmStartMonitor_Click);
            // 
            // button_EmStopMonitor
            // 
            this.button_EmStopMonitor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.button_EmStopMonitor.FlatAppearance.BorderSize = 0;
            this.button_EmStopMonitor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_EmStopMonitor.ForeColor = System.Drawing.Color.Blue;
            this.button_EmStopMonitor.Image = global::DALI_KNX_Gateway_DcaApp.Properties.Resources.stop;
            this.button_EmStopMonitor.Location = new System.Drawing.Point(234, 33);
            this.button_EmStopMonitor.Name = "button_EmStopMonitor";
            this.button_EmStopMonitor.Size = new System.Drawing.Size(48, 48);
            this.button_EmStopMonitor.TabIndex = 2;
            this.button_EmStopMonitor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_EmStopMonitor.UseVisualStyleBackColor = true;
            this.button_EmStopMonitor.Click += new System.EventHandler(this.button_EmStopMonitor_Click);
            // 
            // groupBox_EmDeviceTest
            // 
            this.groupBox_EmDeviceTest.Controls.Add(this.button_EmStopTest);
            this.groupBox_EmDeviceTest.Controls.Add(this.button_EmResetDTFlag);
            this.groupBox_EmDeviceTest.Controls.Add(this.button_EmStartDT);
            this.groupBox_EmDeviceTest.Controls.Add(this.button_EmStartFT);
            this.groupBox_EmDeviceTest.Controls.Add(this.button_EmResetFTFlag);
            this.groupBox_EmDeviceTest.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBox_EmDeviceTest.ForeColor = System.Drawing.Color.Navy;
            this.groupBox_EmDeviceTest.Location = new System.Drawing.Point(17, 45);
            this.groupBox_EmDeviceTest.Name = "groupBox_EmDeviceTest";
            this.groupBox_EmDeviceTest.Size = new System.Drawing.Size(487, 103);
            this.groupBox_EmDeviceTest.TabIndex = 0;
            this.groupBox_EmDeviceTest.TabStop = false;
            this.groupBox_EmDeviceTest.Text = "Device Test";
            // 
            // button_EmStopTest
            // 
            this.button_EmStopTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmStopTest.Location = new System.Drawing.Point(395, 33);
            this.button_EmStopTest.Name = "button_EmStopTest";
            this.button_EmStopTest.Size = new System.Drawing.Size(75, 50);
            this.button_EmStopTest.TabIndex = 4;
            this.button_EmStopTest.Text = "Stop Test";
            this.button_EmStopTest.UseVisualStyleBackColor = true;
            this.button_EmStopTest.Click += new System.EventHandler(this.button_EmStopTest_Click);
            // 
            // button_EmResetDTFlag
            // 
            this.button_EmResetDTFlag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmResetDTFlag.Location = new System.Drawing.Point(300, 33);
            this.button_EmResetDTFlag.Name = "button_EmResetDTFlag";
            this.button_EmResetDTFlag.Size = new System.Drawing.Size(75, 50);
            this.button_EmResetDTFlag.TabIndex = 3;
            this.button_EmResetDTFlag.Text = "   Reset \r\n  DT Flag";
            this.button_EmResetDTFlag.UseVisualStyleBackColor = true;
            this.button_EmResetDTFlag.Click += new System.EventHandler(this.button_EmResetDTFlag_Click);
            // 
            // button_EmStartDT
            // 
            this.button_EmStartDT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmStartDT.Location = new System.Drawing.Point(207, 33);
            this.button_EmStartDT.Name = "button_EmStartDT";
            this.button_EmStartDT.Size = new System.Drawing.Size(75, 50);
            this.button_EmStartDT.TabIndex = 2;
            this.button_EmStartDT.Text = "Start DT";
            this.button_EmStartDT.UseVisualStyleBackColor = true;
            this.button_EmStartDT.Click += new System.EventHandler(this.button_EmStartDT_Click);
            // 
            // button_EmStartFT
            // 
            this.button_EmStartFT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmStartFT.Location = new System.Drawing.Point(23, 33);
            this.button_EmStartFT.Name = "button_EmStartFT";
            this.button_EmStartFT.Size = new System.Drawing.Size(75, 50);
            this.button_EmStartFT.TabIndex = 0;
            this.button_EmStartFT.Text = "Start FT";
            this.button_EmStartFT.UseVisualStyleBackColor = true;
            this.button_EmStartFT.Click += new System.EventHandler(this.button_EmStartFT_Click);
            // 
            // button_EmResetFTFlag
            // 
            this.button_EmResetFTFlag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmResetFTFlag.Location = new System.Drawing.Point(113, 33);
            this.button_EmResetFTFlag.Name = "button_EmResetFTFlag";
            this.button_EmResetFTFlag.Size = new System.Drawing.Size(75, 50);
            this.button_EmResetFTFlag.TabIndex = 1;
            this.button_EmResetFTFlag.Text = "   Reset \r\n  FT Flag";
            this.button_EmResetFTFlag.UseVisualStyleBackColor = true;
            this.button_EmResetFTFlag.Click += new System.EventHandler(this.button_EmResetFTFlag_Click);
            // 
            // groupBox_EmOtherControl
            // 
            this.groupBox_EmOtherControl.Controls.Add(this.button_EmRelightOrResetInhibit);
            this.groupBox_EmOtherControl.Controls.Add(this.button_EmIndentify);
            this.groupBox_EmOtherControl.Controls.Add(this.button_EmRest);
            this.groupBox_EmOtherControl.Controls.Add(this.button_EmResetLampTime);
            this.groupBox_EmOtherControl.Controls.Add(this.button_EmInhibit);
            this.groupBox_EmOtherControl.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBox_EmOtherControl.ForeColor = System.Drawing.Color.Navy;
            this.groupBox_EmOtherControl.Location = new System.Drawing.Point(17, 185);
            this.groupBox_EmOtherControl.Name = "groupBox_EmOtherControl";
            this.groupBox_EmOtherControl.Size = new System.Drawing.Size(487, 123);
            this.groupBox_EmOtherControl.TabIndex = 1;
            this.groupBox_EmOtherControl.TabStop = false;
            this.groupBox_EmOtherControl.Text = "Other Control";
            // 
            // button_EmRelightOrResetInhibit
            // 
            this.button_EmRelightOrResetInhibit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmRelightOrResetInhibit.Location = new System.Drawing.Point(300, 42);
            this.button_EmRelightOrResetInhibit.Name = "button_EmRelightOrResetInhibit";
            this.button_EmRelightOrResetInhibit.Size = new System.Drawing.Size(75, 50);
            this.button_EmRelightOrResetInhibit.TabIndex = 3;
            this.button_EmRelightOrResetInhibit.Text = "Relight Or Reset Inhibit";
            this.button_EmRelightOrResetInhibit.UseVisualStyleBackColor = true;
            this.button_EmRelightOrResetInhibit.Click += new System.EventHandler(this.button_EmRelightOrResetInhibit_Click);
            // 
            // button_EmIndentify
            // 
            this.button_EmIndentify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmIndentify.Location = new System.Drawing.Point(23, 42);
            this.button_EmIndentify.Name = "button_EmIndentify";
            this.button_EmIndentify.Size = new System.Drawing.Size(75, 50);
            this.button_EmIndentify.TabIndex = 0;
            this.button_EmIndentify.Text = "Indentify";
            this.button_EmIndentify.UseVisualStyleBackColor = true;
            this.button_EmIndentify.Click += new System.EventHandler(this.button_EmIndentify_Click);
            // 
            // button_EmRest
            // 
            this.button_EmRest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmRest.Location = new System.Drawing.Point(113, 42);
            this.button_EmRest.Name = "button_EmRest";
            this.button_EmRest.Size = new System.Drawing.Size(75, 50);
            this.button_EmRest.TabIndex = 1;
            this.button_EmRest.Text = "Rest";
            this.button_EmRest.UseVisualStyleBackColor = true;
            this.button_EmRest.Click += new System.EventHandler(this.button_EmRest_Click);
            // 
            // button_EmResetLampTime
            // 
            this.button_EmResetLampTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmResetLampTime.Location = new System.Drawing.Point(395, 42);
            this.button_EmResetLampTime.Name = "button_EmResetLampTime";
            this.button_EmResetLampTime.Size = new System.Drawing.Size(75, 50);
            this.button_EmResetLampTime.TabIndex = 4;
            this.button_EmResetLampTime.Text = "Reset  LampTime";
            this.button_EmResetLampTime.UseVisualStyleBackColor = true;
            this.button_EmResetLampTime.Click += new System.EventHandler(this.button_EmResetLampTime_Click);
            // 
            // button_EmInhibit
            // 
            this.button_EmInhibit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_EmInhibit.Location = new System.Drawing.Point(207, 42);
            this.button_EmInhibit.Name = "button_EmInhibit";
            this.button_EmInhibit.Size = new System.Drawing.Size(75, 50);
            this.button_EmInhibit.TabIndex = 2;
            this.button_EmInhibit.Text = "Inhibit";
            this.button_EmInhibit.UseVisualStyleBackColor = true;
            this.button_EmInhibit.Click += new System.EventHandler(this.button_EmInhibit_Click);
            // 
            // groupBox_EmInfo
            // 
            this.groupBox_EmInfo.Controls.Add(this.label_EmFeature);
            this.groupBox_EmInfo.Controls.Add(this.label_EmMode);
            this.groupBox_EmInfo.Controls.Add(this.label_EmFailureStatus);
            this.groupBox_EmInfo.Controls.Add(this.label_EmStatus);
            this.groupBox_EmInfo.Controls.Add(this.textBox_EmStatus);
            this.groupBox_EmInfo.Controls.Add(this.textBox_EmFailureStatus);
            this.groupBox_EmInfo.Controls.Add(this.textBox_EmFeature);
            this.groupBox_EmInfo.Controls.Add(this.textBox_EmMode);
            this.groupBox_EmInfo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.groupBox_EmInfo.ForeColor = System.Drawing.Color.Navy;
            this.groupBox_EmInfo.Location = new System.Drawing.Point(552, 29);
            this.groupBox_EmInfo.Name = "groupBox_EmInfo";
            this.groupBox_EmInfo.Size = new System.Drawing.Size(324, 599);
            this.groupBox_EmInfo.TabIndex = 1;
            this.groupBox_EmInfo.TabStop = false;
            this.groupBox_EmInfo.Text = "Emergency Light Device Info";
            // 
            // label_EmFeature
            // 
            this.label_EmFeature.AutoSize = true;
            this.label_EmFeature.BackColor = System.Drawing.Color.AliceBlue;
            this.label_EmFeature.ForeColor = System.Drawing.Color.Blue;
            this.label_EmFeature.Location = new System.Drawing.Point(43, 462);
            this.label_EmFeature.Name = "label_EmFeature";
            this.label_EmFeature.Size = new System.Drawing.Size(93, 17);
            this.label_EmFeature.TabIndex = 6;
            this.label_EmFeature.Text = "Device Feature";
            // 
            // label_EmMode
            // 
            this.label_EmMode.AutoSize = true;
            this.label_EmMode.BackColor = System.Drawing.Color.AliceBlue;
            this.label_EmMode.ForeColor = System.Drawing.Color.Blue;
            this.label_EmMode.Location = new System.Drawing.Point(45, 312);
            this.label_EmMode.Name = "label_EmMode";
            this.label_EmMode.Size = new System.Drawing.Size(111, 17);
            this.label_EmMode.TabIndex = 4;
            this.label_EmMode.Text = "Emergency Mode";
            // 
            // label_EmFailureStatus
            // 
            this.label_EmFailureStatus.AutoSize = true;
            this.label_EmFailureStatus.BackColor = System.Drawing.Color.AliceBlue;
            this.label_EmFailureStatus.ForeColor = System.Drawing.Color.Blue;
            this.label_EmFailureStatus.Location = new System.Drawing.Point(43, 167);
            this.label_EmFailureStatus.Name = "label_EmFailureStatus";
            this.label_EmFailureStatus.Size = new System.Drawing.Size(85, 17);
            this.label_EmFailureStatus.TabIndex = 2;
            this.label_EmFailureStatus.Text = "Failure Status";
            // 
            // label_EmStatus
            // 
            this.label_EmStatus.AutoSize = true;
            this.label_EmStatus.BackColor = System.Drawing.Color.AliceBlue;
            this.label_EmStatus.ForeColor = System.Drawing.Color.Blue;
            this.label_EmStatus.Location = new System.Drawing.Point(43, 18);
            this.label_EmStatus.Name = "label_EmStatus";
            this.label_EmStatus.Size = new System.Drawing.Size(111, 17);
            this.label_EmStatus.TabIndex = 0;
            this.label_EmStatus.Text = "Emergency Status";
            // 
            // textBox_EmStatus
            // 
            this.textBox_EmStatus.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.textBox_EmStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_EmStatus.Location = new System.Drawing.Point(46, 37);
            this.textBox_EmStatus.Multiline = true;
            this.textBox_EmStatus.Name = "textBox_EmStatus";
            this.textBox_EmStatus.ReadOnly = true;
            this.textBox_EmStatus.Size = new System.Drawing.Size(246, 107);
            this.textBox_EmStatus.TabIndex = 1;
            this.textBox_EmStatus.TabStop = false;
            // 
            // textBox_EmFailureStatus
            // 
            this.textBox_EmFailureStatus.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.textBox_EmFailureStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.textBox_EmFailureStatus.Location = new System.Drawing.Point(46, 186);
            this.textBox_EmFailureStatus.Multiline = true;
            this.textBox_EmFailureStatus.Name = "textBox_EmFailureStatus";
            this.textBox_EmFailureStatus.ReadOnly = true;
            this.textBox_EmFailureStatus.Size = new System.Drawing.Size(246, 107);
            this.textBox_EmFailureStatus.TabIndex = 3;
            this.textBox_EmFailureStatus.TabStop = false;
            // 
            // textBox_EmFeature
            // 
            this.textBox_EmFeature.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.textBox_EmFeature.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.textBox_EmFeature.Location = new System.Drawing.Point(46, 482);
            this.textBox_EmFeature.Multiline = true;
            this.textBox_EmFeature.Name = "textBox_EmFeature";
            this.textBox_EmFeature.ReadOnly = true;
            this.textBox_EmFeature.Size = new System.Drawing.Size(246, 107);
            this.textBox_EmFeature.TabIndex = 7;
            this.textBox_EmFeature.TabStop = false;
            // 
            // textBox_EmMode
            // 
            this.textBox_EmMode.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.textBox_EmMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.textBox_EmMode.Location = new System.Drawing.Point(46, 331);
            this.textBox_EmMode.Multiline = true;
            this.textBox_EmMode.Name = "textBox_EmMode";
            this.textBox_EmMode.ReadOnly = true;
            this.textBox_EmMode.Size = new System.Drawing.Size(246, 107);
            this.textBox_EmMode.TabIndex = 5;
            this.textBox_EmMode.TabStop = false;
            // 
            // timer_EmMonitor
            // 
            this.timer_EmMonitor.Tick += new System.EventHandler(this.timer_EmMonitor_Tick);
            // 
            // frmEmergencyLightControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(887, 642);
            this.Controls.Add(this.groupBox_EmControlBox);
            this.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "frmEmergencyLightControl";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEmergencyLightControl_FormClosing);
            this.Load += new System.EventHandler(this.frmEmergencyLightControl_Load);
            this.groupBox_EmControlBox.ResumeLayout(false);
            this.groupBox_EmControl.ResumeLayout(false);
            this.groupBox_Em_Monitor.ResumeLayout(false);
            this.groupBox_Em_Monitor.PerformLayout();
            this.groupBox_EmDeviceTest.ResumeLayout(false);
            this.groupBox_EmOtherControl.ResumeLayout(false);
            this.groupBox_EmInfo.ResumeLayout(false);
            this.groupBox_EmInfo.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
