/*
 * Sends colour-control extended commands to control gear. A call loads the data transfer registers
 * through the inherited standard-command path, sends Enable Device Type for colour control, and
 * then sends the addressed command from its table row.
 */
using Nito.AsyncEx;
using System.IO.DaliInfo;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCgColorLight : DaliCmdCgStd
    {
        public DaliCmdCgColorLight(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        public DaliAnswer WriteToCGColorLight(byte busNo, CGAddr addr, cg_cr_cmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCGColorLightAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCGColorLightAsync(byte busNo, CGAddr addr, cg_cr_cmd cmd, uint value = 0)
        {
            FindCmdDetails(DaliCgColorLightCmd, (int)cmd, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out bool needRepeat);
            // The row is looked up a second time for its DTR flag. The three colour rows that take
            // a value are all flagged, QueryColorValue included, so its value reaches DTR0 before
            // the query is sent.
            if (FindCmd(DaliCgColorLightCmd, (int)cmd).UsesDtr)
            {
                await WriteToCGStandardAsync(busNo, addr, CGStdCmd.SetDtr0, value);
            }

            // The colour temperature (mirek) takes DTR1:DTR0, the RGB levels DTR0 to DTR2, value
            // least significant byte first.
            if (cmd == cg_cr_cmd.SetTemporaryColorTemperature || cmd == cg_cr_cmd.SetTemporaryRgbDimLevel)
            {
                // Each Set DTR call sends only the low byte of what it gets. A mirek value of 370
                // (0x0172) therefore puts 0x72 in DTR0 and 0x01 in DTR1. An RGB value of
                // 0x00FF8040 gives DTR0 0x40, DTR1 0x80 and DTR2 0xFF.
                await WriteToCGStandardAsync(busNo, addr, CGStdCmd.SetDtr1, value >> 8);
            }

            if (cmd == cg_cr_cmd.SetTemporaryRgbDimLevel)
            {
                await WriteToCGStandardAsync(busNo, addr, CGStdCmd.SetDtr2, value >> 16);
            }

            // This has to be the last frame before the command, because DALI control gear acts on
            // an extended command only when Enable Device Type comes immediately before it. The
            // answers of these setup frames are dropped.
            await WriteToCGStandardAsync(busNo, addr, CGStdCmd.EnableDeviceType, (uint)daliDev.DALI_ColorControl);
            GenerateDaliCgAddress(addr, ref cmdAddr);
            return await SendCgCmd(busNo, cmdAddr, cmdCode, needAnswer, needRepeat);
        }

        public static readonly DaliCmdT[] DaliCgColorLightCmd =
        {
            new DaliCmdT((int)cg_cr_cmd.Activate, "Control Gear:  Colour:  Activate", 0x01, 0xE2, true, false, false, false, 8, 0xE2),
            new DaliCmdT((int)cg_cr_cmd.SetTemporaryColorTemperature, "Control Gear:  Colour:  Set Temporary Colour Temperature", 0x01, 0xE7, true, true, false, false, 8, 0xE7),
            new DaliCmdT((int)cg_cr_cmd.SetTemporaryRgbDimLevel, "Control Gear:  Colour:  Set Temporary RGB Dimlevel", 0x01, 0xEB, true, true, false, false, 8, 0xEB),
            new DaliCmdT((int)cg_cr_cmd.QueryColorStatus, "Control Gear:  Colour:  Query Colour Status", 0x01, 0xF8, true, false, true, false, 8, 0xF8),
            new DaliCmdT((int)cg_cr_cmd.QueryColorTypeFeatures, "Control Gear:  Colour:  Query Colour Type Features", 0x01, 0xF9, true, false, true, false, 8, 0xF9),
            new DaliCmdT((int)cg_cr_cmd.QueryColorValue, "Control Gear:  Colour:  Query Colour Value", 0x01, 0xFA, true, true, true, false, 8, 0xFA)
        };
    }
}
