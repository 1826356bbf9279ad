using System.IO.DaliClient;
using System.IO.DaliInfo;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using LanguageSwitch;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for ContentBinding.xaml, the main view.
    /// </summary>
    public partial class ContentBinding : UserControl
    {
        /// <summary>
        /// True while a device file is being dropped on the tree.
        /// </summary>
        public static bool IsDropFile = false;

        // Drives the identify blink of the selected device. Shared by every instance of the view.
        private static readonly Timer timerIdentify = new Timer();

        // Unit the identify timer repeats the command for.
        private static byte identifyAddr = 0xFF;

        // The one emergency light window; closing it only hides it, so it is created once.
        private static frmEmergencyLightControl emergencyLightControl;

        // Shown under the cursor while a unit is dragged.
        private DragDropAdorner dragAdorner;

        static ContentBinding()
        {
            // A unit ends its identification by itself after about 10 s, so it is repeated sooner.
            timerIdentify.Interval = 5000;
            timerIdentify.Elapsed += (sender, e) => IdentifyDevice(identifyAddr);
        }

        public ContentBinding()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stops the identify blink. Safe to call from any thread and when it is not running.
        /// </summary>
        public static void timerIdentify_Stop()
        {
            timerIdentify.Stop();
        }

        /// <summary>
        /// Types 100 and above are control devices, as in ContentVm.DeleteAddress.
        /// </summary>
        private static void IdentifyDevice(byte addr)
        {
            if (DaliInfo.DevInfo[addr].DevType >= 100)
            {
                Comm.ConnectedComm?.WriteToCDDevice((CDAddr)addr, CDDevCmd.IdentifyDevice);
            }
            else
            {
                Comm.ConnectedComm?.WriteToCGStandard((CGAddr)addr, CGStdCmd.IdentifyDevice);
            }
        }

        private void ButtonIdentify_Click(object sender, RoutedEventArgs e)
        {
            // A second press stops it.
            if (timerIdentify.Enabled)
            {
                timerIdentify_Stop();
                return;
            }
            if (ContentVm.SelectedDeviceAddr > 63) return;

            identifyAddr = ContentVm.SelectedDeviceAddr;
            var vm = (ContentVm)DataContext;
            Task.Run(() => { vm.ConnectIfNeeded(); IdentifyDevice(identifyAddr); });
            timerIdentify.Start();
        }

        private async void ButtonEmergencyLightControl_Click(object sender, RoutedEventArgs e)
        {
            if (ContentVm.SelectedDeviceAddr > 63 || DaliInfo.DevInfoBackUp[ContentVm.SelectedDeviceAddr].DevType != 1) return;
            var vm = (ContentVm)DataContext;
            await Task.Run(() => vm.ConnectIfNeeded());
            // As the other bus jobs, nothing is sent when the connection could not be opened.
            if (!ContentVm.IsConnection) return;

            if (emergencyLightControl == null)
            {
                emergencyLightControl = new frmEmergencyLightControl();
            }
            // Its closing hides it and stops quiescent mode again.
            ContentVm.StartQuiescent();
            emergencyLightControl.Em_SetCurrentAddr(ContentVm.SelectedDeviceAddr);
            emergencyLightControl.Show();
        }

        private void TreeViewDevice_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Null when the selected node was removed from the tree.
            if (e.NewValue == null) return;

            ((ContentVm)DataContext).SelectedItemChangedCommand.Execute(e.NewValue);
            UpdateTabs();
        }

        /// <summary>
        /// Shows the info tab and the panels of the selected unit's type (DevInfoBackUp, as the
        /// write uses). A panel can sit in one tab only, so the old tabs give theirs back first.
        /// </summary>
        private void UpdateTabs()
        {
            var addr = ContentVm.SelectedDeviceAddr;
            foreach (TabItem tab in TabControlDevice.Items)
            {
                tab.Content = null;
            }
            TabControlDevice.Items.Clear();

            TabControlDevice.Items.Add(new TabItem { Header = XmlLangDictionary.Get("Info", "Info"), Content = MainWindowVm._tabItemInfo });
            if (addr <= 63 && ContentVm.MPanelList.ContainsKey(DaliInfo.DevInfoBackUp[addr].DevType))
            {
                foreach (var panel in ContentVm.MPanelList[DaliInfo.DevInfoBackUp[addr].DevType])
                {
                    TabControlDevice.Items.Add(new TabItem { Header = XmlLangDictionary.Get(panel.GetType().Name, panel.GetType().Name), Content = panel });
                }
            }
            TabControlDevice.SelectedIndex = 0;

            ButtonEmergencyLightControl.Visibility = (addr <= 63 && DaliInfo.DevInfoBackUp[addr].DevType == 1) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void TabControlDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo boxes and lists inside the panels raise this event too.
            if (e.OriginalSource != TabControlDevice || ContentVm.SelectedDeviceAddr > 63) return;

            ((ContentVm)DataContext).SelectTabItemChangedCommand.Execute(null);
            ((TabControlDevice.SelectedItem as TabItem)?.Content as IPanelOperation)?.update_details(ContentVm.SelectedDeviceAddr);
        }

        private static T FindParent<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
            {
                element = VisualTreeHelper.GetParent(element);
            }
            return (T)element;
        }

        private void StartDrag(FrameworkElement element, DataItem item)
        {
            var layer = AdornerLayer.GetAdornerLayer(this);
            dragAdorner = new DragDropAdorner(element);
            layer?.Add(dragAdorner);
            DragDrop.DoDragDrop(element, item, DragDropEffects.Move);
            layer?.Remove(dragAdorner);
            dragAdorner = null;
        }

        private void Drag_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // The adorner draws itself at the cursor.
            dragAdorner?.InvalidateVisual();
        }

        /// <summary>
        /// Drags the list's selected unit (BindingSelectItem), which ReplaceDevice takes first.
        /// </summary>
        private void ListBoxDevice_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;

            var container = FindParent<ListBoxItem>(e.OriginalSource as DependencyObject);
            if (container?.DataContext is DataItem item && item == ListBoxDevice.SelectedItem && item.IsDraggable)
            {
                StartDrag(container, item);
            }
        }

        /// <summary>
        /// Drags the unit selected in the tree (SelectedDeviceItem). The list selection is cleared
        /// so that ReplaceDevice moves this unit and not the one selected in the list.
        /// </summary>
        private void TreeViewDevice_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;

            var container = FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (container?.DataContext is DataItem item && item == ContentVm.SelectedDeviceItem && item.IsDraggable)
            {
                ListBoxDevice.SelectedItem = null;
                StartDrag(container, item);
            }
        }

        /// <summary>
        /// A drop on a slot, or on the unit in it, makes that slot the target and runs DropCommand.
        /// </summary>
        private void TreeViewDevice_Drop(object sender, DragEventArgs e)
        {
            var vm = (ContentVm)DataContext;
            var container = FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (!(container?.DataContext is DataItem target)) return;
            var slot = vm.TreeViewItems.FirstOrDefault(s => s == target || s.Items.Contains(target));
            if (slot == null) return;

            IsDropFile = e.Data.GetDataPresent(DataFormats.FileDrop);
            try
            {
                vm.SelectedItemChangedCommand.Execute(slot);
                vm.DropCommand.Execute(null);
            }
            finally
            {
                IsDropFile = false;
            }
        }

        /// <summary>
        /// A unit dragged out of the tree goes back to the list; one dragged within the list stays.
        /// </summary>
        private void ListBoxDevice_Drop(object sender, DragEventArgs e)
        {
            IsDropFile = e.Data.GetDataPresent(DataFormats.FileDrop);
            try
            {
                if (IsDropFile || e.Data.GetData(typeof(DataItem)) == ContentVm.SelectedDeviceItem)
                {
                    ((ContentVm)DataContext).ToListBoxDropCommand.Execute(null);
                }
            }
            finally
            {
                IsDropFile = false;
            }
        }
    }
}
