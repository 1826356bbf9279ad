using System.Windows.Controls;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// The push-button control device (type 102), its only panel: the control device settings of
    /// IEC 62386-103 (device groups and each push-button instance's settings, panel_CdConfig) and
    /// the push-button timers of IEC 62386-301 (panel_PbTimers).
    /// </summary>
    public partial class CDPushButtonConfigure : UserControl, IPanelOperation
    {
        public CDPushButtonConfigure()
        {
            InitializeComponent();
        }

        public void update_details(byte devIndex)
        {
            panel_CdConfig.update_details(devIndex);
            panel_PbTimers.update_details(devIndex);
        }

        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            panel_CdConfig.DaliParaWrite(addrIdx, writeAll);
            panel_PbTimers.DaliParaWrite(addrIdx, writeAll);
        }

        public void DaliInfoRead(byte addrIdx)
        {
            panel_CdConfig.DaliInfoRead(addrIdx);
            panel_PbTimers.DaliInfoRead(addrIdx);
        }
    }
}
