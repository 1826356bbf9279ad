// Stand-in for the ETS SDK: the device management session through which the add-in reads and
// writes the gateway's KNX properties. Here it forwards them to the gateway stand-in
// (Knx.Ets.Sdk.StandIn.GatewayDevice) it was created for.
using System;
using Knx.Ets.Sdk.Network.Device;
using Knx.Ets.Sdk.StandIn;

namespace Knx.Ets.Sdk.Network
{
    public class DeviceManagement : IDisposable
    {
        private readonly GatewayDevice _gateway;

        public DeviceManagement(GatewayDevice gateway)
        {
            _gateway = gateway;
        }

        public DeviceAccessLevel AccessLevel { get; private set; } = DeviceAccessLevel.None;

        /// <summary>
        /// Lets a test see whether the add-in disposed the session.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Full access at once, unless the gateway has a key: then TryChangeAuthorization must
        /// give it.
        /// </summary>
        public void Connect()
        {
            AccessLevel = _gateway.Key == null ? DeviceAccessLevel.ReadChanges : DeviceAccessLevel.None;
        }

        public bool TryChangeAuthorization(uint key, byte level)
        {
            if (_gateway.Key != null && _gateway.Key != key)
                return false;
            AccessLevel = DeviceAccessLevel.ReadChanges;
            return true;
        }

        public byte[] ReadProperty(byte objIdx, byte propId, PropType type, ushort start, ushort count, uint timeout)
        {
            return _gateway.ReadProperty(objIdx, propId, start);
        }

        public void WriteProperty(byte objIdx, byte propId, PropType type, ushort start, ushort count, byte[] data, object state, WriteOptions options)
        {
            _gateway.WriteProperty(objIdx, propId, data);
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public class NetworkManagement
    {
    }
}

namespace Knx.Ets.Sdk.Network.Device
{
    public enum PropType
    {
        PdtGeneric10 = 0x1A
    }

    public enum WriteOptions
    {
        None
    }
}
