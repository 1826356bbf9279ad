/*
 * Displays and edits the converter settings of one addressed device held in the shared DaliInfo
 * tables: the dim curve flag, the 0-10V output mode bit and the physical minimum level.
 * update_details_function copies one DevInfoBackUp entry into the controls and records its index,
 * and the event handlers write user changes straight back into that same entry. DaliParaWrite
 * sends to the device each setting whose DevInfoBackUp value differs from DevInfoWriteBackUp, or
 * every setting when writeAll is set. DaliInfoRead runs the nested AysnRead, which queries the
 * device and fills DevInfo, keeping the DevInfoBackUp value for any query that fails or returns an
 * out-of-range answer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using DALI_KNX_Gateway_DcaApp.ViewModel;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for ConvertorConfigure.xaml
    /// </summary>
    public partial class ConvertorConfigure : UserControl, IPanelOperation
    {
        DaliAnswer Answer = new DaliAnswer();
        /// <summary>
        /// Index of the DevInfoBackUp entry the panel shows; set by update_details_function and
        /// read by all three change handlers, so until a device is loaded they edit entry 0.
        /// </summary>
        int _curDevIdx = 0;

        public ConvertorConfigure()
        {
            
            InitializeComponent();

            // The panel is filled at once only when the selected address is not 255; otherwise the
            // controls keep their XAML defaults until update_details is called.
            if (ContentVm.SelectedDeviceAddr != 255)
            {
                update_details(ContentVm.SelectedDeviceAddr);
            }    
        }
        /// <summary>
        /// Tests one bit of a byte, e.g. var 0x05 and place 2 give mask 0x04, and 0x04 &amp; 0x05
        /// is nonzero, so true. For place 8 the mask 256 casts to 0 and the result is false, so
        /// place must be 0 to 7.
        /// </summary>
        bool ValBit(byte var, byte place)
        {

            if ((var & (byte)(1 << place)) > 0)
            {

                return true;
            }
            else
            {

                return false;
            }
        }
        void SetBit(ref byte var, byte place, bool v)
        {
            // Reduces place to a bit within this single byte: place 10 gives k = 1 and offset 1 <<
            // 2 = 4, so it sets or clears bit 2.
            byte k = (byte)(place / 8);
            byte offset = (byte)(1 << (place - k * 8));

            if (v)
            {
                var = (byte)(var | offset);
            }
            else
            {
                // ~offset is an int, so the result is cast back to byte, leaving every other bit
                // unchanged.
                var = (byte)(var & (~offset));

            }
        }
        public void update_details(byte devIndex)
        {

            // CheckAccess is true only on the control's UI thread, where the controls may be
            // touched directly.
            if (this.CheckAccess())
            {
                // if in same thread
                update_details_function(devIndex);
            }
            else
            {
                // Invoke is synchronous: the calling thread waits until the UI thread reaches idle
                // priority and has finished filling the controls.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                    (Action)(() => { update_details_function(devIndex); }));
            }

        }
        /// <summary>
        /// Records devIndex first so later check and scroll events edit the same entry that is
        /// displayed here.
        /// </summary>
        public void update_details_function(byte devIndex)
        {
            _curDevIdx = devIndex;
            if (ValBit(DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.Feature, DEV_CG_CONVERTER_INFO.FEATURE_LINEAR_DIMCURVE_SUPPORTED))
            {
                groupBox_DcDimCurve.Header = LanguageSwitch.XmlLangDictionary.Get("DimCurveSupport", "Linear DimCurve Supported");
            }
            else
            {
                groupBox_DcDimCurve.Header = LanguageSwitch.XmlLangDictionary.Get("DimCurveNotSupport", "Linear DimCurve Not Support");
            }
            if (ValBit(DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.Feature, DEV_CG_CONVERTER_INFO.FEATURE_0_10V_SUPPORTED))
            {
                groupBox_Dc0_10V.Header = LanguageSwitch.XmlLangDictionary.Get("Dc0_10VSupport", "0-10V Mode Supported");
            }
            else
            {
                groupBox_Dc0_10V.Header = LanguageSwitch.XmlLangDictionary.Get("Dc0_10VNotSupport", "0-10V Mode Not Support");
            }
            // Any nonzero dim curve value shows as checked, while the handler only ever stores 0
            // or 1.
            if (DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.DimCurve != 0)
            {
                checkBox_DcDimCurve.IsChecked = true;
            }
            else
            {
                checkBox_DcDimCurve.IsChecked = false;
            }
            if (ValBit(DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.ConvertStatus, DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE))
            {
                checkBox_Dc0_10V.IsChecked = true;
            }
            else
            {
                checkBox_Dc0_10V.IsChecked = false;
            }
            // The stored byte is a percentage, and the scroll bar value is that same number.
            hScrollBar_DcPhysMinLev.Value = DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.PhysMinLev;
            textBox_DcPhysMinLev.Text = hScrollBar_DcPhysMinLev.Value + ConstantString.TextPercent;

        }

        private void checkBox_DcDimCurve_CheckedChanged(object sender, EventArgs e)
        {
            // IsChecked is bool?, so an indeterminate (null) state counts as unchecked and stores
            // 0.
            if (checkBox_DcDimCurve.IsChecked == true)
            {
                DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.DimCurve = 1;
            }
            else
            {
                DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.DimCurve = 0;
            }
        }

        private void checkBox_Dc0_10V_CheckedChanged(object sender, EventArgs e)
        {

            if (checkBox_Dc0_10V.IsChecked == true)
            {
                SetBit(ref DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.ConvertStatus, DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE, true);
            }

            else
            {
                SetBit(ref DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.ConvertStatus, DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE, false);


            }
        }

        private void hScrollBar_DcPhysMinLev_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // The cast truncates the double scroll value, e.g. 37.8 becomes 37, and the same
            // truncated value is shown and stored.
            textBox_DcPhysMinLev.Text = ((byte)hScrollBar_DcPhysMinLev.Value) + ConstantString.TextPercent;
            DaliInfo.DevInfoBackUp[_curDevIdx].CgConverterInfo.PhysMinLev = (byte)hScrollBar_DcPhysMinLev.Value;
        }
        /// <summary>
        /// Writes the edited settings of entry addrIdx in the order dim curve, output range,
        /// minimum level; the answers of the write calls are not checked.
        /// </summary>
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            if (writeAll ||
                DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.DimCurve != DaliInfo.DevInfoWriteBackUp[addrIdx].CgConverterInfo.DimCurve)
            {
                Comm.ConnectedComm.WriteToCGConvertor((CGAddr)addrIdx, cg_dc_cmd.Select_DimCurve, DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.DimCurve);
            }

            // At most one range command is sent: with the 0-10V bit set in DevInfoBackUp and clear
            // in DevInfoWriteBackUp, the 0-10V command goes out; if both copies agree and writeAll
            // is false, neither range command is sent.
            if ((writeAll && ValBit(DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.ConvertStatus,DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE)) ||
                (ValBit(DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.ConvertStatus, DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE) &&
                !ValBit(DaliInfo.DevInfoWriteBackUp[addrIdx].CgConverterInfo.ConvertStatus, DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE))) 
            {
                Comm.ConnectedComm.WriteToCGConvertor((CGAddr)addrIdx, cg_dc_cmd.Set_Output_Range_TO_0_10V, 0);
            }
          
            if ((writeAll && !ValBit(DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.ConvertStatus, DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE)) ||
                (!ValBit(DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.ConvertStatus, DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE) && 
                ValBit(DaliInfo.DevInfoWriteBackUp[addrIdx].CgConverterInfo.ConvertStatus, DEV_CG_CONVERTER_INFO.CONVERTER_STATUS_0_10V_ACTIVE)))
            {
                Comm.ConnectedComm.WriteToCGConvertor((CGAddr)addrIdx, cg_dc_cmd.Set_Output_Range_TO_1_10V, 0);
            }

            if (writeAll ||
               DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.PhysMinLev != DaliInfo.DevInfoWriteBackUp[addrIdx].CgConverterInfo.PhysMinLev)
            {
                // PhysMinLev is a percentage, so PercentToDapc, indexed by that percent, converts
                // it to the level value sent with the store command.
                Comm.ConnectedComm.WriteToCGConvertor((CGAddr)addrIdx, cg_dc_cmd.Store_DTR_As_PhysMinLev, DaliCmd.PercentToDapc[DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.PhysMinLev]);
            }

            
        }
        /// <summary>
        /// Packs the address and update_details into an AysnRead and runs its read directly on the
        /// calling thread with updateForm false.
        /// </summary>
        public void DaliInfoRead(byte addrIdx)
        {
            AysnRead readCommand = new AysnRead();
            readCommand.addrIdx = addrIdx;
            readCommand.UIUpdateDelegate = new AysnRead.UpdateUIDelegate(update_details);
            readCommand.DoReadWork(false);
        }
        /// <summary>
        /// Holds the device address to query and a UI callback; DoReadWork issues the queries one
        /// after another and stores results in DevInfo.
        /// </summary>
        private class AysnRead
        {
            public delegate void UpdateUIDelegate(byte addrIdx);


            public byte addrIdx;
            public UpdateUIDelegate UIUpdateDelegate;

            public void DoReadWork(bool updateForm)
            {
                DaliAnswer Answer;

                Answer = Comm.ConnectedComm.WriteToCGConvertor((CGAddr)addrIdx, cg_dc_cmd.QueryFeature, 0);
                // Only a normal answer is accepted; a null answer or any other answer type leaves
                // the DevInfoBackUp value in place.
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DevInfo[addrIdx].CgConverterInfo.Feature = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgConverterInfo.Feature = DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.Feature;
                }

                Answer = Comm.ConnectedComm.WriteToCGConvertor((CGAddr)addrIdx, cg_dc_cmd.QueryOutput_Level, 0);

                Answer = Comm.ConnectedComm.WriteToCGConvertor((CGAddr)addrIdx, cg_dc_cmd.QueryDimCurve, 0);

                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    // Only 0 or 1 is taken as a dim curve answer; e.g. an answer of 2 keeps the
                    // DevInfoBackUp value.
                    if (Answer.AnswerData[0] <= 1)
                    {
                        DaliInfo.DevInfo[addrIdx].CgConverterInfo.DimCurve = Answer.AnswerData[0];
                    }
                    else
                    {
                        DaliInfo.DevInfo[addrIdx].CgConverterInfo.DimCurve = DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.DimCurve;
                    }
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgConverterInfo.DimCurve = DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.DimCurve;
                }


                Answer = Comm.ConnectedComm.WriteToCGConvertor((CGAddr)addrIdx, cg_dc_cmd.QueryConverter_Status, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    DaliInfo.DevInfo[addrIdx].CgConverterInfo.ConvertStatus = Answer.AnswerData[0];
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgConverterInfo.ConvertStatus = DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.ConvertStatus;
                }

                // The minimum level is read with a standard control-gear query, not a converter
                // command, and its result also fills CgLightInfo.DevPhysicMin.
                Answer = Comm.ConnectedComm.WriteToCGStandard((CGAddr)addrIdx, CGStdCmd.QueryPhysicalMinLevel, 0);
                if (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal)
                {
                    // Answers 0 to 254 are converted to a percentage through DapcToPercent; an
                    // answer of 255 fails this check, so both minimum-level fields keep their
                    // DevInfoBackUp values.
                    if (Answer.AnswerData[0] <= 254)
                    {
                        int percentDimLevel;
                        percentDimLevel = DaliCmd.DapcToPercent[Answer.AnswerData[0]];
                        DaliInfo.DevInfo[addrIdx].CgConverterInfo.PhysMinLev = (byte)percentDimLevel;
                        DaliInfo.DevInfo[addrIdx].CgLightInfo.DevPhysicMin = (byte)percentDimLevel;
                    }
                    else
                    {
                        DaliInfo.DevInfo[addrIdx].CgConverterInfo.PhysMinLev = DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.PhysMinLev;
                        DaliInfo.DevInfo[addrIdx].CgLightInfo.DevPhysicMin = DaliInfo.DevInfoBackUp[addrIdx].CgLightInfo.DevPhysicMin;
                    }
                }
                else
                {
                    DaliInfo.DevInfo[addrIdx].CgConverterInfo.PhysMinLev = DaliInfo.DevInfoBackUp[addrIdx].CgConverterInfo.PhysMinLev;
                    DaliInfo.DevInfo[addrIdx].CgLightInfo.DevPhysicMin = DaliInfo.DevInfoBackUp[addrIdx].CgLightInfo.DevPhysicMin;
                }

            }
            
        }
    }
}
