/*
 * Builds DALI control-device commands from a lookup table and sends them, offering both a blocking
 * and an awaitable form. A command is looked up by its enum value. Special rows go out at once as
 * a three-byte frame. Addressed rows first load the data registers they need, using recursive
 * calls for the SetDtr rows, and then send the address, the instance byte and the opcode. Each
 * send is awaited before the next one starts, so register loads always reach the bus ahead of the
 * command that reads them.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCdDev : DaliCmd
    {
        /// <summary>
        /// The transport is passed to the DaliCmd base; this class keeps no state of its own.
        /// </summary>
        public DaliCmdCdDev(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        public DaliAnswer WriteToCDDevice(byte busNo, CDAddr addr, CDDevCmd cmd, uint value = 0, byte additionalValue = 0)
        {
            // AsyncContext.Run blocks the calling thread until the whole register-and-command
            // sequence completes. Its continuations run on a private single-threaded context
            // rather than the caller's.
            return AsyncContext.Run(async () => await WriteToCDDeviceAsync(busNo, addr, cmd, value, additionalValue));
        }

        /// <summary>
        /// Special commands send [0xC1, sub-opcode, value] and ignore addr. The device group commands
        /// take the group bits 0-15 from value (DTR1 low byte, DTR2 high byte), the other DTR
        /// commands DTR0. No command of the table uses additionalValue.
        /// </summary>
        public async Task<DaliAnswer> WriteToCDDeviceAsync(byte busNo, CDAddr addr, CDDevCmd cmd, uint value = 0, byte additionalValue = 0)
        {
            // Both lookups use the same table and id. The first gives the frame bytes and the
            // answer and repeat flags, and the second gives the Addressed and UsesDtr flags that
            // choose the path below.
            FindCmdDetails(DaliCdDevCmd, (int)cmd, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat);
            var details = FindCmd(DaliCdDevCmd, (int)cmd);
            // A special row sends its row byte, its sub-opcode and only the low byte of value, so
            // 0x1234 goes out as 0x34. The SetDtr rows also take this path, and that is what ends
            // the recursive calls below.
            if (!details.Addressed)
                return await SendCdCmd(busNo, cmdAddr, cmdCode, (byte)value, needAnswer, needRepeat);

            // With a group mask of 0x0305, DTR1 gets 0x05 (bits 0-7) and DTR2 gets 0x03 (bits
            // 8-15). Bits above 15 are dropped by the byte cast in the special path.
            if (cmd == CDDevCmd.AddToDeviceGroups0_15 || cmd == CDDevCmd.RemoveFromDeviceGroups0_15)
            {
                await WriteToCDDeviceAsync(busNo, addr, CDDevCmd.SetDtr1, value);
                await WriteToCDDeviceAsync(busNo, addr, CDDevCmd.SetDtr2, value >> 8);
            }
            else if (details.UsesDtr)
            {
                // Only the low byte of value reaches DTR0, and the answers to these register
                // writes are discarded.
                await WriteToCDDeviceAsync(busNo, addr, CDDevCmd.SetDtr0, value);
            }

            // The row's selector byte goes in by ref and comes back as the address byte built from
            // addr, so cmdAddr must already hold the table value before this call.
            GenerateDaliCdAddress(addr, ref cmdAddr);
            // Only the answer to this final frame is returned, so a query's reply comes from here;
            // additionalValue plays no part in it.
            return await SendCdCmd(busNo, cmdAddr, 0xFE, cmdCode, needAnswer, needRepeat);
        }

        /// <summary>
        /// Device rows carry the selector bit 0x01 and the opcode (instance byte 0xFE); special rows
        /// carry 0xC1 and the sub-opcode.
        /// </summary>
        public static readonly DaliCmdT[] DaliCdDevCmd =
        {
            new DaliCmdT((int)CDDevCmd.IdentifyDevice, "Control Device:  Identify Device", 0x01, 0x00, true, false, false, true, 1000),
            new DaliCmdT((int)CDDevCmd.StoreDtrAsShortAddr, "Control Device:  Set Short Address", 0x01, 0x14, true, true, false, true, 1000),
            new DaliCmdT((int)CDDevCmd.AddToDeviceGroups0_15, "Control Device:  Add To Device Groups 0-15", 0x01, 0x19, true, true, false, true, 1000),
            new DaliCmdT((int)CDDevCmd.RemoveFromDeviceGroups0_15, "Control Device:  Remove From Device Groups 0-15", 0x01, 0x1B, true, true, false, true, 1000),
            new DaliCmdT((int)CDDevCmd.Start_Quiescent_Mode, "Control Device:  Start Quiescent Mode", 0x01, 0x1D, true, false, false, true, 1000),
            new DaliCmdT((int)CDDevCmd.Stop_Quiescent_Mode, "Control Device:  Stop Quiescent Mode", 0x01, 0x1E, true, false, false, true, 1000),
            new DaliCmdT((int)CDDevCmd.QueryRandomAddrH, "Control Device:  Query Random Address H", 0x01, 0x39, true, false, true, false, 1000),
            new DaliCmdT((int)CDDevCmd.QueryRandomAddrM, "Control Device:  Query Random Address M", 0x01, 0x3A, true, false, true, false, 1000),
            new DaliCmdT((int)CDDevCmd.QueryRandomAddrL, "Control Device:  Query Random Address L", 0x01, 0x3B, true, false, true, false, 1000),
            new DaliCmdT((int)CDDevCmd.ReadMemoryLocation, "Control Device:  Read Memory Location", 0x01, 0x3C, true, false, true, false, 1000),
            new DaliCmdT((int)CDDevCmd.QueryDeviceGroups0_7, "Control Device:  Query Device Groups 0-7", 0x01, 0x41, true, false, true, false, 1000),
            new DaliCmdT((int)CDDevCmd.QueryDeviceGroups8_15, "Control Device:  Query Device Groups 8-15", 0x01, 0x42, true, false, true, false, 1000),
            new DaliCmdT((int)CDDevCmd.Terminate, "Control Device:  Terminate", 0xC1, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)CDDevCmd.Initialize, "Control Device:  Initialise", 0xC1, 0x01, false, false, false, true, 1000),
            new DaliCmdT((int)CDDevCmd.SetSearchAddressH, "Control Device:  Set Search Address H", 0xC1, 0x05, false, false, false, false, 1000),
            new DaliCmdT((int)CDDevCmd.SetSearchAddressM, "Control Device:  Set Search Address M", 0xC1, 0x06, false, false, false, false, 1000),
            new DaliCmdT((int)CDDevCmd.SetSearchAddressL, "Control Device:  Set Search Address L", 0xC1, 0x07, false, false, false, false, 1000),
            new DaliCmdT((int)CDDevCmd.ProgramShortAddress, "Control Device:  Program Short Address", 0xC1, 0x08, false, false, false, false, 1000),
            new DaliCmdT((int)CDDevCmd.SetDtr0, "Control Device:  Set DTR0", 0xC1, 0x30, false, false, false, false, 1000),
            new DaliCmdT((int)CDDevCmd.SetDtr1, "Control Device:  Set DTR1", 0xC1, 0x31, false, false, false, false, 1000),
            new DaliCmdT((int)CDDevCmd.SetDtr2, "Control Device:  Set DTR2", 0xC1, 0x32, false, false, false, false, 1000)
        };
    }
}
