namespace System.IO.DaliClient
{
    public class DaliCmdBranelixValue : DaliCmd
    {
        public DaliCmdBranelixValue(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Vendor value [address byte, value type, value0, value1, value2]; bit 0 of the address
        /// byte is forCd. No answer is awaited.
        /// </summary>
        public void WriteToBRANELIXValue(byte busNo, CGAddr addr, BRANELIXValueType valueType, byte value0, byte value1, byte value2, bool forCd)
        {
            byte cmdAddr = forCd ? (byte)0x01 : (byte)0x00;
            GenerateDaliCgAddress(addr, ref cmdAddr);
            SendBranelixValue(busNo, cmdAddr, (byte)valueType, value0, value1, value2);
        }
    }
}
