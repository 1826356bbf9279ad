namespace System.IO.DaliClient
{
    /// <summary>
    /// One row of a command table. Addressed rows put the address byte, with CmdAddr's selector bit,
    /// before CmdCode; the other rows are special commands whose first byte is CmdAddr.
    /// </summary>
    public class DaliCmdT
    {
        public readonly int Id;
        public readonly string Text;
        public readonly byte CmdAddr;
        public readonly byte CmdCode;
        public readonly bool Addressed;
        public readonly bool UsesDtr;
        public readonly bool NeedAnswer;
        public readonly bool NeedRepeat;
        public readonly int Timeout;
        public readonly byte DeviceType;
        public readonly int Code;

        public DaliCmdT(int id, string text, byte cmdAddr, byte cmdCode, bool addressed, bool usesDtr, bool needAnswer, bool needRepeat, int timeout)
        {
            Id = id;
            Text = text;
            CmdAddr = cmdAddr;
            CmdCode = cmdCode;
            Addressed = addressed;
            UsesDtr = usesDtr;
            NeedAnswer = needAnswer;
            NeedRepeat = needRepeat;
            Timeout = timeout;
        }

        public DaliCmdT(int id, string text, byte cmdAddr, byte cmdCode, bool addressed, bool usesDtr, bool needAnswer, bool needRepeat, byte deviceType, int code)
            : this(id, text, cmdAddr, cmdCode, addressed, usesDtr, needAnswer, needRepeat, 0)
        {
            DeviceType = deviceType;
            Code = code;
        }
    }
}
