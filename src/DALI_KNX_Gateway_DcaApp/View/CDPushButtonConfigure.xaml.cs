using System.Windows.Controls;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for CDPushButtonConfigure.xaml
    /// </summary>
    public partial class CDPushButtonConfigure : UserControl, IPanelOperation
    {
        public CDPushButtonConfigure()
        {
            InitializeComponent();
        }

        public void update_details(byte devIndex)
        {
        }

        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
        }

        public void DaliInfoRead(byte addrIdx)
        {
        }
    }
}
