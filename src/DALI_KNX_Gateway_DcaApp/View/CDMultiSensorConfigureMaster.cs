using DALI_KNX_Gateway_DcaApp.Model;
using Knx.Ets.Common.Communication;
using System;
using System.IO.DaliClient;
using System.Windows.Controls;
using System.Windows;
namespace DALI_KNX_Gateway_DcaApp.View
{
    public partial class CDMultiSensorConfigureMaster : UserControl, IPanelOperation
    {
        /// <summary>
        /// Nested helper for background reads; its callback refreshes the panel after a read
        /// completes.
        /// </summary>
        private class AysnRead
        {
            /// <summary>
            /// Invoked with the device address index whose values should be redrawn.
            /// </summary>
            public delegate void UpdateUIDelegate(Byte addrIdx);
        }
    }
}
