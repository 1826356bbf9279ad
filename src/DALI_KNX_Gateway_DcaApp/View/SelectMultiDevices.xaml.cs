/*
 * Lets the user choose several DALI devices from a list in a window that is reused rather than
 * recreated. Each time the window becomes visible, the list is rebuilt from the 64 DaliInfo device
 * slots. Each selection change rewrites ContentVm.SelectedDevicesList with the chosen short
 * addresses.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using LanguageSwitch;
using System.IO.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for SelectMultiDevices.xaml
    /// </summary>
    public partial class SelectMultiDevices : Window
    {
        public SelectMultiDevices()
        {
            InitializeComponent();
        }

        private void ListBoxMultiDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing first makes the shared list mirror the current selection exactly instead of
            // adding to earlier picks.
            ContentVm.SelectedDevicesList.Clear();
            foreach (DataItem i in ListBoxMultiDevices!.SelectedItems)
            {
                ContentVm.SelectedDevicesList.Add(i.ShortAddr);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Hiding and cancelling the close keeps this instance alive, because a closed WPF
            // window cannot be shown again.
            this.Hide();
            e.Cancel = true;
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Only the change to visible rebuilds the list, and clearing first drops stale
                // entries.
                ListBoxMultiDevices!.Items.Clear();
                for (var i = 0; i < 64; i++)
                {
                    if (DaliInfo.DevInfo[i].DevNum == 0 || (DaliInfo.DevInfo[i].ShortAddr == 0xFF)) continue;

                    var str = ContentVm.GetDaliDeviceTypeString(DaliInfo.DevInfo[i].DevType, DaliInfo.DevInfo[i].ArticleNum);
                    // Devices whose type text equals the localized "Unknown" string are left out.
                    if (str == XmlLangDictionary.Get("Unknown", "Unknown")) continue;

                    // The label uses slot index i, while the item stores the slot's ShortAddr,
                    // which the selection handler later reads.
                    var device = new DataItem($"{ContentVm.CreateShortAddrDisplayString((byte)i, XmlLangDictionary.Get("Existed", " (Existed) "))}{str}{ContentVm.CreateVersionDisplay(DaliInfo.DevInfo[i].DevMajorVersion, DaliInfo.DevInfo[i].DevMinorVersion)}",
                            DaliInfo.DevInfo[i].ShortAddr, DaliInfo.DevInfo[i].DevType, DaliInfo.DevInfo[i].ArticleNum, DaliInfo.DevInfo[i].DevNum, DaliInfo.DevInfo[i].Location,
                            false, false);
                    ListBoxMultiDevices.Items.Add(device);
                }
            }
        }
    }
}
