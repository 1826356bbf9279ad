/*
 * Holds one shared DaliClient connection in a static field. CreateConnection opens it from a
 * DeviceManagement, CheckCommStatus reports on it, and DestroyConnection releases it and clears
 * the field.
 */
using System.Windows;
using AcceptanceTest;
using Knx.Ets.Sdk.Network;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
    public class Comm
    {
        public static System.IO.DaliClient.DaliClient ConnectedComm;

        public static void CreateConnection(DeviceManagement deviceManagement)
        {
            ConnectedComm = AcceptanceTestBase.CreateDaliEtsComm(deviceManagement);
        }

        public static bool CheckCommStatus()
        {
            var commStatus = AcceptanceTestBase.GetDaliCommStatus(ConnectedComm);

            // Any status text other than "Ok" is shown to the user with the prefix "Ets Usb", and
            // the method returns false.
            if (commStatus != "Ok")
            {
                MessageBox.Show("Ets Usb" + AcceptanceTestBase.GetDaliCommStatus(ConnectedComm));
                return false;
            }
            return true;
        }

        public static void DestroyConnection()
        {
            AcceptanceTestBase.DestroyDaliComm(ConnectedComm);
            ConnectedComm = null;
        }
    }
}
