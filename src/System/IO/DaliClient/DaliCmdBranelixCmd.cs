using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdBranelixCmd : DaliCmd
    {
        public DaliCmdBranelixCmd(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        public DaliAnswer WriteToBRANELIXCmd(byte busNo, CGAddr addr, BRANELIXCmd cmd, bool forCd)
        {
            return AsyncContext.Run(async () => await WriteToBRANELIXCmdAsync(busNo, addr, cmd, forCd));
        }

        /// <summary>
        /// Vendor command [address byte, cmd, 0xFF]; bit 0 of the address byte is forCd. Only the
        /// query commands wait for an answer.
        /// </summary>
        public async Task<DaliAnswer> WriteToBRANELIXCmdAsync(byte busNo, CGAddr addr, BRANELIXCmd cmd, bool forCd)
        {
            byte cmdAddr = forCd ? (byte)0x01 : (byte)0x00;
            GenerateDaliCgAddress(addr, ref cmdAddr);
            return await SendBranelixCmd(busNo, cmdAddr, (byte)cmd, IsQuery(cmd));
        }

        /// <summary>
        /// Parameters 40 to 47 are read as 40 + i, on the codes of BRANELIX_Lock to BRANELIX_Scene_3.
        /// </summary>
        private static bool IsQuery(BRANELIXCmd cmd)
        {
            return (cmd >= BRANELIXCmd.BRANELIX_Query_Lux_Sensor && cmd <= BRANELIXCmd.BRANELIX_Query_Parameter_40 + 7)
                || (cmd >= BRANELIXCmd.BRANELIX_Query_Device_Type && cmd <= BRANELIXCmd.BRANELIX_Query_Hardware_Version)
                || (cmd >= BRANELIXCmd.BRANELIX_Query_Parameter_48 && cmd <= BRANELIXCmd.BRANELIX_Query_Parameter_64 + 7);
        }
    }
}
