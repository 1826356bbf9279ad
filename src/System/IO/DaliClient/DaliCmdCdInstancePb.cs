/*
 * Sends push-button instance commands to control devices. Each call passes the static
 * DaliCdInsPbCmd table and the enum value cast to int to WriteToCDInstanceAsync, which it inherits
 * from DaliCmdCdInstance. The synchronous method only blocks on the asynchronous one, so both send
 * the same frames.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCdInstancePb : DaliCmdCdInstance
    {
        public DaliCmdCdInstancePb(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Blocks the calling thread inside a Nito AsyncContext until the asynchronous send
        /// finishes, then returns its DaliAnswer.
        /// </summary>
        public DaliAnswer WriteToCDInsPushButton(byte busNo, CDAddr addr, CDPbInsCmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCDInsPushButtonAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCDInsPushButtonAsync(byte busNo, CDAddr addr, CDPbInsCmd cmd, uint value = 0)
        {
            // The enum is cast to int because each row's first field holds the same int value.
            // value defaults to 0 when the command takes none.
            return await WriteToCDInstanceAsync(busNo, addr, DaliCdInsPbCmd, (int)cmd, value);
        }

        /// <summary>
        /// All ten rows share first byte 0x01. The four Set rows and the six Query rows carry
        /// different flag patterns, and their codes leave a gap between 0x03 and 0x0A.
        /// </summary>
        public static readonly DaliCmdT[] DaliCdInsPbCmd =
        {
            new DaliCmdT((int)CDPbInsCmd.Set_Short_Timer, "Control Device:  Push Button:  Set Short Timer", 0x01, 0x00, true, true, false, true, 1000),
            new DaliCmdT((int)CDPbInsCmd.Set_Double_Timer, "Control Device:  Push Button:  Set Double Timer", 0x01, 0x01, true, true, false, true, 1000),
            new DaliCmdT((int)CDPbInsCmd.Set_Repeat_Timer, "Control Device:  Push Button:  Set Repeat Timer", 0x01, 0x02, true, true, false, true, 1000),
            new DaliCmdT((int)CDPbInsCmd.Set_Stuck_Timer, "Control Device:  Push Button:  Set Stuck Timer", 0x01, 0x03, true, true, false, true, 1000),
            new DaliCmdT((int)CDPbInsCmd.Query_Short_Timer, "Control Device:  Push Button:  Query Short Timer", 0x01, 0x0A, true, false, true, false, 1000),
            new DaliCmdT((int)CDPbInsCmd.Query_Short_Timer_Min, "Control Device:  Push Button:  Query Short Timer Min", 0x01, 0x0B, true, false, true, false, 1000),
            new DaliCmdT((int)CDPbInsCmd.Query_Double_Timer, "Control Device:  Push Button:  Query Double Timer", 0x01, 0x0C, true, false, true, false, 1000),
            new DaliCmdT((int)CDPbInsCmd.Query_Double_Timer_Min, "Control Device:  Push Button:  Query Double Timer Min", 0x01, 0x0D, true, false, true, false, 1000),
            new DaliCmdT((int)CDPbInsCmd.Query_Repeat_Timer, "Control Device:  Push Button:  Query Repeat Timer", 0x01, 0x0E, true, false, true, false, 1000),
            new DaliCmdT((int)CDPbInsCmd.Query_Stuck_Timer, "Control Device:  Push Button:  Query Stuck Timer", 0x01, 0x0F, true, false, true, false, 1000)
        };
    }
}
