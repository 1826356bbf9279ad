/*
 * Sends switch-type control gear commands. The async method looks up the command in the static
 * switch table and, for the threshold-store commands only, first loads DTR0 with the value. It
 * then enables the switch device type, builds the gear address and sends the command with the
 * table's answer and repeat flags. The synchronous method blocks the caller on the async one.
 */
using Nito.AsyncEx;
using System.IO.DaliInfo;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    /// <summary>
    /// Builds on the standard control gear command class, whose WriteToCGStandardAsync sends the
    /// DTR0 and enable-device-type frames that come before each switch command.
    /// </summary>
    public class DaliCmdCgSwitch : DaliCmdCgStd
    {
        public DaliCmdCgSwitch(ClientInterface.IDaliTransport transport)
            : base(transport)
        { 
        }

        //CG Switch
        public DaliAnswer WriteToCGSwitch(byte busNo, CGAddr addr, cg_sw_cmd cmd, uint value = 0)
        {
            // AsyncContext.Run blocks the calling thread until the async call finishes, running
            // its continuations on a single-threaded context, and returns the answer it produced.
            return AsyncContext.Run(async () => await WriteToCGSwitchAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCGSwitchAsync(byte busNo, CGAddr addr, cg_sw_cmd cmd, uint value = 0)
        {
            // Reads the address byte, command code, answer flag and repeat flag for cmd from
            // DaliCgSwitchCmd, so a command missing from that table cannot be sent through this
            // method.
            FindCmdDetails(DaliCgSwitchCmd, (int)cmd, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat);
            // This range test depends on the enum order: cg_SetSWUpOn_ms through
            // cg_SetSWErrHoldOffTime_ms must stay adjacent, matching the five "Store DTR As" rows
            // with codes 0xE1 to 0xE5. For every other command, value is not sent.
            if (cmd >= cg_sw_cmd.cg_SetSWUpOn_ms && cmd <= cg_sw_cmd.cg_SetSWErrHoldOffTime_ms)
            {
                // Set DTR0 for some commands
                await WriteToCGStandardAsync(busNo, addr, CGStdCmd.SetDtr0, value);
            }

            // The device type is enabled after DTR0 and just before the switch command, so nothing
            // else is sent between the enable frame and the command it applies to.
            await WriteToCGStandardAsync(busNo, addr, CGStdCmd.EnableDeviceType, (uint)daliDev.DALI_Switch);
            // The table holds 0x01 as the address byte of every row; this call rewrites cmdAddr
            // from addr before the send.
            GenerateDaliCgAddress(addr, ref cmdAddr);
            // needAnswer and needRepeat come unchanged from the table row, so changing a row's
            // flags changes how SendCgCmd handles that command.
            return await SendCgCmd(busNo, cmdAddr, cmdCode, needAnswer, needRepeat);
        }

        /// <summary>
        /// One row per switch command, looked up by the enum value cast to int. Codes 0xE0 to 0xEF
        /// are set and reserved functions, and 0xF0 to 0xFE are queries and reserved functions. In
        /// every row except the test row, the last number repeats the code byte.
        /// </summary>
        public static readonly DaliCmdT[] DaliCgSwitchCmd =
        {
            //Std CG commands
            new DaliCmdT((int)cg_sw_cmd.cg_SetSWRefSysPower, "Control Gear:  Switch:  RefSysPower", 0x01, 0xE0, true, false, false, true, 7, 0xE0),
            new DaliCmdT((int)cg_sw_cmd.cg_SetSWUpOn_ms, "Control Gear:  Switch:  Store DTR As UpOn Threshold", 0x01, 0xE1, true, true, false, true, 7, 0xE1),
            new DaliCmdT((int)cg_sw_cmd.cg_SetSWUpOff_ms, "Control Gear:  Switch:  Store DTR As UpOff Threshold", 0x01, 0xE2, true, true, false, true, 7, 0xE2),
            new DaliCmdT((int)cg_sw_cmd.cg_SetSWDownOn_ms, "Control Gear:  Switch:  Store DTR As DownOn Threshold", 0x01, 0xE3, true, true, false, true, 7, 0xE3),
            new DaliCmdT((int)cg_sw_cmd.cg_SetSWDownOff_ms, "Control Gear:  Switch:  Store DTR As DownOff Threshold", 0x01, 0xE4, true, true, false, true, 7, 0xE4),
            new DaliCmdT((int)cg_sw_cmd.cg_SetSWErrHoldOffTime_ms, "Control Gear:  Switch:  Store DTR As Error HoldOff Time", 0x01, 0xE5, true, true, false, true, 7, 0xE5),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func6, "Control Gear:  Switch:  Reserved Function1", 0x01, 0xE6, true, false, false, false, 7, 0xE6),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func7, "Control Gear:  Switch:  Reserved Function2", 0x01, 0xE7, true, false, false, false, 7, 0xE7),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func8, "Control Gear:  Switch:  Reserved Function3", 0x01, 0xE8, true, false, false, false, 7, 0xE8),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func9, "Control Gear:  Switch:  Reserved Function4", 0x01, 0xE9, true, false, false, false, 7, 0xE9),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func10, "Control Gear:  Switch:  Reserved Function5 ", 0x01, 0xEA, true, false, false, false, 7, 0xEA),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func11, "Control Gear:  Switch:  Reserved Function6 ", 0x01, 0xEB, true, false, false, false, 7, 0xEB),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func12, "Control Gear:  Switch:  Reserved Function7", 0x01, 0xEC, true, false, false, false, 7, 0xEC),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func13, "Control Gear:  Switch:  Reserved Function8", 0x01, 0xED, true, false, false, false, 7, 0xED),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func14, "Control Gear:  Switch:  Reserved Function9", 0x01, 0xEE, true, false, false, false, 7, 0xEE),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func15, "Control Gear:  Switch:  Reserved Function10", 0x01, 0xEF, true, false, false, false, 7, 0xEF),

            new DaliCmdT((int)cg_sw_cmd.cg_SQSWFeatures, "Control Gear:  Switch:  Query Features", 0x01, 0xF0, true, false, true, false, 7, 0xF0),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWStatus, "Control Gear:  Switch:  Query Switch Status", 0x01, 0xF1, true, false, true, false, 7, 0xF1),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWUpOn_ms, "Control Gear:  Switch:  Query UpOn Threshold", 0x01, 0xF2, true, false, true, false, 7, 0xF2),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWUpOff_ms, "Control Gear:  Switch:  Query UpOff Threshold", 0x01, 0xF3, true, false, true, false, 7, 0xF3),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWDownOn_ms, "Control Gear:  Switch:  Query DownOn Threshold", 0x01, 0xF4, true, false, true, false, 7, 0xF4),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWDownOff_ms, "Control Gear:  Switch:  Query DownOff Threshold", 0x01, 0xF5, true, false, true, false, 7, 0xF5),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWErrHoldOffTime_ms, "Control Gear:  Switch:  Query Error HoldOff Time", 0x01, 0xF6, true, false, true, false, 7, 0xF6),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWGearType, "Control Gear:  Switch:  Query GearType", 0x01, 0xF7, true, false, true, false, 7, 0xF7),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func16, "Control Gear:  Switch:  Reserved Function11", 0x01, 0xF8, true, false, false, false, 7, 0xF8),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWRefRunning, "Control Gear:  Switch:  Query RefRunning", 0x01, 0xF9, true, false, true, false, 7, 0xF9),
            new DaliCmdT((int)cg_sw_cmd.cg_SQSWPowerFailed, "Control Gear:  Switch:  Query RefMeasureFailed", 0x01, 0xFA, true, false, true, false, 7, 0xFA),

            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func26, "Control Gear:  Switch:  Reserved Function12", 0x01, 0xFB, true, false, false, false, 7, 0xFB),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func27, "Control Gear:  Switch:  Reserved Function13", 0x01, 0xFC, true, false, false, false, 7, 0xFC),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func28, "Control Gear:  Switch:  Reserved Function14", 0x01, 0xFD, true, false, false, false, 7, 0xFD),
            new DaliCmdT((int)cg_sw_cmd.cg_SW_Func29, "Control Gear:  Switch:  Reserved Function15", 0x01, 0xFE, true, false, false, false, 7, 0xFE),

            //Test commands
            new DaliCmdT((int)cg_sw_cmd.cg_TEST_SQSW_PARAMS, "Control Gear:  Switch:  Query Parameters(Test)", 0x01, 0xFE, true, false, false, false, 7, 0x3EA)
        };

    }
}
