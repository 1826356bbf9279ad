/*
 * Waits for frames from the transport that match a command just sent. Each waiter holds a
 * CancellationTokenSource and an expected DaliCmdData. A subclass subscribes a handler to
 * Transport.MessageReceived, parses each ten-byte frame, builds a DaliCmdData from its echo bytes
 * and passes it to CheckCommand. A match cancels the Task.Delay that Expect is awaiting. If the
 * delay runs out instead, a timeout exception is recorded. The answer waiters copy the payload and
 * turn it into a DaliAnswer, while the command waiters count one or two echoes. Recorded
 * exceptions are thrown only when DaliSettingProperty.DaliExceptionIgnore is false.
 */
using System.Threading;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    
    /// <summary>
    /// Process-wide static flags, shared by every waiter and every transport.
    /// </summary>
    public static class DaliSettingProperty
    {
        public static bool DaliExceptionIgnore = true;  /*用于屏蔽超时和重启异常抛出*/
        public static bool DaliTransmittedConfirmIgnore = true; /*用于丢失cmd transmitted confirmed 信息的情况*/
    }
    public class DaliTimeoutException : Exception
    {
        public DaliTimeoutException(string message)
            : base(message)
        {
        }
    }

    public class DaliUnexpectedFrameException : Exception
    {
        public DaliUnexpectedFrameException(string message)
            : base(message)
        {
        }
    }

    public class DaliTransportException : Exception
    {
    }

    /// <summary>
    /// Thrown by both Expect methods when the transport is not connected, before any wait begins;
    /// DaliExceptionIgnore does not suppress it.
    /// </summary>
    public class DaliClientUnlinkException : Exception
    {
    }

    /// <summary>
    /// Frame layout used by every handler: the low nibble of buffer[0] is the frame type and its
    /// high nibble is the token id. The high nibble of buffer[1] is the data type and its low three
    /// bits are the data length. Data starts at index 2.
    /// </summary>
    public class DaliExpect
    {
        public static readonly byte DaliInfoStartIdx = 2;
        protected readonly ClientInterface.IDaliTransport Transport;
        protected readonly CancellationTokenSource Cts;
        /// <summary>
        /// The token source is created once per instance and never replaced, so once a match has
        /// cancelled it, a later Expect on the same instance finds the token already cancelled and
        /// returns at once.
        /// </summary>
        protected readonly CancellationToken Token;
        /// <summary>
        /// Set by Expect before the handler is registered; every incoming frame is compared against
        /// it with Equals.
        /// </summary>
        protected DaliCmdData CmdData;

        /// <summary>
        /// Set by a timeout or by an unexpected frame, and rethrown at the end of Expect only when
        /// exceptions are not ignored.
        /// </summary>
        protected Exception Exception;

        public DaliExpect(ClientInterface.IDaliTransport transport)
        {
            Cts = new CancellationTokenSource();
            Token = Cts.Token;
            Transport = transport;
        }

        /// <summary>
        /// The stated data length must fit after the two header bytes. For example, a length of 7
        /// needs at least 9 bytes. A ten-byte frame holds 8 data bytes, and the three-bit length
        /// field is at most 7.
        /// </summary>
        public static bool ValidDataLen(byte[] buffer)
        {
            if (GetDataLen(buffer) > buffer.Length - DaliInfoStartIdx)
                return false;
            return true;
        }

        /// <summary>
        /// Returns 0xFF for a buffer shorter than two bytes, which is not one of the data types the
        /// handlers accept.
        /// </summary>
        public static byte GetDataType(byte[] buffer)
        {
            if (buffer.Length < DaliInfoStartIdx) 
                return 0xFF;

            return (byte)(buffer[1] >> 4);
        }

        /// <summary>
        /// Returns 0 for a buffer shorter than two bytes, and a value from 0 to 7 otherwise.
        /// </summary>
        public static byte GetDataLen(byte[] buffer)
        {
            if (buffer.Length < DaliInfoStartIdx)
                return 0;
            return (byte)(buffer[1] & 0x07);
        }

        /// <summary>
        /// Only frames of exactly ten bytes are accepted; null and other lengths are rejected.
        /// </summary>
        public static bool IsFrameValid(byte[] buffer)
        {
            if (buffer == null || buffer.Length != 10)
                return false;
            if (!ValidDataLen(buffer))
                return false;
            return true;
        }

        /// <summary>
        /// A timeout of zero or less means the transport's own TimeOut, in milliseconds.
        /// </summary>
        protected int GetTimeout(int timeout)
        {
            return timeout > 0 ? timeout : Transport.TimeOut;
        }
    }

    public class DaliExpectAnswer : DaliExpect
    {
        /// <summary>
        /// Stays null until a matching frame arrives; Expect returns an empty DaliAnswer while it
        /// is null.
        /// </summary>
        private byte[] _answer;

        protected DaliExpectAnswer(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        protected virtual void RegisterMessageHandler()
        {
        }

        protected virtual void UnRegisterMessageHandler()
        {
        }

        protected virtual DaliAnswer GenerateAnswer(byte[] data)
        {
            return new DaliAnswer();
        }

        /// <summary>
        /// Frames that do not match are ignored here, unlike DaliExpectCmd in exclusive mode. The
        /// payload is copied and stored before Cancel, so Expect finds it once the delay is
        /// cancelled.
        /// </summary>
        protected void CheckCommand(DaliCmdData cmdData, byte[] answerData)
        {
            if (cmdData.Equals(CmdData))
            {
                _answer = new byte[answerData.Length];
                Array.Copy(answerData, _answer, answerData.Length);
                Cts.Cancel();
            }
        }

        /// <summary>
        /// The answer arrives through the handler on the transport's thread while this method
        /// waits, so register, wait and unregister must stay in this order around the delay.
        /// </summary>
        public async Task<DaliAnswer> Expect(DaliCmdData cmdData, int timeout = 0)
        {
            if (!Transport.IsConnected())
                throw new DaliClientUnlinkException();

            CmdData = cmdData;

            try
            {
                // The handler is registered after CmdData is set, so a frame that arrives at once
                // is compared against the right command. Registering inside the try lets the
                // finally block always remove it.
                RegisterMessageHandler();
                // The delay ends either when the timeout runs out or when CheckCommand cancels the
                // token; cancellation arrives as OperationCanceledException and is swallowed
                // below.
                await Task.Delay(TimeSpan.FromMilliseconds(GetTimeout(timeout)), Token);
                // Reached only when the full timeout passed without a matching frame.
                Exception = new DaliTimeoutException("Wait Answer" + GetTimeout(timeout) + "msTimeout");
            }
            catch (OperationCanceledException)
            {
            }
            catch (AggregateException)
            {
            }
            finally
            {
                UnRegisterMessageHandler();
            }

            // When the flag ignores the exception, execution falls through and the result depends
            // on whether an answer was stored.
            if (Exception != null)
            {
                if (!DaliSettingProperty.DaliExceptionIgnore)
                    throw Exception;
            }

            // With exceptions ignored and no frame matched, the answer reads as not received.
            return _answer == null ? new DaliAnswer() : GenerateAnswer(_answer);
        }
    }

    public class DaliExpectAnswerForCmd : DaliExpectAnswer
    {
        public DaliExpectAnswerForCmd(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Accepts answer frames: frame type 0x2, data type 0x07 for standard commands or 0x08 for
        /// BRANELIX commands. The last three data bytes echo the address, command address and
        /// command; the bytes before them are the answer. For a data length of 5, the echo is
        /// buffer[4], buffer[5] and buffer[6], and the answer is buffer[2] and buffer[3].
        /// </summary>
        private void HandleFrameReceived(byte[] buffer)
        {
            var frameType = (byte)(buffer[0] & 0xF);
            var tokenId = (byte)(buffer[0] >> 4);

            if (!IsFrameValid(buffer))
                return;
            // An answer carries its type byte before the three echo bytes.
            if (GetDataLen(buffer) < 4)
                return;
            if (frameType != 0x2)
                return;
            if (GetDataType(buffer)!=0x07 && GetDataType(buffer) != 0x08)
                return;

            DaliCmdData cmdData;
            // The echo is indexed from the end of the data, so it is found whatever the answer
            // length.
            var address = buffer[DaliInfoStartIdx + GetDataLen(buffer) - 3];
            var cmdAddr = buffer[DaliInfoStartIdx + GetDataLen(buffer) - 2];
            var command = buffer[DaliInfoStartIdx + GetDataLen(buffer) - 1];
            if (GetDataType(buffer) == 0x08)
                cmdData = new DaliCmdData(address, cmdAddr, command, DaliCmdType.BRANELIXCmd, tokenId);
            else
                cmdData = new DaliCmdData(address, cmdAddr, command, DaliCmdType.StdCmd, tokenId);

            //answer
            
            var answerData = new byte[GetDataLen(buffer) - 3];
            Array.Copy(buffer, DaliInfoStartIdx, answerData, 0, GetDataLen(buffer) - 3);

            // The token id from buffer[0] is part of the key, so an echo of the same command with
            // a different token does not match.
            CheckCommand(cmdData, answerData);
        }

        protected override void RegisterMessageHandler()
        {
            Transport.MessageReceived += HandleFrameReceived;
        }

        protected override void UnRegisterMessageHandler()
        {
            Transport.MessageReceived -= HandleFrameReceived;
        }

        protected override DaliAnswer GenerateAnswer(byte[] data)
        {
            var answer = new DaliAnswer();
            // The first answer byte is the answer type and the rest are data; the handler passes
            // only answers that hold the type byte.
            answer.AnswerType = (DaliAnswerType)data[0];
            // With a two-byte answer such as type 0x01 followed by 0x2A, AnswerData becomes the
            // single byte 0x2A.
            var answerData = new byte[data.Length - 1];
            //data[0]表示应答类型，通过去掉第一个字节即为应答数据
            Array.Copy(data, 1, answerData, 0, data.Length-1);
            answer.AnswerData = answerData;

            return answer;
        }
    }

    public class DaliExpectAnswerForControl : DaliExpectAnswer
    {
        public DaliExpectAnswerForControl(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        /// <summary>
        /// Accepts controller answer frames: frame type 0x4 with bit 7 of buffer[1] clear.
        /// buffer[2] and buffer[3] echo the address and control code, and the rest of the data is
        /// the answer. For example, a data length of 3 gives a one-byte answer, buffer[4].
        /// </summary>
        private void HandleFrameReceived(byte[] buffer)
        {           
            var frameType = (byte)(buffer[0] & 0xF);
            var tokenId = (byte)(buffer[0] >> 4);

            if (!IsFrameValid(buffer))
                return;
            if (GetDataLen(buffer) < 3)
                return;
            if (frameType != 0x4)
                return;
            if ((buffer[1] & 0x80) != 0) //不满足抢占dali bus被拒绝的条件
                return;

            //answer
            var answerData = new byte[GetDataLen(buffer) - 2];
            Array.Copy(buffer, DaliInfoStartIdx + 2, answerData, 0, GetDataLen(buffer) - 2);

            // The command byte is fixed at 0 and the type at StdCmd, so the caller's expected
            // DaliCmdData must use those values to match.
            var cmdData = new DaliCmdData(buffer[2], buffer[3], 0, DaliCmdType.StdCmd, tokenId);

            CheckCommand(cmdData, answerData);
        }

        protected override void RegisterMessageHandler()
        {
            Transport.MessageReceived += HandleFrameReceived;
        }

        protected override void UnRegisterMessageHandler()
        {
            Transport.MessageReceived -= HandleFrameReceived;
        }

        /// <summary>
        /// Every answer byte is kept, and the type is always reported as a normal received answer.
        /// </summary>
        protected override DaliAnswer GenerateAnswer(byte[] data)
        {
            var answer = new DaliAnswer();
            answer.AnswerType = DaliAnswerType.Answer_Received_Normal;
            var answerData = new byte[data.Length];
            Array.Copy(data, 0, answerData, 0, data.Length);
            answer.AnswerData = answerData;

            return answer;
        }
    }

    /// <summary>
    /// Waits until the expected command has been echoed a set number of times, optionally failing
    /// as soon as a different echo arrives.
    /// </summary>
    public class DaliExpectCmd : DaliExpect
    {
        /// <summary>
        /// When true, any non-matching command that reaches CheckCommand ends the wait with a
        /// DaliUnexpectedFrameException. Frames dropped by the handler's filters never count.
        /// </summary>
        private readonly bool _exclusiveCheck;
        private int _checkCount = 1;

        protected DaliExpectCmd(ClientInterface.IDaliTransport transport, bool exclusiveCheck)
            : base(transport)
        {
            _exclusiveCheck = exclusiveCheck;
        }

        protected virtual void RegisterMessageHandler()
        {
        }

        protected virtual void UnRegisterMessageHandler()
        {
        }

        /// <summary>
        /// Example: for a repeated command Expect sets the count to 2; the first match lowers it to
        /// 1, and the second lowers it to 0 and ends the wait.
        /// </summary>
        protected void CheckCommand(DaliCmdData cmdData)
        {
            if (cmdData.Equals(CmdData))
            {
                _checkCount--;
                if (_checkCount == 0)
                    Cts.Cancel();
            }
            else if (_exclusiveCheck)
            {
                Exception = new DaliUnexpectedFrameException("Another Frame Arrived Before Expected Frame");
                Cts.Cancel();
            }
        }

        /// <summary>
        /// The count is reset on every call so that an earlier wait's leftover count does not carry
        /// over.
        /// </summary>
        protected async Task Expect(DaliCmdData cmdData, int checkCount, int timeout = 0, string display = "")
        {
            if (!Transport.IsConnected())
                throw new DaliClientUnlinkException();

            CmdData = cmdData;
            _checkCount = checkCount;

            try
            {
                RegisterMessageHandler();
                await Task.Delay(TimeSpan.FromMilliseconds(GetTimeout(timeout)), Token);

                // Reached only if the delay ran out, meaning fewer than checkCount matches arrived
                // within the timeout.
                Exception = new DaliTimeoutException("Wait" + display + GetTimeout(timeout) + "msTimeout");
            }
            catch (OperationCanceledException)
            {
            }
            catch (AggregateException)
            {
            }
            finally
            {
                UnRegisterMessageHandler();
            }

            if (Exception != null)
            {
                if (!DaliSettingProperty.DaliExceptionIgnore)
                    throw Exception;
            }
        }
    }

    public class DaliExpectCmdReceived : DaliExpectCmd
    {
        public DaliExpectCmdReceived(ClientInterface.IDaliTransport transport, bool exclusiveCheck)
            : base(transport, exclusiveCheck)
        {
        }

        /// <summary>
        /// Accepts received-echo frames of type 0x2: data type 0x05 for standard commands or 0x03
        /// for BRANELIX commands. A BRANELIX echo longer than three bytes is passed to DaliCmdData
        /// whole. Otherwise address, command address and command are taken from buffer[2],
        /// buffer[3] and buffer[4].
        /// </summary>
        private void HandleFrameReceived(byte[] buffer)
        {
            var frameType = (byte)(buffer[0] & 0xF);
            var tokenId = (byte)(buffer[0] >> 4);

            if (!IsFrameValid(buffer))
                return;
            if (GetDataLen(buffer) < 2)
                return;
            if (frameType != 0x2)
                return;

            if (GetDataType(buffer) != 0x05  && GetDataType(buffer) != 0x03)
                return;

            DaliCmdData cmdData;
            if(GetDataType(buffer) == 0x03)
                if (GetDataLen(buffer) > 3)
                    cmdData = new DaliCmdData(buffer, DaliCmdType.BRANELIXCmd, tokenId);
                else
                    cmdData = new DaliCmdData(buffer[2], buffer[3], buffer[4], DaliCmdType.BRANELIXCmd, tokenId);
            else
                cmdData = new DaliCmdData(buffer[2], buffer[3], buffer[4], DaliCmdType.StdCmd, tokenId);
            CheckCommand(cmdData);
        }

        protected override void RegisterMessageHandler()
        {
            Transport.MessageReceived += HandleFrameReceived;
        }

        protected override void UnRegisterMessageHandler()
        {
            Transport.MessageReceived -= HandleFrameReceived;
        }

        /// <summary>
        /// A received command is expected once.
        /// </summary>
        public async Task Expect(DaliCmdData cmdData, int timeout = 0)
        {
            await Expect(cmdData, 1, timeout, "cmd received" );
        }
    }

    public class DaliExpectCmdTransmitted : DaliExpectCmd
    {
        public DaliExpectCmdTransmitted(ClientInterface.IDaliTransport transport, bool exclusiveCheck)
            : base(transport, exclusiveCheck)
        {
        }

        /// <summary>
        /// Like the received handler, but for transmitted echoes: data type 0x06 for standard
        /// commands and 0x04 for BRANELIX commands.
        /// </summary>
        private void HandleFrameReceived(byte[] buffer)
        {
            var frameType = (byte)(buffer[0] & 0xF);
            var tokenId = (byte)(buffer[0] >> 4);

            if (!IsFrameValid(buffer))
                return;
            if (GetDataLen(buffer) < 2)
                return;
            if (frameType != 0x2)
                return;
            if (GetDataType(buffer)!=0x06  && GetDataType(buffer) != 0x04)
                return;
            DaliCmdData cmdData;
            if (GetDataType(buffer) == 0x04)
                if (GetDataLen(buffer) > 3)
                    cmdData = new DaliCmdData(buffer, DaliCmdType.BRANELIXCmd, tokenId);
                else
                    cmdData = new DaliCmdData(buffer[2], buffer[3], buffer[4], DaliCmdType.BRANELIXCmd, tokenId);
            else
                cmdData = new DaliCmdData(buffer[2], buffer[3], buffer[4], DaliCmdType.StdCmd, tokenId);

            CheckCommand(cmdData);
        }

        protected override void RegisterMessageHandler()
        {
            Transport.MessageReceived += HandleFrameReceived;
        }

        protected override void UnRegisterMessageHandler()
        {
            Transport.MessageReceived -= HandleFrameReceived;
        }

        public async Task Expect(DaliCmdData cmdData, bool repeat, int timeout = 0)
        {
            // A repeated command goes out twice, so two transmitted echoes are needed before the
            // wait ends.
            await Expect(cmdData, repeat ? 2 : 1, timeout, "cmd transmitted" );
        }
    }
}
