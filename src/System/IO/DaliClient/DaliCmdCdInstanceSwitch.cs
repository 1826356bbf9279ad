/*
 * Sends switch instance commands to control devices through the inherited WriteToCDInstanceAsync,
 * looking commands up in DaliCdInsSwitchCmd by their int value.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCdInstanceSwitch : DaliCmdCdInstance
    {
        public DaliCmdCdInstanceSwitch(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Blocks in a Nito AsyncContext until WriteToCDInsSwitchAsync completes, then returns its
        /// answer; value defaults to 0.
        /// </summary>
        public DaliAnswer WriteToCDInsSwitch(byte busNo, CDAddr addr, CDSwInsCmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCDInsSwitchAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCDInsSwitchAsync(byte busNo, CDAddr addr, CDSwInsCmd cmd, uint value = 0)
        {
            return await WriteToCDInstanceAsync(busNo, addr, DaliCdInsSwitchCmd, (int)cmd, value);
        }

        public static readonly DaliCmdT[] DaliCdInsSwitchCmd =
        {
        };
    }
}
