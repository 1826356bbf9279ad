namespace System.IO.DaliClient
{
    public enum DaliCmdType
    {
        StdCmd,
        BRANELIXCmd
    }

    /// <summary>
    /// Identifies one command on one bus: the three echo bytes, the command type and the bus
    /// number (the token id of a received frame).
    /// </summary>
    public class DaliCmdData
    {
        private readonly byte _addr;
        private readonly byte _cmd0;
        private readonly byte _cmd1;
        private readonly DaliCmdType _cmdType;
        private readonly byte _busNo;

        public DaliCmdData(byte addr, byte cmd0, byte cmd1, DaliCmdType cmdType, byte busNo)
        {
            _addr = addr;
            _cmd0 = cmd0;
            _cmd1 = cmd1;
            _cmdType = cmdType;
            _busNo = busNo;
        }

        /// <summary>
        /// A value frame longer than three payload bytes: the address and the value type come from
        /// the payload; the value bytes after them take no part in the match.
        /// </summary>
        public DaliCmdData(byte[] frame, DaliCmdType cmdType, byte tokenId)
            : this(frame[DaliExpect.DaliInfoStartIdx], frame[DaliExpect.DaliInfoStartIdx + 1], 0x00, cmdType, tokenId)
        {
        }

        public override bool Equals(object obj)
        {
            return obj is DaliCmdData other && _addr == other._addr && _cmd0 == other._cmd0 && _cmd1 == other._cmd1
                && _cmdType == other._cmdType && _busNo == other._busNo;
        }

        public override int GetHashCode()
        {
            return ((_addr << 24) | (_cmd0 << 16) | (_cmd1 << 8) | _busNo) ^ (int)_cmdType;
        }
    }
}
