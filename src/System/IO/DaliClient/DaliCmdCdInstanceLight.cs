/*
 * Adds the light-sensor instance commands, which reuse the base class's generic instance path with
 * their own opcode table. The command and its value go straight to WriteToCDInstanceAsync. Byte 0
 * of value becomes the instance byte, and for rows that use a data register, bits 8-15 become
 * DTR0. Unlike the standard instance path, nothing here loads DTR1 or DTR2.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCdInstanceLight : DaliCmdCdInstance
    {
        public DaliCmdCdInstanceLight(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Blocking form of the async method, run through AsyncContext so the caller waits for
        /// every frame.
        /// </summary>
        public DaliAnswer WriteToCDInsLightSensor(byte busNo, CDAddr addr, CDLsInsCmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCDInsLightSensorAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCDInsLightSensorAsync(byte busNo, CDAddr addr, CDLsInsCmd cmd, uint value = 0)
        {
            // For example, value 0x1E02 first sends DTR0 = 0x1E if the row uses DTR, and then
            // sends the opcode to instance 2.
            return await WriteToCDInstanceAsync(busNo, addr, DaliCdInsLightCmd, (int)cmd, value);
        }

        /// <summary>
        /// Rows are found by the CDLsInsCmd value cast to int.
        /// </summary>
        public static readonly DaliCmdT[] DaliCdInsLightCmd =
        {
            new DaliCmdT((int)CDLsInsCmd.Set_Report_Timer, "Control Device:  Light Sensor:  Set Report Timer", 0x01, 0x30, true, true, false, true, 1000),
            new DaliCmdT((int)CDLsInsCmd.Set_Hysteresis, "Control Device:  Light Sensor:  Set Hysteresis", 0x01, 0x31, true, true, false, true, 1000),
            new DaliCmdT((int)CDLsInsCmd.Set_Deadtime_Timer, "Control Device:  Light Sensor:  Set Deadtime Timer", 0x01, 0x32, true, true, false, true, 1000),
            new DaliCmdT((int)CDLsInsCmd.Set_Hysteresis_Min, "Control Device:  Light Sensor:  Set Hysteresis Min", 0x01, 0x33, true, true, false, true, 1000),
            new DaliCmdT((int)CDLsInsCmd.Query_Hysteresis_Min, "Control Device:  Light Sensor:  Query Hysteresis Min", 0x01, 0x3C, true, false, true, false, 1000),
            new DaliCmdT((int)CDLsInsCmd.Query_Deadtime_Timer, "Control Device:  Light Sensor:  Query Deadtime Timer", 0x01, 0x3D, true, false, true, false, 1000),
            new DaliCmdT((int)CDLsInsCmd.Query_Report_Timer, "Control Device:  Light Sensor:  Query Report Timer", 0x01, 0x3E, true, false, true, false, 1000),
            new DaliCmdT((int)CDLsInsCmd.Query_Hysteresis, "Control Device:  Light Sensor:  Query Hysteresis", 0x01, 0x3F, true, false, true, false, 1000)
        };
    }
}
