/*
 * Sends converter extended commands to control gear and awaits them in order: an optional Set DTR0
 * with the value, then Enable Device Type for the converter, then the addressed command built from
 * the table row. The DTR and enable steps reuse the inherited WriteToCGStandardAsync, and only the
 * final command's answer is returned.
 */
using Nito.AsyncEx;
using System.IO.DaliInfo;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCgConvertor : DaliCmdCgStd
    {
        public DaliCmdCgConvertor(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Blocks in a Nito AsyncContext until every frame of the sequence has been sent.
        /// </summary>
        public DaliAnswer WriteToCGConvertor(byte busNo, CGAddr addr, cg_dc_cmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCGConvertorAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCGConvertorAsync(byte busNo, CGAddr addr, cg_dc_cmd cmd, uint value = 0)
        {
            FindCmdDetails(DaliCgConvertorCmd, (int)cmd, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat);
            // Only the store and select rows are flagged for DTR; every other command ignores
            // value. Set DTR0 sends just the low byte, so 300 arrives as 44.
            if (FindCmd(DaliCgConvertorCmd, (int)cmd).UsesDtr)
            {
                await WriteToCGStandardAsync(busNo, addr, CGStdCmd.SetDtr0, value);
            }

            // Sent after the DTR write and directly before the command, so no frame comes between
            // the enable and the command it applies to.
            await WriteToCGStandardAsync(busNo, addr, CGStdCmd.EnableDeviceType, (uint)daliDev.DALI_Converter);
            GenerateDaliCgAddress(addr, ref cmdAddr);
            return await SendCgCmd(busNo, cmdAddr, cmdCode, needAnswer, needRepeat);
        }

        /// <summary>
        /// Rows are matched by the cg_dc_cmd value, not by position. The four set rows share one
        /// flag pattern, and the four queries are the rows with the third flag set.
        /// </summary>
        public static readonly DaliCmdT[] DaliCgConvertorCmd =
        {
            new DaliCmdT((int)cg_dc_cmd.Set_Output_Range_TO_1_10V, "Control Gear:  Convertor:  Set Output Range 1-10V", 0x01, 0xE0, true, false, false, true, 5, 0xE0),
            new DaliCmdT((int)cg_dc_cmd.Set_Output_Range_TO_0_10V, "Control Gear:  Convertor:  Set Output Range 0-10V", 0x01, 0xE1, true, false, false, true, 5, 0xE1),
            new DaliCmdT((int)cg_dc_cmd.Store_DTR_As_PhysMinLev, "Control Gear:  Convertor:  Store DTR As Physical Minimum", 0x01, 0xE4, true, true, false, true, 5, 0xE4),
            new DaliCmdT((int)cg_dc_cmd.Select_DimCurve, "Control Gear:  Convertor:  Select Dimming Curve", 0x01, 0xE5, true, true, false, true, 5, 0xE5),
            new DaliCmdT((int)cg_dc_cmd.QueryDimCurve, "Control Gear:  Convertor:  Query Dimming Curve", 0x01, 0xEE, true, false, true, false, 5, 0xEE),
            new DaliCmdT((int)cg_dc_cmd.QueryOutput_Level, "Control Gear:  Convertor:  Query Output Level", 0x01, 0xEF, true, false, true, false, 5, 0xEF),
            new DaliCmdT((int)cg_dc_cmd.QueryFeature, "Control Gear:  Convertor:  Query Features", 0x01, 0xF0, true, false, true, false, 5, 0xF0),
            new DaliCmdT((int)cg_dc_cmd.QueryConverter_Status, "Control Gear:  Convertor:  Query Status", 0x01, 0xF2, true, false, true, false, 5, 0xF2)
        };
    }
}
