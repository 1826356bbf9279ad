using System.IO.DaliClient;
using Knx.Ets.Sdk.Network;

namespace AcceptanceTest
{
    /// <summary>
    /// Opens, checks and closes a DALI connection over a KNX device management session. Comm keeps
    /// the add-in's one shared connection with these; tests use them the same way.
    /// </summary>
    public class AcceptanceTestBase
    {
        /// <summary>
        /// Builds a client on the gateway behind deviceManagement and connects it. An earlier client
        /// is left as it is.
        /// </summary>
        public static System.IO.DaliClient.DaliClient CreateDaliEtsComm(DeviceManagement deviceManagement)
        {
            var daliClient = new System.IO.DaliClient.DaliClient(new DaliKnxEtsTransport(deviceManagement));
            daliClient.Connect();
            return daliClient;
        }

        /// <summary>
        /// "Ok" when the client exists, is not disposed and is connected; otherwise a short reason.
        /// </summary>
        public static string GetDaliCommStatus(System.IO.DaliClient.DaliClient daliClient)
        {
            if (daliClient == null)
                return " no connection";
            if (daliClient.IsDisposed)
                return " connection closed";
            if (!daliClient.IsConnected())
                return " not connected";
            return "Ok";
        }

        /// <summary>
        /// Stops the transport's answer and addressing pollers and disposes the client. null and a
        /// second call do nothing more. The device management stays open: its owner disposes it.
        /// </summary>
        public static void DestroyDaliComm(System.IO.DaliClient.DaliClient daliClient)
        {
            if (daliClient == null)
                return;

            if (daliClient.Transport is DaliKnxTransportBase transport)
            {
                foreach (var cts in transport.AnswerCtsDictionary.Values)
                    cts.Cancel();
                foreach (var cts in transport.AddressingCtsDictionary.Values)
                    cts.Cancel();
            }
            daliClient.Dispose();
        }
    }
}
