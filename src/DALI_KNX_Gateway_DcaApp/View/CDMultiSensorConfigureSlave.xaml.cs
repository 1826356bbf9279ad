using System.Windows.Controls;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for CDMultiSensorConfigureSlave.xaml
    /// </summary>
    public partial class CDMultiSensorConfigureSlave : UserControl, IPanelOperation
    {
        public CDMultiSensorConfigureSlave()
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
