/*
 * Extends the control-device commands to instance commands, where the second frame byte selects an
 * instance or instance group instead of the device's 0xFE. A request first loads any data
 * registers through the device-level SetDtr commands. It then sends the address, the instance byte
 * and the opcode from the chosen table. The protected helper takes the table as a parameter, so
 * subclasses reuse it with their own opcode tables.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    /// <summary>
    /// Instance commands take value byte 0 as the instance byte (instance number, or 0x80 + g for
    /// instance group g) and, for the commands that store data, value bytes 1 to 3 as DTR0 to DTR2.
    /// </summary>
    public class DaliCmdCdInstance : DaliCmdCdDev
    {
        public DaliCmdCdInstance(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Blocking form of WriteToCDInsStandardAsync, run through AsyncContext so the calling
        /// thread waits for every frame of the sequence.
        /// </summary>
        public DaliAnswer WriteToCDInsStandard(byte busNo, CDAddr addr, CDInsCmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCDInsStandardAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCDInsStandardAsync(byte busNo, CDAddr addr, CDInsCmd cmd, uint value = 0)
        {
            // Only the event filter takes three data bytes. For example, value 0x44332205 loads
            // DTR1 = 0x33 and DTR2 = 0x44 here, and then DTR0 = 0x22 with instance byte 0x05 in
            // the helper, so DTR1 and DTR2 are written before DTR0.
            if (cmd == CDInsCmd.Set_Event_Filter)
            {
                // The byte cast in the special path keeps only bits 16-23 here, and only bits
                // 24-31 on the next line.
                await WriteToCDDeviceAsync(busNo, addr, CDDevCmd.SetDtr1, value >> 16);
                await WriteToCDDeviceAsync(busNo, addr, CDDevCmd.SetDtr2, value >> 24);
            }

            return await WriteToCDInstanceAsync(busNo, addr, DaliCdInsCmd, (int)cmd, value);
        }

        protected async Task<DaliAnswer> WriteToCDInstanceAsync(byte busNo, CDAddr addr, DaliCmdT[] table, int id, uint value)
        {
            // The table must contain id. The same id is looked up twice: once for the frame bytes
            // and flags, and once for UsesDtr.
            FindCmdDetails(table, id, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat);
            if (FindCmd(table, id).UsesDtr)
            {
                // value >> 8 is passed whole and the special path keeps only its low byte, so DTR0
                // gets bits 8-15.
                await WriteToCDDeviceAsync(busNo, addr, CDDevCmd.SetDtr0, value >> 8);
            }

            GenerateDaliCdAddress(addr, ref cmdAddr);
            // The instance byte is the low byte of value, placed where device commands send 0xFE;
            // only the answer to this frame is returned.
            return await SendCdCmd(busNo, cmdAddr, (byte)value, cmdCode, needAnswer, needRepeat);
        }

        /// <summary>
        /// Rows are found by the CDInsCmd value cast to int. WriteToCDInsStandardAsync always uses
        /// this table.
        /// </summary>
        public static readonly DaliCmdT[] DaliCdInsCmd =
        {
            new DaliCmdT((int)CDInsCmd.Set_Event_Priority, "Control Device:  Instance:  Set Event Priority", 0x01, 0x61, true, true, false, true, 1000),
            new DaliCmdT((int)CDInsCmd.Enable_Instance, "Control Device:  Instance:  Enable Instance", 0x01, 0x62, true, false, false, true, 1000),
            new DaliCmdT((int)CDInsCmd.Disable_Instance, "Control Device:  Instance:  Disable Instance", 0x01, 0x63, true, false, false, true, 1000),
            new DaliCmdT((int)CDInsCmd.Set_Primary_Instance_Group, "Control Device:  Instance:  Set Primary Instance Group", 0x01, 0x64, true, true, false, true, 1000),
            new DaliCmdT((int)CDInsCmd.Set_Instance_Group_1, "Control Device:  Instance:  Set Instance Group 1", 0x01, 0x65, true, true, false, true, 1000),
            new DaliCmdT((int)CDInsCmd.Set_Instance_Group_2, "Control Device:  Instance:  Set Instance Group 2", 0x01, 0x66, true, true, false, true, 1000),
            new DaliCmdT((int)CDInsCmd.Set_Event_Scheme, "Control Device:  Instance:  Set Event Scheme", 0x01, 0x67, true, true, false, true, 1000),
            new DaliCmdT((int)CDInsCmd.Set_Event_Filter, "Control Device:  Instance:  Set Event Filter", 0x01, 0x68, true, true, false, true, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Event_Priority, "Control Device:  Instance:  Query Event Priority", 0x01, 0x84, true, false, true, false, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Instance_Enabled, "Control Device:  Instance:  Query Instance Enabled", 0x01, 0x86, true, false, true, false, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Primary_Instance_Group, "Control Device:  Instance:  Query Primary Instance Group", 0x01, 0x88, true, false, true, false, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Instance_Group_1, "Control Device:  Instance:  Query Instance Group 1", 0x01, 0x89, true, false, true, false, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Instance_Group_2, "Control Device:  Instance:  Query Instance Group 2", 0x01, 0x8A, true, false, true, false, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Event_Scheme, "Control Device:  Instance:  Query Event Scheme", 0x01, 0x8B, true, false, true, false, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Event_Filter_0_7, "Control Device:  Instance:  Query Event Filter 0-7", 0x01, 0x90, true, false, true, false, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Event_Filter_8_15, "Control Device:  Instance:  Query Event Filter 8-15", 0x01, 0x91, true, false, true, false, 1000),
            new DaliCmdT((int)CDInsCmd.Query_Event_Filter_16_23, "Control Device:  Instance:  Query Event Filter 16-23", 0x01, 0x92, true, false, true, false, 1000)
        };
    }
}
