using System.IO.DaliInfo;
using System.Windows;
using System.Windows.Controls;
using DALI_KNX_Gateway_DcaApp.ViewModel;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for TabItemInfo.xaml
    /// </summary>
    public partial class TabItemInfo : UserControl
    {
        public TabItemInfo()
        {
            InitializeComponent();
        }

        private void TextBoxLocation_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only addresses 0..63 are written; anything higher leaves the data and files
            // untouched.
            if (ContentVm.SelectedDeviceAddr > 63) return;

            // The command puts the text into the slot header and all four copies, then saves.
            var vm = (ContentVm)DataContext;
            vm.Location = TextBoxLocation.Text;
            vm.TextBoxLocationChangedCommand.Execute(null);
        }
    }
}
