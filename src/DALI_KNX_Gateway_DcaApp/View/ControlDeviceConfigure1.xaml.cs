using System.Windows.Controls;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for ControlDeviceConfigure1.xaml
    /// </summary>
    public partial class ControlDeviceConfigure1 : UserControl, IPanelOperation
    {
        public ControlDeviceConfigure1()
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
