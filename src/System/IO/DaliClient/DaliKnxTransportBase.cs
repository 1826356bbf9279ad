/*
 * Carries DALI frames over KNX properties. WriteRequest writes each outgoing frame to the command
 * property and then, according to the frame, starts a background poller for that bus. An
 * addressing start polls the addressing-status property, and any other frame that needs an answer
 * polls the answer property. Pollers raise what they read through EventRaise, so the expect
 * classes see it as a received frame. Per-bus dictionaries keep the cancellation source and task
 * of the latest poller, and a new start cancels the previous one. Subclasses supply ReadProperty
 * and WriteProperty; a null read makes a poller dispose the transport.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace System.IO.DaliClient
{
    public class DaliKnxTransportBase:DaliTransportBase
    {
        /// <summary>
        /// Keyed by bus number, the high nibble of the first frame byte, so keys range from 0 to
        /// 15. The dictionaries are used without locks.
        /// </summary>
        public readonly Dictionary<int, CancellationTokenSource> AnswerCtsDictionary = new Dictionary<int, CancellationTokenSource>();

        public readonly Dictionary<int, Task> AnswerTaskDictionary = new Dictionary<int, Task>();

        public readonly Dictionary<int, CancellationTokenSource> AddressingCtsDictionary = new Dictionary<int, CancellationTokenSource>();

        public readonly Dictionary<int, Task> AddressingTaskDictionary = new Dictionary<int, Task>();

        /// <summary>
        /// Slots per bus in the device-info properties; device i on bus b is read at index b *
        /// DeviceNum + 1 + i. For example, bus 1, device 0 gives 65.
        /// </summary>
        public int DeviceNum { get; set; } = 64;

        /// <summary>
        /// Together with CheckAddressingInterval, at most 100 polls 5000 ms apart, about 500
        /// seconds, before the addressing poller gives up.
        /// </summary>
        public byte CheckAddressingCount { get; set; } = 100;

        public int CheckAddressingInterval { get; set; } = 5000;

        /// <summary>
        /// Together with CheckAnswerInterval, at most 6 polls 50 ms apart, about 300 ms plus read
        /// time, before the answer poller gives up.
        /// </summary>
        public byte CheckAnswerCount { get; set; } = 6;

        public int CheckAnswerInterval { get; set; } = 50;

        public Task CheckAnswerStatusTask { get; set; }
        /// <summary>
        /// Property indexes used here start at 1, so bus 0 reads status at index 1.
        /// </summary>
        public const byte KnxPropertyStartIndex = 1;

        public const int KnxNetHopCount = 7;

        public const byte KnxDaliObjectId = 101;

        public static readonly byte KnxDaliBaseInfoPropertyId = 101;

        public static readonly byte KnxDaliSerialNumPropertyId = 102;

        public static readonly byte KnxDaliAddressingStatusPropertyId = 103;

        public static readonly byte KnxDaliCommandPropertyId = 104;

        public static readonly byte KnxDaliAnswerPropertyId = 105;

        public static readonly byte KnxDaliAdditionalInfoPropertyId = 106;

        /// <summary>
        /// Returns null here; the pollers take null as a lost device and dispose the transport, so
        /// a working subclass must override it.
        /// </summary>
        public virtual byte[] ReadProperty(byte propertyId, int index)
        {
            return null;
        }

        public virtual void WriteProperty(byte propertyId,byte[] buffer)
        {
        }

        public override void WriteRequest(byte[] buffer)
        {
            // The command is written before any poller starts, so polling never runs ahead of the
            // command it waits on.
            WriteProperty(KnxDaliCommandPropertyId, buffer);
            var busNo = buffer[0]>>4;

            if (IsAddressingStartCommand(buffer))
            {
                // The old poller is cancelled before its entry is removed so that it stops
                // polling; its task is dropped without being awaited.
                if (AddressingCtsDictionary.ContainsKey(busNo))
                {
                    AddressingCtsDictionary[busNo].Cancel();
                    AddressingCtsDictionary.Remove(busNo);
                }

                if (AddressingTaskDictionary.ContainsKey(busNo))
                {
                    AddressingTaskDictionary.Remove(busNo);
                }

                // Each poller keeps the token of its own start, so a later start never hands it
                // the new one.
                var addressingCts = new CancellationTokenSource();
                AddressingCtsDictionary.Add(busNo, addressingCts);
                // The lambda captures the local addressingCts rather than reading the dictionary,
                // so a later start cannot hand this poller the new token.
                AddressingTaskDictionary.Add(busNo, Task.Run(() => CheckAddressing(busNo, addressingCts.Token)));
            }
            else if (IsAddressingStopCommand(buffer))
            {
                // Stop only cancels; the entries stay until the next start replaces them.
                if (AddressingCtsDictionary.TryGetValue(busNo, out var addressingCts))
                    addressingCts?.Cancel();
            }
            else if(NeedAnswer)
            {
                if (AnswerCtsDictionary.ContainsKey(busNo))
                {
                    AnswerCtsDictionary[busNo].Cancel();
                    AnswerCtsDictionary.Remove(busNo);
                }

                if (AnswerTaskDictionary.ContainsKey(busNo))
                {
                    AnswerTaskDictionary.Remove(busNo);
                }

                var answerCts = new CancellationTokenSource();
                AnswerCtsDictionary.Add(busNo, answerCts);
                AnswerTaskDictionary.Add(busNo, Task.Run(() => CheckAnswer(busNo, answerCts.Token)));
            }
        }

        private bool IsAddressingStartCommand(byte[] buffer)
        {
            // Unlike the stop test, this one does not check buffer[1].
            var frameType = (byte)(buffer[0] & 0xF);
            if (frameType == 0x3 && buffer[2] == 0x1)
            {
                // Control codes 0 and 1 are the two addressing start commands in the control
                // table (0x01).
                if (buffer[3] == 0 || buffer[3] == 1)
                    return true;
            }

            return false;
        }

        private bool IsAddressingStopCommand(byte[] buffer)
        {
            var frameType = (byte)(buffer[0] & 0xF);
            // Requires frame type 0x3, 0x2 in buffer[1], address byte 0x01 and control code 2.
            if (frameType == 0x3 && buffer[1] == 0x2 && buffer[2] == 0x1)
            {
                if (buffer[3] == 2)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Re-reads every device slot on the bus and raises each base-info, serial-number and
        /// additional-info record whose first byte is nonzero, checking for cancellation before
        /// each device.
        /// </summary>
        private void QueryDaliInfoInLoop(int busNo, CancellationToken token)
        {
            byte deviceListIndex = 0;
            //获取设备存储余量
            RequireAdditionalInfo = DetectAdditionalProperty(busNo);
            try
            {
                // A second probe; if it throws, additional info is turned off for this pass.
                ReadProperty(KnxDaliAdditionalInfoPropertyId, KnxPropertyStartIndex);
            }
            catch (Exception e)
            {
                DALI_KNX_Gateway_DcaApp.WriteLog.WriteLogs(string.Format("QueryDaliInfoInLoop{0}", KnxDaliAdditionalInfoPropertyId), e.Message);
                RequireAdditionalInfo = false;
            }
            while (deviceListIndex < DeviceNum)
            {
                token.ThrowIfCancellationRequested();
                // A null result here makes the first-byte test below throw, which CheckAddressing
                // handles by disposing the transport and rethrowing.
                var baseInfo = ReadProperty(KnxDaliBaseInfoPropertyId, busNo * DeviceNum + KnxPropertyStartIndex + deviceListIndex);
                var serialNum = ReadProperty(KnxDaliSerialNumPropertyId, busNo * DeviceNum + KnxPropertyStartIndex +  deviceListIndex);
                // Ten zero bytes fail the nonzero test, so nothing is raised for this record when
                // additional info is off.
                var additionalInfo = new byte[10];

                if(RequireAdditionalInfo)
                    additionalInfo = ReadProperty(KnxDaliAdditionalInfoPropertyId, busNo * DeviceNum + KnxPropertyStartIndex + deviceListIndex);

                if(baseInfo[0]!=0)
                    EventRaise(baseInfo);
                if (serialNum[0] != 0)
                    EventRaise(serialNum);
                if (additionalInfo[0] != 0)
                    EventRaise(additionalInfo);
                deviceListIndex++;
            }
        }

        /// <summary>
        /// Reads the additional-info property at index busNo + 1; any exception means the property
        /// is treated as absent.
        /// </summary>
        private bool DetectAdditionalProperty(int busNo)
        {
            try
            {
                ReadProperty(KnxDaliAdditionalInfoPropertyId, busNo + KnxPropertyStartIndex);
            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }

        private void CheckAddressingInLoop(int busNo, CancellationToken token)
        {
            byte checkAddressingCount = CheckAddressingCount;

            while (checkAddressingCount > 0)
            {
                // If the token is cancelled, Wait throws AggregateException, which CheckAddressing
                // swallows.
                Task.Delay(TimeSpan.FromMilliseconds(CheckAddressingInterval), token).Wait();
                var answer = ReadProperty(KnxDaliAddressingStatusPropertyId, busNo + KnxPropertyStartIndex);
                if (answer == null)
                {
                    Dispose();
                    // Raises a fixed ten-byte frame with 9 in its first byte. Its low nibble is
                    // frame type 9, which none of the expect handlers accept.
                    EventRaise(new byte[] { 9, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
                    return;
                }

                if (answer[0] != 0)
                {
                    /*比较驱动设备是否有变化,策略:查询存储余量是否为0，若为0则从新初始化，不为0则缓存驱动信息*/
                    if (answer[3] == 0)
                    {
                        // When answer[3] is 0, device info is read before the status frame, so
                        // listeners receive the device records first.
                        QueryDaliInfoInLoop(busNo, token);
                    }

                    EventRaise(answer);
                    return;
                }

                // If every poll returns a zero first byte, the loop ends without raising anything.
                checkAddressingCount--;
            }
        }

        /// <summary>
        /// Cancellation ends the poller quietly; any other error disposes the transport and is
        /// rethrown into the poller's task.
        /// </summary>
        private void CheckAddressing(int busNo, CancellationToken token)
        {
            try
            {
                CheckAddressingInLoop(busNo, token);
            }
            catch (OperationCanceledException)
            {
            }
            catch (AggregateException)
            {
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        private void CheckAnswerInLoop(int busNo, CancellationToken token)
        {
            byte checkAnswerCount = CheckAnswerCount;

            while (checkAnswerCount > 0)
            {
                Task.Delay(TimeSpan.FromMilliseconds(CheckAnswerInterval), token).Wait();
                var answer = ReadProperty(KnxDaliAnswerPropertyId, busNo + KnxPropertyStartIndex);
                //When can not get answer long time, we think  usb reset, then don't check any more.
                if (answer == null)
                {
                    Dispose();
                    return;
                }

                // The first answer with a nonzero first byte is raised and polling stops;
                // otherwise the loop ends silently after CheckAnswerCount polls.
                if (answer[0] != 0)
                {
                    EventRaise(answer);
                    return;
                }

                checkAnswerCount--;
            }
        }

        /// <summary>
        /// Same error handling as CheckAddressing, for the answer poller.
        /// </summary>
        private void CheckAnswer(int busNo, CancellationToken token)
        {
            try
            {
                CheckAnswerInLoop(busNo, token);
            }
            catch (OperationCanceledException)
            {
            }
            catch (AggregateException)
            {
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }
    }
}
