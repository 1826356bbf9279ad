/*
 * Sends temperature sensor instance commands to control devices through the inherited
 * WriteToCDInstanceAsync, looking commands up in DaliCdInsTempCmd by their int value.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliCmdCdInstanceTemp : DaliCmdCdInstance
    {
        public DaliCmdCdInstanceTemp(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Blocks in a Nito AsyncContext until WriteToCDInsTempSensorAsync completes, then returns
        /// its answer; value defaults to 0.
        /// </summary>
        public DaliAnswer WriteToCDInsTempSensor(byte busNo, CDAddr addr, CDTempInsCmd cmd, uint value = 0)
        {
            return AsyncContext.Run(async () => await WriteToCDInsTempSensorAsync(busNo, addr, cmd, value));
        }

        public async Task<DaliAnswer> WriteToCDInsTempSensorAsync(byte busNo, CDAddr addr, CDTempInsCmd cmd, uint value = 0)
        {
            return await WriteToCDInstanceAsync(busNo, addr, DaliCdInsTempCmd, (int)cmd, value);
        }

        public static readonly DaliCmdT[] DaliCdInsTempCmd =
        {
        };
    }
}
