using System.Windows.Controls;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for LightConfigure.xaml
    /// </summary>
    public partial class LightConfigure : UserControl, IPanelOperation
    {
        public LightConfigure()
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
