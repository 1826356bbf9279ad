using System.Windows.Controls;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for CrLightConfigure2.xaml
    /// </summary>
    public partial class CrLightConfigure2 : UserControl, IPanelOperation
    {
        public CrLightConfigure2()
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
