using System.Timers;
using System.Windows.Controls;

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
    }
}
