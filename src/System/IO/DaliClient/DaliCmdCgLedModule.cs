/*
 * Sends LED-module extended commands to control gear in the same order as the other device-type
 * classes: an optional Set DTR0 with value, then Enable Device Type for LED modules, then the
 * addressed command from DaliCgLedModuleCmd. The first two steps reuse the inherited
 * standard-command path, and their answers are dropped.
 */
using Nito.AsyncEx;
using System.IO.DaliInfo;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCgLedModule : DaliCmdCgStd
    {
        public DaliCmdCgLedModule(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        public DaliAnswer WriteToCGLedModule(byte busNo, CGAddr addr, cg_lm_cmd cmd, uint value = 0)
        {
            // Blocks the calling thread until all frames of the sequence have been sent.
            return AsyncContext.Run(async () => await WriteToCGLedModuleAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCGLedModuleAsync(byte busNo, CGAddr addr, cg_lm_cmd cmd, uint value = 0)
        {
            FindCmdDetails(DaliCgLedModuleCmd, (int)cmd, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat);
            // Only Select_Dim_Curve and Store_DTR_As_Fast_Fade_Time are flagged for DTR. Every
            // query and both current-protector commands ignore value.
            if (FindCmd(DaliCgLedModuleCmd, (int)cmd).UsesDtr)
            {
                // The standard path casts value to a byte, so only its low 8 bits reach DTR0.
                await WriteToCGStandardAsync(busNo, addr, CGStdCmd.SetDtr0, value);
            }

            // Kept between the DTR write and the command, because the gear applies an extended
            // command only right after Enable Device Type.
            await WriteToCGStandardAsync(busNo, addr, CGStdCmd.EnableDeviceType, (uint)daliDev.DALI_LedModule);
            GenerateDaliCgAddress(addr, ref cmdAddr);
            return await SendCgCmd(busNo, cmdAddr, cmdCode, needAnswer, needRepeat);
        }

        /// <summary>
        /// Rows are matched by the cg_lm_cmd value. The opcodes run from 0xE1 to 0xFE with gaps,
        /// and only the Query rows have the third flag set.
        /// </summary>
        public static readonly DaliCmdT[] DaliCgLedModuleCmd =
        {
            new DaliCmdT((int)cg_lm_cmd.Enable_Current_Protector, "Control Gear:  Led Module:  Enable Current Protector", 0x01, 0xE1, true, false, false, true, 6, 0xE1),
            new DaliCmdT((int)cg_lm_cmd.Disable_Current_Protector, "Control Gear:  Led Module:  Disable Current Protector", 0x01, 0xE2, true, false, false, true, 6, 0xE2),
            new DaliCmdT((int)cg_lm_cmd.Select_Dim_Curve, "Control Gear:  Led Module:  Select Dimming Curve", 0x01, 0xE3, true, true, false, true, 6, 0xE3),
            new DaliCmdT((int)cg_lm_cmd.Store_DTR_As_Fast_Fade_Time, "Control Gear:  Led Module:  Store DTR As Fast Fade Time", 0x01, 0xE4, true, true, false, true, 6, 0xE4),
            new DaliCmdT((int)cg_lm_cmd.QueryGearType, "Control Gear:  Led Module:  Query Gear Type", 0x01, 0xED, true, false, true, false, 6, 0xED),
            new DaliCmdT((int)cg_lm_cmd.QueryDimCurve, "Control Gear:  Led Module:  Query Dimming Curve", 0x01, 0xEE, true, false, true, false, 6, 0xEE),
            new DaliCmdT((int)cg_lm_cmd.QueryFeatures, "Control Gear:  Led Module:  Query Features", 0x01, 0xF0, true, false, true, false, 6, 0xF0),
            new DaliCmdT((int)cg_lm_cmd.QueryRefRunning, "Control Gear:  Led Module:  Query Reference Running", 0x01, 0xF9, true, false, true, false, 6, 0xF9),
            new DaliCmdT((int)cg_lm_cmd.QueryCurrentProtectorEnable, "Control Gear:  Led Module:  Query Current Protector Enabled", 0x01, 0xFB, true, false, true, false, 6, 0xFB),
            new DaliCmdT((int)cg_lm_cmd.QueryFastFadeTime, "Control Gear:  Led Module:  Query Fast Fade Time", 0x01, 0xFD, true, false, true, false, 6, 0xFD),
            new DaliCmdT((int)cg_lm_cmd.QueryMinFastFadeTime, "Control Gear:  Led Module:  Query Min Fast Fade Time", 0x01, 0xFE, true, false, true, false, 6, 0xFE)
        };
    }
}
