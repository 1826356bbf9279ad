/*
 * Code-behind for the main user control: the constructor loads the XAML-defined content, and both
 * menu-item click handlers do nothing when raised.
 */
using System.Windows;
using System.Windows.Controls;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : UserControl
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void MenuItemDeviceBinding_OnClick(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItemCommission_OnClick(object sender, RoutedEventArgs e)
        {
        }
    }
}
