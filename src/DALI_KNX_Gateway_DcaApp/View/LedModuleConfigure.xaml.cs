/*
 * Shows and edits the dim curve, fast fade time and current protector settings of one LED module
 * control gear, picked by device index. update_details moves onto the UI thread and loads the
 * controls from the DevInfoBackUp entry, and the checkbox and scrollbar handlers write user
 * changes back into that same entry. DaliParaWrite sends each setting whose backup differs from
 * DevInfoWriteBackUp, or all of them with writeAll, in the order dim curve, fast fade time,
 * current protector. DaliInfoRead runs seven queries into DevInfo, and each failed query keeps
 * that field's backup value.
 */
using LanguageSwitch;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System;
using System.IO.DaliClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DaliInfo = System.IO.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.View
{
    public partial class LedModuleConfigure : UserControl, IPanelOperation
    {
        //-------------------------------------------------------------------------------------------------
        // Local vars and objects
        //-------------------------------------------------------------------------------------------------
        DaliAnswer Answer = new DaliAnswer();               // DALI interface Answer class

        /// <summary>
        /// Index into DevInfoBackUp that the event handlers edit; it is set by each update and is 0
        /// before the first.
        /// </summary>
        int _curDevIdx = 0;                                 // Current device index number

        //-------------------------------------------------------------------------------------------------
        // Common Function calls
        //-------------------------------------------------------------------------------------------------
        bool ValBit(byte var, byte place)
        {
            // Tests one bit. For example, var 0x05 with place 2 masks with 0x04, gets 4 and
            // returns true, while place 1 masks with 0x02, gets 0 and returns false.
            if ((var & (byte)(1 << place)) > 0)
                return true;
            else
                return false;
        }

        //-------------------------------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------------------------------
        public LedModuleConfigure()
        {
            // Unlike the other panels, nothing is loaded here, so the controls keep their XAML
            // defaults until update_details is called.
            InitializeComponent();
        }

        //-------------------------------------------------------------------------------------------------
        // Local Function calls
        //-------------------------------------------------------------------------------------------------
        // Wrapper function
        public void update_details(byte devIndex)
        {
            // On the UI thread the update runs directly; otherwise it is invoked synchronously on
            // the dispatcher at ApplicationIdle priority.
            if (this.CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() => update_details_function(devIndex)));
            }
        }

        // Update Control Gear LED Module details to the interface
        public void update_details_function(byte devIndex)
        {
            // Stored so that later checkbox and scroll events edit this device's entry. In the
            // lines below, any nonzero DimCurve or CpEnable byte shows as checked.
            _curDevIdx = devIndex;          // Store device id for later use and reference

            // LM Dim curve type, Feb 11, 2021, gLedModuleInfo.status, Jan 20, 2023
            checkBox_LmDimCurve.IsChecked = (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgLedModuleInfo.DimCurve != 0) ? true : false;

            // LM Current protector enable, Feb 11, 2021
            checkBox_LmCurrentProtector.IsChecked = (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgLedModuleInfo.CpEnable != 0) ? true : false;

            // LM Fast Fade Time, Feb 12, 2021, gLedModuleInfo.status, Jan 20, 2023
            if (DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgLedModuleInfo.FastFadeTime <= (int)LedFastFadeTime.Max)
            {
                // Only 0 to 27, the scrollbar's range, is shown. Larger values show as 0, so the
                // slider never keeps the previous device's value.
                hScrollBar_LmFastFadeTime.Value = DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgLedModuleInfo.FastFadeTime;
                // Each scrollbar step is 0.025 s; for example, a value of 8 gives 0.2, and the
                // seconds text is appended to it.
                double current = hScrollBar_LmFastFadeTime.Value * 0.025;
                // Zero fast fade time is shown as the localized Disable text instead of 0 seconds.
                if (hScrollBar_LmFastFadeTime.Value == 0)
                {
                    textBox_LmFastFadeTime.Text = XmlLangDictionary.Get("Disable", "DISABLE");
                }
                else
                {
                    textBox_LmFastFadeTime.Text = current + ConstantString.TextSecond;
                }
            }
            else
            {
                // The text is reset along with the slider, so the label never shows a time that
                // the slider does not hold.
                hScrollBar_LmFastFadeTime.Value = 0;
                textBox_LmFastFadeTime.Text = XmlLangDictionary.Get("Disable", "DISABLE");
            }

            // The group is enabled and labelled as supported only when the Feature read reports a
            // current protector.
            if (ValBit(DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgLedModuleInfo.Feature, DaliInfo.DEV_CG_LED_MODULE_INFO.FEATURE_CURRENT_PROTECTOR_SUPPORTED))
            {
                // The enabled state and the header both follow the same feature bit, which comes
                // from the QueryFeatures answer stored by the read.
                groupBox_LmCurrentProtector.IsEnabled = true;
                groupBox_LmCurrentProtector.Header = XmlLangDictionary.Get("ProtectorSupport", "Current Protector Supported");
            }
            else
            {
                groupBox_LmCurrentProtector.IsEnabled = false;
                groupBox_LmCurrentProtector.Header = XmlLangDictionary.Get("ProtectorNotSupport", "Current Protector Not Support");
            }
        }

        //-------------------------------------------------------------------------------------------------
        // Interface visual call
        //-------------------------------------------------------------------------------------------------

        /**
         * Called if led module dim curve dim curve type checkbox get changed
         */
        private void checkBox_dimCurve_CheckedChanged(object sender, EventArgs e)
        {
            // Checked is stored as 1 and unchecked as 0; DaliParaWrite later compares this byte
            // with DevInfoWriteBackUp to decide whether to send it.
            DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgLedModuleInfo.DimCurve = (bool)checkBox_LmDimCurve.IsChecked ? (byte)0x01 : (byte)0x00;
        }

        /**
         * Called if led module dim curve current protector enable checkbox get changed
         */
        private void checkBox_current_protector_CheckedChanged(object sender, EventArgs e)
        {
            // Stored as 1 or 0. The byte itself is never sent: DaliParaWrite turns it into a
            // separate enable or disable command.
            DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgLedModuleInfo.CpEnable = (bool)checkBox_LmCurrentProtector.IsChecked ? (byte)0x01 : (byte)0x00;
        }

        // Fast fade time
        private void hScrollBar_fastFadeTime_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // The (int) cast truncates a fractional scroll position, such as 8.6 to 8, before it
            // is scaled, matching the byte truncation used when the value is stored below.
            double current = (int)hScrollBar_LmFastFadeTime.Value * 0.025;
            if (hScrollBar_LmFastFadeTime.Value == 0)
                textBox_LmFastFadeTime.Text = XmlLangDictionary.Get("Disable", "DISABLE");
            else
                textBox_LmFastFadeTime.Text = current + ConstantString.TextSecond;
            // Stores the raw step count, not seconds, so the value written to the device is in
            // 0.025 s units.
            DaliInfo.DaliInfo.DevInfoBackUp[_curDevIdx].CgLedModuleInfo.FastFadeTime = (byte)hScrollBar_LmFastFadeTime.Value;
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamWrite
        //-------------------------------------------------------------------------------------------------
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            // LM Dim Curve Type
            if (writeAll || (DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.DimCurve != DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CgLedModuleInfo.DimCurve))
            {
                // Sent only when the dim curve differs from DevInfoWriteBackUp, unless writeAll
                // forces every setting out.
                Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.Select_Dim_Curve, DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.DimCurve);
            }

            // LM FastFade time
            if (writeAll || (DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.FastFadeTime != DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CgLedModuleInfo.FastFadeTime))
            {
                // The step count is the data byte of the store-as-fast-fade-time command.
                Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.Store_DTR_As_Fast_Fade_Time, DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.FastFadeTime);
            }

            // LM Current Protector Enable
            if (writeAll || (DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.CpEnable != DaliInfo.DaliInfo.DevInfoWriteBackUp[addrIdx].CgLedModuleInfo.CpEnable))
            {
                // Enable and disable are separate commands with zero data, so any nonzero CpEnable
                // enables the protector.
                if (DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.CpEnable != 0)
                    Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.Enable_Current_Protector, 0x00);
                else
                    Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.Disable_Current_Protector, 0x00);
            }
        }

        //-------------------------------------------------------------------------------------------------
        // DaliParamRead
        //-------------------------------------------------------------------------------------------------
        public void DaliInfoRead(byte addrIdx)
        {
            // Performs all seven queries synchronously on the calling thread before returning.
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

            // Local work function for LM, Feb 12, 2021
            public void DoReadWork(bool updateForm)
            {
                // LM(IT+) CP_enable, Sep 03, 2022
                DaliAnswer Answer = Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.QueryFeatures, 0x00);
                // Each query is handled on its own, so one failed reply falls back to the backup
                // for that field only and does not stop the following queries.
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.Feature = Answer.AnswerData[0];
                else
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.Feature = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.Feature;

                // LM(IT+) Gear Type, Sep 03, 2022
                Answer = Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.QueryGearType, 0x00);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.GearType = Answer.AnswerData[0];
                else
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.GearType = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.GearType;

                // LM(IT+) Max Ref Running, Sep 03, 2022
                Answer = Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.QueryRefRunning, 0x00);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.RefRunning = Answer.AnswerData[0];
                else
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.RefRunning = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.RefRunning;

                // LM(IT+) Min FadeTime, Sep 03, 2022
                Answer = Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.QueryMinFastFadeTime, 0x00);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.MinFastFadeTime = Answer.AnswerData[0];
                else
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.MinFastFadeTime = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.MinFastFadeTime;

                // LM Dim curve type, Oct 07, 2022
                Answer = Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.QueryDimCurve, 0x00);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.DimCurve = Answer.AnswerData[0];
                else
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.DimCurve = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.DimCurve;

                // LM Fast Fade Time, Oct 07, 2022
                Answer = Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.QueryFastFadeTime, 0x00);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.FastFadeTime = Answer.AnswerData[0];
                else
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.FastFadeTime = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.FastFadeTime;

                // LM(IT+) Query Current Protector Enable, Sep 03, 2022
                Answer = Comm.ConnectedComm.WriteToCGLedModule((CGAddr)addrIdx, cg_lm_cmd.QueryCurrentProtectorEnable, 0x00);
                // This query is read as yes or no. Any normal answer means enabled and its data is
                // ignored, an Answer_Not_Received reply means disabled, and a null answer or any
                // other outcome keeps the backup value.
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.CpEnable = 1;
                else if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Not_Received)
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.CpEnable = 0;
                else
                    DaliInfo.DaliInfo.DevInfo[addrIdx].CgLedModuleInfo.CpEnable = DaliInfo.DaliInfo.DevInfoBackUp[addrIdx].CgLedModuleInfo.CpEnable;
            }
        }
    }
}
