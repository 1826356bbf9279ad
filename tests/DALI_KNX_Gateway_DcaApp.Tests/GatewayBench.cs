using System;
using System.Collections.Concurrent;
using System.IO.ClientInterface;
using System.IO.DaliClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using AcceptanceTest;
using Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.StandIn;
using SdkProject = Knx.Ets.Sdk.Project.Project;

namespace DALI_KNX_Gateway_DcaApp.Tests
{
    /// <summary>
    /// The connection as ContentVm.CreateKnxConnection opens it: a project whose root maps 1.1.1 to
    /// a gateway stand-in with a lamp (short address 1) and a sensor (short address 2) on bus 0.
    /// </summary>
    internal sealed class GatewayBench : IDisposable
    {
        public const ushort IndividualAddress = 0x1101;

        public readonly GatewayDevice Gateway = new GatewayDevice();

        public readonly DaliUnit Lamp = new DaliUnit
        {
            ShortAddress = 1, DeviceType = 6, DeviceVersion = 2, MajorVersion = 1, MinorVersion = 3,
            ArticleNumber = 0x012345, SerialNumber = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, RandomAddress = 0xABCDEF, Feature = 0x01
        };

        public readonly DaliUnit Sensor = new DaliUnit
        {
            ShortAddress = 2, DeviceType = 0x67, IsControlDevice = true, MajorVersion = 2,
            ArticleNumber = 0x0A0B0C, SerialNumber = new byte[] { 9, 8, 7, 6, 5, 4, 3, 2 }, RandomAddress = 0x102030, Feature = 0x02
        };

        public readonly DeviceManagement DeviceManagement;

        public readonly DaliClient Client;

        /// <summary>
        /// Every frame raised on Transport.MessageReceived, in order.
        /// </summary>
        public readonly ConcurrentQueue<byte[]> Received = new ConcurrentQueue<byte[]>();

        public GatewayBench()
        {
            Gateway.Units.Add(Lamp);
            Gateway.Units.Add(Sensor);
            var project = new SdkProject("P-0001");
            project.Root.Gateways[IndividualAddress] = Gateway;
            DeviceManagement = project.Root.CreateDeviceManagement(IndividualAddress, uint.MaxValue, false);
            DeviceManagement.Connect();
            Client = AcceptanceTestBase.CreateDaliEtsComm(DeviceManagement);
            Transport.CheckAddressingInterval = 10;
            Transport.CheckAnswerInterval = 10;
            Transport.TimeOut = 1000;
            Client.Transport.MessageReceived += Received.Enqueue;
        }

        public DaliKnxTransportBase Transport => (DaliKnxTransportBase)Client.Transport;

        /// <summary>
        /// The requests written to the gateway since the last call, as hex; clears them.
        /// </summary>
        public string[] Sent()
        {
            var sent = Gateway.Requests.Select(Hex).ToArray();
            Gateway.Requests.Clear();
            return sent;
        }

        public string[] ReceivedHex => Received.Select(Hex).ToArray();

        /// <summary>
        /// Raises a frame on the transport's MessageReceived, as the pollers do.
        /// </summary>
        public void Raise(byte[] frame)
        {
            var field = typeof(DaliTransportBase).GetField(nameof(DaliTransportBase.MessageReceived), BindingFlags.Instance | BindingFlags.NonPublic);
            ((DaliEventReceivedHandler)field.GetValue(Client.Transport))(frame);
        }

        public static string Hex(byte[] frame) => BitConverter.ToString(frame).Replace('-', ' ');

        /// <summary>
        /// 10-byte frames from their leading bytes ("01 02 A3 0B"), zero padded, as hex.
        /// </summary>
        public static string[] Frames(params string[] heads) =>
            heads.Select(head => string.Join(" ", head.Split(' ').Concat(Enumerable.Repeat("00", 10 - head.Split(' ').Length)))).ToArray();

        public void Dispose()
        {
            AcceptanceTestBase.DestroyDaliComm(Client);
            DeviceManagement.Dispose();
        }
    }

    /// <summary>
    /// The KNX transport, but its first read of one property waits for Release and then reads as
    /// "nothing yet", so a test can send again while the poller that made the read is between polls.
    /// </summary>
    internal sealed class HeldTransport : DaliKnxEtsTransport
    {
        private readonly byte _property;
        private int _holds = 1;

        public readonly SemaphoreSlim Held = new SemaphoreSlim(0);
        public readonly SemaphoreSlim Release = new SemaphoreSlim(0);

        public HeldTransport(DeviceManagement deviceManagement, byte property) : base(deviceManagement)
        {
            _property = property;
        }

        public override byte[] ReadProperty(byte propertyId, int index)
        {
            if (propertyId == _property && Interlocked.Exchange(ref _holds, 0) == 1)
            {
                Held.Release();
                Release.Wait();
                return new byte[10];
            }
            return base.ReadProperty(propertyId, index);
        }
    }
}
