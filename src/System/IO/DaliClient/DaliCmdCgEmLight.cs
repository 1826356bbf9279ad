/*
 * Sends emergency-lighting extended commands to control gear. Each call looks up its cg_em_cmd row
 * twice: once for the address, code, answer and repeat details, and once for the DTR flag. It then
 * awaits up to three frames in order: Set DTR0 with value, Enable Device Type for emergency
 * lighting, and the addressed command. The setup frames go through the inherited
 * WriteToCGStandardAsync, and only the last answer comes back to the caller.
 */
using Nito.AsyncEx;
using System.IO.DaliInfo;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCgEmLight : DaliCmdCgStd
    {
        public DaliCmdCgEmLight(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Synchronous form for callers that cannot await. AsyncContext.Run blocks until every
        /// frame of the sequence has been sent, so it holds the thread for the whole exchange.
        /// </summary>
        public DaliAnswer WriteToCGEmLight(byte busNo, CGAddr addr, cg_em_cmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCGEmLightAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCGEmLightAsync(byte busNo, CGAddr addr, cg_em_cmd cmd, uint value = 0)
        {
            // cmdAddr starts as the row's first byte (0x01 in every row here) and is rewritten
            // from addr further down. cmdCode is the row's opcode, in the range 0xE0 to 0xFD.
            FindCmdDetails(DaliCgEmLightCmd, (int)cmd, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat);
            // Only the Store_DTR_As_* rows and QueryTestTiming are flagged, so for every other
            // command value is never sent.
            if (FindCmd(DaliCgEmLightCmd, (int)cmd).UsesDtr)
            {
                // Set DTR0 carries one byte, so a 16-bit test delay takes two calls. For 0x0130,
                // send Store_DTR_As_DelayTime_HB with 0x01 and Store_DTR_As_DelayTime_LB with
                // 0x30. Passing 0x0130 to the high-byte command would store 0x30.
                await WriteToCGStandardAsync(busNo, addr, CGStdCmd.SetDtr0, value);
            }

            // Must stay after the DTR write, because DALI control gear acts on an extended command
            // only when Enable Device Type comes immediately before it.
            await WriteToCGStandardAsync(busNo, addr, CGStdCmd.EnableDeviceType, (uint)daliDev.DALI_EmLight);
            // Reached for every row, since all emergency rows are addressed. GenerateDaliCgAddress
            // updates cmdAddr by ref from addr.
            GenerateDaliCgAddress(addr, ref cmdAddr);
            return await SendCgCmd(busNo, cmdAddr, cmdCode, needAnswer, needRepeat);
        }

        /// <summary>
        /// Rows are matched by the cg_em_cmd value, not by position. QueryTestTiming is the one
        /// query also flagged for DTR, so its value is loaded into DTR0 before the query is sent.
        /// </summary>
        public static readonly DaliCmdT[] DaliCgEmLightCmd =
        {
            new DaliCmdT((int)cg_em_cmd.Rest, "Control Gear:  Emergency:  Rest", 0x01, 0xE0, true, false, false, true, 1, 0xE0),
            new DaliCmdT((int)cg_em_cmd.Inhibit, "Control Gear:  Emergency:  Inhibit", 0x01, 0xE1, true, false, false, true, 1, 0xE1),
            new DaliCmdT((int)cg_em_cmd.ReLigt_RstInhibit, "Control Gear:  Emergency:  Re-Light/Reset Inhibit", 0x01, 0xE2, true, false, false, true, 1, 0xE2),
            new DaliCmdT((int)cg_em_cmd.Start_FT, "Control Gear:  Emergency:  Start Function Test", 0x01, 0xE3, true, false, false, true, 1, 0xE3),
            new DaliCmdT((int)cg_em_cmd.Start_DT, "Control Gear:  Emergency:  Start Duration Test", 0x01, 0xE4, true, false, false, true, 1, 0xE4),
            new DaliCmdT((int)cg_em_cmd.Stop_Test, "Control Gear:  Emergency:  Stop Test", 0x01, 0xE5, true, false, false, true, 1, 0xE5),
            new DaliCmdT((int)cg_em_cmd.Reset_FTDoneFlag, "Control Gear:  Emergency:  Reset Function Test Done Flag", 0x01, 0xE6, true, false, false, true, 1, 0xE6),
            new DaliCmdT((int)cg_em_cmd.Reset_DTDoneFlag, "Control Gear:  Emergency:  Reset Duration Test Done Flag", 0x01, 0xE7, true, false, false, true, 1, 0xE7),
            new DaliCmdT((int)cg_em_cmd.Reset_LampTime, "Control Gear:  Emergency:  Reset Lamp Time", 0x01, 0xE8, true, false, false, true, 1, 0xE8),
            new DaliCmdT((int)cg_em_cmd.Store_DTR_As_Emergency_Level, "Control Gear:  Emergency:  Store DTR As Emergency Level", 0x01, 0xE9, true, true, false, true, 1, 0xE9),
            new DaliCmdT((int)cg_em_cmd.Store_DTR_As_DelayTime_HB, "Control Gear:  Emergency:  Store Test Delay Time High Byte", 0x01, 0xEA, true, true, false, true, 1, 0xEA),
            new DaliCmdT((int)cg_em_cmd.Store_DTR_As_DelayTime_LB, "Control Gear:  Emergency:  Store Test Delay Time Low Byte", 0x01, 0xEB, true, true, false, true, 1, 0xEB),
            new DaliCmdT((int)cg_em_cmd.Store_DTR_As_FT_Interval, "Control Gear:  Emergency:  Store Function Test Interval", 0x01, 0xEC, true, true, false, true, 1, 0xEC),
            new DaliCmdT((int)cg_em_cmd.Store_DTR_As_DT_Interval, "Control Gear:  Emergency:  Store Duration Test Interval", 0x01, 0xED, true, true, false, true, 1, 0xED),
            new DaliCmdT((int)cg_em_cmd.Store_DTR_As_TestExe_Timeout, "Control Gear:  Emergency:  Store Test Execution Timeout", 0x01, 0xEE, true, true, false, true, 1, 0xEE),
            new DaliCmdT((int)cg_em_cmd.Store_DTR_As_ProlongTime, "Control Gear:  Emergency:  Store Prolong Time", 0x01, 0xEF, true, true, false, true, 1, 0xEF),
            new DaliCmdT((int)cg_em_cmd.Start_Identification, "Control Gear:  Emergency:  Start Identification", 0x01, 0xF0, true, false, false, true, 1, 0xF0),
            new DaliCmdT((int)cg_em_cmd.QueryBattery_ChargeLevel, "Control Gear:  Emergency:  Query Battery Charge", 0x01, 0xF1, true, false, true, false, 1, 0xF1),
            new DaliCmdT((int)cg_em_cmd.QueryTestTiming, "Control Gear:  Emergency:  Query Test Timing", 0x01, 0xF2, true, true, true, false, 1, 0xF2),
            new DaliCmdT((int)cg_em_cmd.QueryDT_Result, "Control Gear:  Emergency:  Query Duration Test Result", 0x01, 0xF3, true, false, true, false, 1, 0xF3),
            new DaliCmdT((int)cg_em_cmd.QueryLamp_EmergencyTime, "Control Gear:  Emergency:  Query Lamp Emergency Time", 0x01, 0xF4, true, false, true, false, 1, 0xF4),
            new DaliCmdT((int)cg_em_cmd.QueryTotal_OperationTime, "Control Gear:  Emergency:  Query Lamp Total Operation Time", 0x01, 0xF5, true, false, true, false, 1, 0xF5),
            new DaliCmdT((int)cg_em_cmd.QueryEmergency_Level, "Control Gear:  Emergency:  Query Emergency Level", 0x01, 0xF6, true, false, true, false, 1, 0xF6),
            new DaliCmdT((int)cg_em_cmd.QueryEmergency_MinLevel, "Control Gear:  Emergency:  Query Emergency Min Level", 0x01, 0xF7, true, false, true, false, 1, 0xF7),
            new DaliCmdT((int)cg_em_cmd.QueryEmergency_MaxLevel, "Control Gear:  Emergency:  Query Emergency Max Level", 0x01, 0xF8, true, false, true, false, 1, 0xF8),
            new DaliCmdT((int)cg_em_cmd.QueryEmergencyMode, "Control Gear:  Emergency:  Query Emergency Mode", 0x01, 0xFA, true, false, true, false, 1, 0xFA),
            new DaliCmdT((int)cg_em_cmd.QueryFeature, "Control Gear:  Emergency:  Query Features", 0x01, 0xFB, true, false, true, false, 1, 0xFB),
            new DaliCmdT((int)cg_em_cmd.QueryFailureStatus, "Control Gear:  Emergency:  Query Failure Status", 0x01, 0xFC, true, false, true, false, 1, 0xFC),
            new DaliCmdT((int)cg_em_cmd.QueryEmergencyStatus, "Control Gear:  Emergency:  Query Emergency Status", 0x01, 0xFD, true, false, true, false, 1, 0xFD)
        };
    }
}
