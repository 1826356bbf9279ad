using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.IO.DaliInfo;
using System.IO.DaliClient;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using static System.IO.DaliInfo.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for CrLightConfigure2.xaml: the power-on colour (SceneColorValues entry 16)
    /// and system-failure colour (entry 17) of a colour light, and its physical colour temperature
    /// limits, which are only shown. The entry layout and the helpers are those of CrLightConfigure.
    /// </summary>
    public partial class CrLightConfigure2 : UserControl, IPanelOperation
    {
        const int PowerOnEntry = 16;
        const int SysFailEntry = 17;

        int _curDevIdx = 0;

        // Colour temperature, red, green and blue of each entry.
        ScrollBar[] hScrollBar_CrPowerOn;
        TextBlock[] textBox_CrPowerOn;
        ScrollBar[] hScrollBar_CrSysFail;
        TextBlock[] textBox_CrSysFail;

        public CrLightConfigure2()
        {
            InitializeComponent();

            hScrollBar_CrPowerOn = new[] { hScrollBar_CrPowerOnTc, hScrollBar_CrPowerOnRed, hScrollBar_CrPowerOnGreen, hScrollBar_CrPowerOnBlue };
            textBox_CrPowerOn = new[] { textBox_CrPowerOnTc, textBox_CrPowerOnRed, textBox_CrPowerOnGreen, textBox_CrPowerOnBlue };
            hScrollBar_CrSysFail = new[] { hScrollBar_CrSysFailTc, hScrollBar_CrSysFailRed, hScrollBar_CrSysFailGreen, hScrollBar_CrSysFailBlue };
            textBox_CrSysFail = new[] { textBox_CrSysFailTc, textBox_CrSysFailRed, textBox_CrSysFailGreen, textBox_CrSysFailBlue };
            // Colour temperatures are shown in kelvin.
            hScrollBar_CrPowerOnTc.Minimum = (int)PowerOnTc.Min;
            hScrollBar_CrPowerOnTc.Maximum = (int)PowerOnTc.Max;
            hScrollBar_CrPowerOnTc.Value = (int)PowerOnTc.Default;
            hScrollBar_CrSysFailTc.Minimum = (int)SysFailTc.Min;
            hScrollBar_CrSysFailTc.Maximum = (int)SysFailTc.Max;
            hScrollBar_CrSysFailTc.Value = (int)SysFailTc.Default;

            if (ContentVm.SelectedDeviceAddr != 255)
            {
                update_details(ContentVm.SelectedDeviceAddr);
            }
        }

        public void update_details(byte devIndex)
        {
            if (CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, (Action)(() => update_details_function(devIndex)));
            }
        }

        public void update_details_function(byte devIndex)
        {
            // The handlers write into the entry at this index, so it is set first.
            _curDevIdx = devIndex;
            DEV_CG_CRLIGHT_INFO info = DevInfoBackUp[_curDevIdx].CgCrLightInfo;
            if ((info.TypeFeature & DEV_CG_CRLIGHT_INFO.TC_CAPABLE) != 0)
            {
                // Mirek to kelvin: the warmest limit (most mirek) is the lowest temperature.
                textBox_CrPhysTc.Text = 1000000 / info.PhysTcWarmest + ConstantString.TextKelvin + " - " + 1000000 / info.PhysTcCoolest + ConstantString.TextKelvin;
            }
            else
            {
                textBox_CrPhysTc.Text = ConstantString.TextMask;
            }
            CrLightConfigure.ShowColor(info.SceneColorValues, PowerOnEntry, true, checkBox_CrPowerOn, hScrollBar_CrPowerOn, textBox_CrPowerOn);
            CrLightConfigure.ShowColor(info.SceneColorValues, SysFailEntry, true, checkBox_CrSysFail, hScrollBar_CrSysFail, textBox_CrSysFail);
        }

        private void checkBox_CrPowerOn_CheckedChanged(object sender, RoutedEventArgs e)
        {
            CrLightConfigure.StoreColor(DevInfoBackUp[_curDevIdx].CgCrLightInfo.SceneColorValues, PowerOnEntry, checkBox_CrPowerOn, hScrollBar_CrPowerOn, textBox_CrPowerOn, false);
        }

        private void hScrollBar_CrPowerOn_Scroll(object sender, ScrollEventArgs e)
        {
            CrLightConfigure.StoreColor(DevInfoBackUp[_curDevIdx].CgCrLightInfo.SceneColorValues, PowerOnEntry, checkBox_CrPowerOn, hScrollBar_CrPowerOn, textBox_CrPowerOn, true);
        }

        private void checkBox_CrSysFail_CheckedChanged(object sender, RoutedEventArgs e)
        {
            CrLightConfigure.StoreColor(DevInfoBackUp[_curDevIdx].CgCrLightInfo.SceneColorValues, SysFailEntry, checkBox_CrSysFail, hScrollBar_CrSysFail, textBox_CrSysFail, false);
        }

        private void hScrollBar_CrSysFail_Scroll(object sender, ScrollEventArgs e)
        {
            CrLightConfigure.StoreColor(DevInfoBackUp[_curDevIdx].CgCrLightInfo.SceneColorValues, SysFailEntry, checkBox_CrSysFail, hScrollBar_CrSysFail, textBox_CrSysFail, true);
        }

        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            // STORE DTR AS POWER ON LEVEL and STORE DTR AS SYSTEM FAILURE LEVEL store the level
            // with the colour, so the levels of CgLightInfo go with them.
            DEV_CG_LIGHT_INFO light = DevInfoBackUp[addrIdx].CgLightInfo;
            CrLightConfigure.WriteColor(addrIdx, PowerOnEntry, CGStdCmd.StoreDtrAsPowerOnLevel, LightConfigure.ToDapc(light.DevPowerOnLevel), writeAll);
            CrLightConfigure.WriteColor(addrIdx, SysFailEntry, CGStdCmd.StoreDtrAsSysFailLevel, LightConfigure.ToDapc(light.DevSysFailLevel), writeAll);
        }

        /// <summary>
        /// Queries the physical limits and both colours with their levels one after another on the
        /// calling thread into DevInfo; a value that does not answer keeps its DevInfoBackUp value.
        /// </summary>
        class AysnRead
        {
            public byte addrIdx;
            public UpdateUIDelegate UIUpdateDelegate;
            public delegate void UpdateUIDelegate(byte addrIdx);

            public void DoReadWork(bool updateForm)
            {
                DevInfo[addrIdx].CgCrLightInfo.PhysTcCoolest = DevInfoBackUp[addrIdx].CgCrLightInfo.PhysTcCoolest;
                DevInfo[addrIdx].CgCrLightInfo.PhysTcWarmest = DevInfoBackUp[addrIdx].CgCrLightInfo.PhysTcWarmest;
                if ((DevInfo[addrIdx].CgCrLightInfo.TypeFeature & DEV_CG_CRLIGHT_INFO.TC_CAPABLE) != 0)
                {
                    // QUERY COLOUR VALUE selectors 129 and 131: physical coolest and warmest, in mirek.
                    if (CrLightConfigure.QueryColorWord(addrIdx, 129, out ushort coolest))
                        DevInfo[addrIdx].CgCrLightInfo.PhysTcCoolest = coolest;
                    if (CrLightConfigure.QueryColorWord(addrIdx, 131, out ushort warmest))
                        DevInfo[addrIdx].CgCrLightInfo.PhysTcWarmest = warmest;
                }
                DEV_CG_LIGHT_INFO info = DevInfo[addrIdx].CgLightInfo;
                DEV_CG_LIGHT_INFO old = DevInfoBackUp[addrIdx].CgLightInfo;
                int answer = CrLightConfigure.ReadColor(addrIdx, PowerOnEntry, CGStdCmd.QueryPowerOnLevel);
                info.DevPowerOnLevel = answer < 0 ? old.DevPowerOnLevel : LightConfigure.ToPercent(answer);
                answer = CrLightConfigure.ReadColor(addrIdx, SysFailEntry, CGStdCmd.QuerySysFailLevel);
                info.DevSysFailLevel = answer < 0 ? old.DevSysFailLevel : LightConfigure.ToPercent(answer);
            }
        }

        public void DaliInfoRead(byte addrIdx)
        {
            AysnRead aread = new AysnRead();
            aread.addrIdx = addrIdx;
            aread.UIUpdateDelegate += this.update_details;
            aread.DoReadWork(false);
        }
    }
}
