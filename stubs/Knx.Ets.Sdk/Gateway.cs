// Stand-in for the DALI-KNX gateway device, part of the ETS SDK stand-in: what DeviceManagement
// reaches on interface object 0x65, properties 101..106, in 10-byte frames. A device, not a
// DALI simulator: it answers from the tables its creator sets, records every request it was
// sent and, when addressing starts, gives each unit without a short address the lowest free one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Knx.Ets.Sdk.StandIn
{
    /// <summary>
    /// One DALI unit on a gateway bus: control gear (16-bit frames) or a control device (24-bit).
    /// </summary>
    public class DaliUnit
    {
        public byte Bus { get; set; }

        /// <summary>
        /// 0..63; 0xFF = none.
        /// </summary>
        public byte ShortAddress { get; set; } = 0xFF;

        public byte DeviceType { get; set; }

        public byte DeviceVersion { get; set; }

        public byte MajorVersion { get; set; }

        public byte MinorVersion { get; set; }

        public bool IsControlDevice { get; set; }

        public int ArticleNumber { get; set; }

        public byte[] SerialNumber { get; set; } = new byte[8];

        /// <summary>
        /// 24 bits: H, M, L.
        /// </summary>
        public uint RandomAddress { get; set; }

        public byte Feature { get; set; }

        /// <summary>
        /// Bit g set: member of group g.
        /// </summary>
        public uint Groups { get; set; }

        /// <summary>
        /// Answer (at most 3 bytes) per opcode; an opcode missing here gets no answer.
        /// </summary>
        public Dictionary<byte, byte[]> Answers { get; } = new Dictionary<byte, byte[]>();
    }

    public class GatewayDevice
    {
        public const byte ObjectIndex = 0x65;

        private const int SlotsPerBus = 64;

        private class BusState
        {
            public bool AddressingDone;
            public byte Dtr0;
            public uint SearchAddress;
            public byte[] Answer = new byte[10];
            // Units that got their short address in the last addressing run: status 0 (new).
            public HashSet<DaliUnit> NewlyAddressed = new HashSet<DaliUnit>();
        }

        private readonly BusState[] _buses = Enumerable.Range(0, 16).Select(i => new BusState()).ToArray();

        // Written from the caller's thread, read by the transport's pollers.
        private readonly object _lock = new object();

        public List<DaliUnit> Units { get; } = new List<DaliUnit>();

        /// <summary>
        /// Answer bytes (least significant first) per control code, put on property 105.
        /// </summary>
        public Dictionary<byte, byte[]> ControlAnswers { get; } = new Dictionary<byte, byte[]>();

        /// <summary>
        /// Every frame written to property 104, in order.
        /// </summary>
        public List<byte[]> Requests { get; } = new List<byte[]>();

        /// <summary>
        /// When set, every read returns null.
        /// </summary>
        public bool Lost { get; set; }

        /// <summary>
        /// When set, DeviceManagement grants access only after TryChangeAuthorization with it.
        /// </summary>
        public uint? Key { get; set; }

        public byte[] ReadProperty(byte objIdx, byte propId, ushort index)
        {
            lock (_lock)
            {
                if (Lost)
                    return null;
                if (objIdx != ObjectIndex)
                    throw new ArgumentOutOfRangeException(nameof(objIdx));

                switch (propId)
                {
                    case 101:
                        return Slot(index, u => new byte[] { 0x02, 0x27, u.ShortAddress, u.DeviceType, u.DeviceVersion,
                            (byte)(_buses[u.Bus].NewlyAddressed.Contains(u) ? 0 : 1), 0, 0, u.MajorVersion, u.MinorVersion });
                    case 102:
                        return Slot(index, u => new byte[] { 0x04, (byte)(0x80 | u.ShortAddress) }.Concat(u.SerialNumber).ToArray());
                    case 103:
                        return _buses[index - 1].AddressingDone ? new byte[] { 0x02, 0x27, 0xFF, 0x00, 0, 0, 0, 0, 0, 0 } : new byte[10];
                    case 105:
                        return (byte[])_buses[index - 1].Answer.Clone();
                    case 106:
                        return Slot(index, u => new byte[] { 0x02, 0xB7, u.ShortAddress,
                            (byte)(u.ArticleNumber >> 16), (byte)(u.ArticleNumber >> 8), (byte)u.ArticleNumber,
                            (byte)(u.RandomAddress >> 16), (byte)(u.RandomAddress >> 8), (byte)u.RandomAddress, u.Feature });
                    default:
                        throw new ArgumentOutOfRangeException(nameof(propId));
                }
            }
        }

        public void WriteProperty(byte objIdx, byte propId, byte[] frame)
        {
            lock (_lock)
            {
                if (objIdx != ObjectIndex || propId != 104)
                    throw new ArgumentOutOfRangeException(nameof(propId));

                Requests.Add((byte[])frame.Clone());
                int busNo = frame[0] >> 4;
                switch (frame[0] & 0x0F)
                {
                    case 3:
                        Control(busNo, frame[3]);
                        break;
                    case 1:
                        Command(busNo, frame[1] >> 4, frame);
                        break;
                }
            }
        }

        /// <summary>
        /// Slot index = bus * 64 + 1 + n for the n-th unit of the bus, once addressing ran there.
        /// </summary>
        private byte[] Slot(int index, Func<DaliUnit, byte[]> frame)
        {
            int busNo = (index - 1) / SlotsPerBus;
            int n = (index - 1) % SlotsPerBus;
            if (index < 1 || busNo >= _buses.Length || !_buses[busNo].AddressingDone)
                return new byte[10];
            var units = Units.Where(u => u.Bus == busNo).ToList();
            return n < units.Count ? frame(units[n]) : new byte[10];
        }

        private void Control(int busNo, byte code)
        {
            if (code == 0x00 || code == 0x01)
            {
                var bus = _buses[busNo];
                var units = Units.Where(u => u.Bus == busNo).ToList();
                bus.NewlyAddressed.Clear();
                foreach (var unit in units.Where(u => u.ShortAddress == 0xFF))
                {
                    unit.ShortAddress = (byte)Enumerable.Range(0, SlotsPerBus).First(a => units.All(u => u.ShortAddress != a));
                    bus.NewlyAddressed.Add(unit);
                }
                bus.AddressingDone = true;
            }
            else if (ControlAnswers.TryGetValue(code, out var answer))
            {
                var frame = new byte[10];
                new byte[] { (byte)((busNo << 4) | 4), (byte)(2 + answer.Length), 0x01, code }.Concat(answer).ToArray().CopyTo(frame, 0);
                _buses[busNo].Answer = frame;
            }
        }

        /// <summary>
        /// Data type 0/1: 16-bit [address or special opcode, opcode or data]; 2/3: 24-bit
        /// [address, instance, opcode] or special [0xC1, sub-opcode, data]; 4: vendor command
        /// [address, cmd, 0xFF], to gear only when bit 0 of the address is clear, else to units of
        /// either kind at that address; 5: vendor value, only recorded.
        /// </summary>
        private void Command(int busNo, int dataType, byte[] frame)
        {
            if (dataType == 5)
                return;

            var bus = _buses[busNo];
            bool vendor = dataType == 4;
            bool twentyFourBit = dataType == 2 || dataType == 3;
            bool anyKind = vendor && (frame[2] & 0x01) != 0;
            byte address = frame[2];
            byte opcode = twentyFourBit ? frame[4] : frame[3];
            // Echo: gear (address, opcode, 0x00), device (address, instance, opcode), vendor
            // (address, cmd, 0xFF).
            var echo = new[] { frame[2], frame[3], dataType <= 1 ? (byte)0x00 : frame[4] };
            byte[] data = null;

            if (dataType <= 1 && address >= 0xA0 && address < 0xFC)
            {
                Special(busNo, false, address, frame[3]);
            }
            else if (twentyFourBit && address == 0xC1)
            {
                Special(busNo, true, frame[3], frame[4]);
            }
            else
            {
                var units = Units.Where(u => u.Bus == busNo && (anyKind || u.IsControlDevice == twentyFourBit) && IsAddressed(u, address)).ToList();
                foreach (var unit in units)
                {
                    // SET SHORT ADDRESS: gear DTR0 = (a << 1) | 1, device DTR0 = a; 0xFF removes it.
                    if (dataType <= 1 && opcode == 0x80)
                        unit.ShortAddress = bus.Dtr0 == 0xFF ? (byte)0xFF : (byte)(bus.Dtr0 >> 1);
                    else if (twentyFourBit && frame[3] == 0xFE && opcode == 0x14)
                        unit.ShortAddress = bus.Dtr0;
                }
                data = units.Select(u => u.Answers.TryGetValue(opcode, out var answer) ? answer : null).FirstOrDefault(answer => answer != null);
            }

            int dataLength = data?.Length ?? 0;
            var answerFrame = new byte[10];
            answerFrame[0] = (byte)((busNo << 4) | 2);
            answerFrame[1] = (byte)(((vendor ? 8 : 7) << 4) | (1 + dataLength + 3));
            answerFrame[2] = (byte)(data == null ? 0x00 : 0x01);
            data?.CopyTo(answerFrame, 3);
            echo.CopyTo(answerFrame, 3 + dataLength);
            bus.Answer = answerFrame;
        }

        /// <summary>
        /// Gear specials (DTR0 0xA3, SEARCHADDRH/M/L 0xB1/0xB3/0xB5, PROGRAM SHORT ADDRESS 0xB7 with
        /// (a << 1) | 1) and device specials (DTR0 0x30, SEARCHADDRH/M/L 0x05/0x06/0x07, PROGRAM
        /// SHORT ADDRESS 0x08 with a); the others change nothing here.
        /// </summary>
        private void Special(int busNo, bool device, byte opcode, byte data)
        {
            var bus = _buses[busNo];
            switch (opcode)
            {
                case 0xA3 when !device:
                case 0x30 when device:
                    bus.Dtr0 = data;
                    break;
                case 0xB1 when !device:
                case 0x05 when device:
                    bus.SearchAddress = (bus.SearchAddress & 0x00FFFF) | ((uint)data << 16);
                    break;
                case 0xB3 when !device:
                case 0x06 when device:
                    bus.SearchAddress = (bus.SearchAddress & 0xFF00FF) | ((uint)data << 8);
                    break;
                case 0xB5 when !device:
                case 0x07 when device:
                    bus.SearchAddress = (bus.SearchAddress & 0xFFFF00) | data;
                    break;
                case 0xB7 when !device:
                case 0x08 when device:
                    byte shortAddress = device || data == 0xFF ? data : (byte)(data >> 1);
                    foreach (var unit in Units.Where(u => u.Bus == busNo && u.IsControlDevice == device && u.RandomAddress == bus.SearchAddress))
                        unit.ShortAddress = shortAddress;
                    break;
            }
        }

        /// <summary>
        /// Address byte, bit 0 aside: a << 1 short address a, 0x80 | g << 1 group g, 0xFE broadcast,
        /// 0xFC broadcast to units without a short address.
        /// </summary>
        private static bool IsAddressed(DaliUnit unit, byte address)
        {
            if (address >= 0xFE)
                return true;
            if (address >= 0xFC)
                return unit.ShortAddress == 0xFF;
            if ((address & 0x80) != 0)
                return (unit.Groups & (1u << ((address >> 1) & 0x3F))) != 0;
            return unit.ShortAddress == address >> 1;
        }
    }
}
