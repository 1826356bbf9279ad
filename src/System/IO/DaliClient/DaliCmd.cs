using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    /// <summary>
    /// Base of the command objects: builds the 10-byte request frames, writes them through
    /// Transport and, when an answer is due, waits for it.
    /// </summary>
    public class DaliCmd
    {
        protected readonly ClientInterface.IDaliTransport Transport;

        public DaliCmd(ClientInterface.IDaliTransport transport)
        {
            Transport = transport;
        }

        /// <summary>
        /// Index = DALI arc level, value = percent on DALI's logarithmic curve (level 1 = 0.1 %,
        /// level 254 = 100 %), rounded; entry 0 is off.
        /// </summary>
        public static readonly byte[] DapcToPercent = Enumerable.Range(0, 256)
            .Select(level => level == 0 ? (byte)0 : (byte)Math.Min(100, Math.Round(Math.Pow(10, (level - 1) * 3.0 / 253 - 1), MidpointRounding.AwayFromZero)))
            .ToArray();

        /// <summary>
        /// Index = percent 0 to 100, value = the nearest arc level; the inverse of DapcToPercent.
        /// </summary>
        public static readonly byte[] PercentToDapc = Enumerable.Range(0, 101)
            .Select(percent => percent == 0 ? (byte)0 : (byte)Math.Round(1 + (Math.Log10(percent) + 1) * 253 / 3, MidpointRounding.AwayFromZero))
            .ToArray();

        protected static DaliCmdT FindCmd(DaliCmdT[] table, int id)
        {
            return table.First(cmd => cmd.Id == id);
        }

        protected void FindCmdDetails(DaliCmdT[] table, int id, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat)
        {
            var cmd = FindCmd(table, id);
            cmdAddr = cmd.CmdAddr;
            cmdCode = cmd.CmdCode;
            needAnswer = cmd.NeedAnswer;
            needRepeat = cmd.NeedRepeat;
        }

        /// <summary>
        /// Short address a gives a &lt;&lt; 1, group g (0x80 + g) gives 0x80 | g &lt;&lt; 1, broadcast
        /// 0xFE and 0xFC stay; the selector bit already in cmdAddr is kept.
        /// </summary>
        protected void GenerateDaliCgAddress(CGAddr addr, ref byte cmdAddr)
        {
            cmdAddr |= AddressByte((byte)addr);
        }

        protected void GenerateDaliCdAddress(CDAddr addr, ref byte cmdAddr)
        {
            cmdAddr |= AddressByte((byte)addr);
        }

        private static byte AddressByte(byte addr)
        {
            if (addr < 0x80)
                return (byte)(addr << 1);
            if (addr < 0xFC)
                return (byte)(0x80 | (addr & 0x3F) << 1);
            return addr;
        }

        /// <summary>
        /// 16-bit forward frame [cmdAddr, cmdCode], data type 1 (sent twice) with needRepeat.
        /// </summary>
        protected async Task<DaliAnswer> SendCgCmd(byte busNo, byte cmdAddr, byte cmdCode, bool needAnswer, bool needRepeat)
        {
            var frame = CmdFrame(busNo, needRepeat ? (byte)1 : (byte)0, cmdAddr, cmdCode);
            return await Send(frame, needAnswer ? new DaliExpectAnswerForCmd(Transport) : null,
                new DaliCmdData(cmdAddr, cmdCode, 0x00, DaliCmdType.StdCmd, busNo));
        }

        /// <summary>
        /// 24-bit forward frame [cmdAddr, instance, cmdCode], data type 3 (sent twice) with
        /// needRepeat.
        /// </summary>
        protected async Task<DaliAnswer> SendCdCmd(byte busNo, byte cmdAddr, byte instance, byte cmdCode, bool needAnswer, bool needRepeat)
        {
            var frame = CmdFrame(busNo, needRepeat ? (byte)3 : (byte)2, cmdAddr, instance, cmdCode);
            return await Send(frame, needAnswer ? new DaliExpectAnswerForCmd(Transport) : null,
                new DaliCmdData(cmdAddr, instance, cmdCode, DaliCmdType.StdCmd, busNo));
        }

        protected async Task<DaliAnswer> SendBranelixCmd(byte busNo, byte cmdAddr, byte cmd, bool needAnswer)
        {
            var frame = CmdFrame(busNo, 4, cmdAddr, cmd, 0xFF);
            return await Send(frame, needAnswer ? new DaliExpectAnswerForCmd(Transport) : null,
                new DaliCmdData(cmdAddr, cmd, 0xFF, DaliCmdType.BRANELIXCmd, busNo));
        }

        protected void SendBranelixValue(byte busNo, byte cmdAddr, byte valueType, byte value0, byte value1, byte value2)
        {
            Transport.NeedAnswer = false;
            Transport.Send(CmdFrame(busNo, 5, cmdAddr, valueType, value0, value1, value2));
        }

        /// <summary>
        /// Control frame [(bus &lt;&lt; 4) | 3, 0x02 + n, cmdAddr, cmdCode, n value bytes]: value goes
        /// least significant first in as few bytes as hold it, none for 0 (the receiver reads
        /// missing bytes as 0).
        /// </summary>
        protected async Task<DaliAnswer> SendControl(byte busNo, byte cmdAddr, byte cmdCode, uint value, bool needAnswer)
        {
            var payload = new List<byte> { cmdAddr, cmdCode };
            for (var rest = value; rest != 0; rest >>= 8)
                payload.Add((byte)rest);
            var frame = Frame(busNo, 0x3, 0, payload.ToArray());
            return await Send(frame, needAnswer ? new DaliExpectAnswerForControl(Transport) : null,
                new DaliCmdData(cmdAddr, cmdCode, 0x00, DaliCmdType.StdCmd, busNo));
        }

        private static byte[] CmdFrame(byte busNo, byte dataType, params byte[] payload)
        {
            return Frame(busNo, 0x1, dataType, payload);
        }

        private static byte[] Frame(byte busNo, byte frameType, byte dataType, byte[] payload)
        {
            var frame = new byte[10];
            frame[0] = (byte)((busNo << 4) | frameType);
            frame[1] = (byte)((dataType << 4) | payload.Length);
            Array.Copy(payload, 0, frame, DaliExpect.DaliInfoStartIdx, payload.Length);
            return frame;
        }

        /// <summary>
        /// The expectation is started before the frame is written, so an answer polled at once is
        /// not missed.
        /// </summary>
        private async Task<DaliAnswer> Send(byte[] frame, DaliExpectAnswer expect, DaliCmdData cmdData)
        {
            Transport.NeedAnswer = expect != null;
            if (expect == null)
            {
                Transport.Send(frame);
                return new DaliAnswer();
            }

            var answer = expect.Expect(cmdData);
            Transport.Send(frame);
            return await answer;
        }
    }
}
