/*
 * Sends commands to the bus controller itself rather than to a gear address. The async method
 * looks up the command in DaliControlCmd and passes its address byte, code, the caller's value and
 * the answer flag to SendControl. The synchronous method blocks on the async one through
 * AsyncContext.
 */
using Nito.AsyncEx;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    /// <summary>
    /// Gets FindCmdDetails and SendControl from DaliCmd.
    /// </summary>
    public class DaliCmdControl : DaliCmd
    {
        public DaliCmdControl(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        public DaliAnswer WriteToControl(byte busNo, ControlCmd cmd, uint value = 0)
        {
            // Blocks the caller until the async send completes and returns its answer.
            return AsyncContext.Run(async () => await WriteToControlAsync(busNo, cmd, value));
        }

        public async Task<DaliAnswer> WriteToControlAsync(byte busNo, ControlCmd cmd, uint value = 0)
        {
            // The table's repeat flag is thrown away, so this path never sends a control command
            // twice.
            FindCmdDetails(DaliControlCmd, (int)cmd, out byte cmdAddr, out byte cmdCode, out bool needAnswer, out _);
            // Unlike the switch commands, value is not loaded into DTR0 first; it goes straight to
            // SendControl along with the looked-up bytes.
            return await SendControl(busNo, cmdAddr, cmdCode, value, needAnswer);
        }

        /// <summary>
        /// Rows carry address byte 0x01, a control code, and 1000 as the last number. Standard
        /// control codes run from 0x00 to 0x0B, and extended ones from 0xF1 to 0xFF.
        /// DaliKnxTransportBase recognises addressing start by codes 0 and 1, and addressing stop
        /// by code 2, each after a 0x01 byte. Renumbering those three rows would stop the KNX
        /// transport from starting or stopping its addressing poller.
        /// </summary>
        public static readonly DaliCmdT[] DaliControlCmd =
        {
            new DaliCmdT((int)ControlCmd.cc_DALI_StartAddressingWithNewInit, "Control: Start Addressing With New Init", 0x01, 0x00, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_StartAddressing, "Control: Start Addressing ", 0x01, 0x01, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_StopAddressing, "Control: Stop Addressing", 0x01, 0x02, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_ResetDALi, "Control: Reset DALI", 0x01, 0x03, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_QVersion, "Control: Query Version", 0x01, 0x04, false, false, true, false, 1000),

            new DaliCmdT((int)ControlCmd.cc_DALI_QBusStatus, "Control: Query Bus Status", 0x01, 0x08, false, false, true, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_QPBGroupAddress, "Control: Query PB Group Address", 0x01, 0x0B, false, false, true, false, 1000),

            new DaliCmdT((int)ControlCmd.cc_DALI_EXQueryTime, "Control: Extend Dali Query Time", 0x01, 0xF1, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXMassSetEEValue, "Control: Mass Set EEprom Value", 0x01, 0xF2, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXSetEEValue, "Control: Set EEprom Value", 0x01, 0xF3, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXReadEEValue, "Control: Read EEprom Value", 0x01, 0xF4, false, false, true, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXResetUploadFrames, "Control: Reset Upload Frames", 0x01, 0xF5, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXReadUploadFrames, "Control: Read Upload Frames", 0x01, 0xF6, false, false, true, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXRemoteReadStart, "Control: Remote Read Start", 0x01, 0xF7, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXRemoteReadStop, "Control: Remote Read Stop", 0x01, 0xF8, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXSendOneByteAnswer, "Control: Send OneByte Answer", 0x01, 0xF9, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXSendThreeBytesAnswer, "Control: Send ThreeBytes Answer", 0x01, 0xFA, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXStartDownloadDevInfo, "Control: Start Download Dev Info", 0x01, 0xFB, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXDownloadDevBaseInfo, "Control: Download Dev Base Info", 0x01, 0xFC, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXDownloadDevGroupInfo, "Control: Download Dev Group Info", 0x01, 0xFD, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXFinishDownloadDevInfo, "Control: Finish Download Dev Info", 0x01, 0xFE, false, false, false, false, 1000),
            new DaliCmdT((int)ControlCmd.cc_DALI_EXResetBusLockStatus, "Control: Reset Bus Lock Status", 0x01, 0xFF, false, false, false, false, 1000),
            
        };
    }
}
