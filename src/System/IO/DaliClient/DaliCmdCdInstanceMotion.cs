/*
 * Adds the occupancy-sensor instance commands, sent through the same generic instance path as the
 * other instance tables. Byte 0 of value selects the instance or instance group. For rows that use
 * a data register, bits 8-15 are loaded into DTR0 before the opcode is sent. No DTR1 or DTR2 is
 * set for these commands.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCdInstanceMotion : DaliCmdCdInstance
    {
        public DaliCmdCdInstanceMotion(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Blocking form of the async method; AsyncContext makes the caller wait for both the
        /// register write and the command frame.
        /// </summary>
        public DaliAnswer WriteToCDInsMotionSensor(byte busNo, CDAddr addr, CDMsInsCmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCDInsMotionSensorAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCDInsMotionSensorAsync(byte busNo, CDAddr addr, CDMsInsCmd cmd, uint value = 0)
        {
            // For example, value 0x0581 loads DTR0 = 0x05 when the row uses DTR, and sends the
            // opcode to instance group 1 (instance byte 0x81 = 0x80 + 1).
            return await WriteToCDInstanceAsync(busNo, addr, DaliCdInsMotionCmd, (int)cmd, value);
        }

        /// <summary>
        /// Rows are found by the CDMsInsCmd value cast to int, and the opcodes here are sent
        /// together with the instance byte from value.
        /// </summary>
        public static readonly DaliCmdT[] DaliCdInsMotionCmd =
        {
            new DaliCmdT((int)CDMsInsCmd.Catch_Movement, "Control Device:  Occupancy Sensor:  Catch Movement", 0x01, 0x20, true, false, false, false, 1000),
            new DaliCmdT((int)CDMsInsCmd.Set_Hold_Timer, "Control Device:  Occupancy Sensor:  Set Hold Timer", 0x01, 0x21, true, true, false, true, 1000),
            new DaliCmdT((int)CDMsInsCmd.Set_Report_Timer, "Control Device:  Occupancy Sensor:  Set Report Timer", 0x01, 0x22, true, true, false, true, 1000),
            new DaliCmdT((int)CDMsInsCmd.Set_Deadtime_Timer, "Control Device:  Occupancy Sensor:  Set Deadtime Timer", 0x01, 0x23, true, true, false, true, 1000),
            new DaliCmdT((int)CDMsInsCmd.Cancel_Hold_Timer, "Control Device:  Occupancy Sensor:  Cancel Hold Timer", 0x01, 0x24, true, false, false, false, 1000),
            new DaliCmdT((int)CDMsInsCmd.Query_Deadtime_Timer, "Control Device:  Occupancy Sensor:  Query Deadtime Timer", 0x01, 0x2C, true, false, true, false, 1000),
            new DaliCmdT((int)CDMsInsCmd.Query_Hold_Timer, "Control Device:  Occupancy Sensor:  Query Hold Timer", 0x01, 0x2D, true, false, true, false, 1000),
            new DaliCmdT((int)CDMsInsCmd.Query_Report_Timer, "Control Device:  Occupancy Sensor:  Query Report Timer", 0x01, 0x2E, true, false, true, false, 1000),
            new DaliCmdT((int)CDMsInsCmd.Query_Catching, "Control Device:  Occupancy Sensor:  Query Catching", 0x01, 0x2F, true, false, true, false, 1000)
        };
    }
}
