/*
 * Drives a DaliClient over a KNX transport against GatewayBench, whose simulated gateway, lamp and
 * sensor answer from Answers and ControlAnswers dictionaries keyed by opcode. Each test scripts
 * those answers before it sends, because a query is answered at the moment it reaches the unit. It
 * then compares the hex frames the client sent, which bench.Sent() drains on every call, or the
 * frames the transport raised. Background pollers are looked up in AddressingTaskDictionary or
 * AnswerTaskDictionary at key 0 and awaited with a time cap, so a poller that never ends fails the
 * test instead of hanging it.
 */
using System;
using System.Collections.Concurrent;
using System.IO.DaliClient;
using System.Linq;
using System.Threading.Tasks;
using AcceptanceTest;
using Xunit;
using static DALI_KNX_Gateway_DcaApp.Tests.GatewayBench;

namespace DALI_KNX_Gateway_DcaApp.Tests
{
    /// <summary>
    /// The command layer over the KNX transport and the gateway stand-in, one test per job. One
    /// class, so the tests never run in parallel (DaliSettingProperty is static).
    /// </summary>
    public class GatewayCommandTests
    {
        /// <summary>
        /// Checks both the answer type and the data. A received answer with the wrong bytes fails,
        /// and so does a correct data array carried by a non-normal answer. The params array is
        /// compared element by element.
        /// </summary>
        private static void AssertAnswer(DaliAnswer answer, params byte[] data)
        {
            Assert.Equal(DaliAnswerType.Answer_Received_Normal, answer.AnswerType);
            Assert.Equal(data, answer.AnswerData);
        }

        /// <summary>
        /// True only when the poller finishes first. The delay task keeps running and the poller is
        /// not stopped, so false only means it was still running when the time ran out.
        /// </summary>
        private static async Task<bool> EndsWithin(Task poller, int milliseconds)
        {
            return await Task.WhenAny(poller, Task.Delay(milliseconds)) == poller;
        }

        [Fact]
        public async Task SearchBus_RaisesEachUnitsInfoThenTheEndFrame_AndAddressStopEndsThePoller()
        {
            using (var bench = new GatewayBench())
            {
                // A control frame of another table is no addressing start, whatever its code.
                bench.Transport.Send(new byte[] { 0x03, 0x02, 0x02, 0x01, 0, 0, 0, 0, 0, 0 });
                // No poller was created, because the dictionary stays empty.
                Assert.Empty(bench.Transport.AddressingTaskDictionary);
                // Drains the sent frames so that the later check sees only the start and stop
                // frames.
                bench.Sent();

                // A one-minute interval keeps the poller from reading before the stop arrives, so
                // ending within 2 s can only come from Address_Stop.
                bench.Transport.CheckAddressingInterval = 60000;
                bench.Client.WriteToControl(ControlCmd.Start_Address_Without_New_Init);
                var poller = bench.Transport.AddressingTaskDictionary[0];
                bench.Client.WriteToControl(ControlCmd.Address_Stop);
                Assert.True(await EndsWithin(poller, 2000));
                // The stop came before any read of the status, so nothing was raised.
                Assert.Empty(bench.Received);
                Assert.Equal(Frames("03 02 01 01", "03 02 01 02"), bench.Sent());

                // A short interval lets the search run through both units and end on its own.
                bench.Transport.CheckAddressingInterval = 10;
                bench.Client.WriteToControl(ControlCmd.Start_Address_Without_New_Init);
                Assert.True(await EndsWithin(bench.Transport.AddressingTaskDictionary[0], 5000));
                // Each found unit raises three frames, and its index sits in the third byte: 01
                // for the first unit, 02 for the second. The search ends with FF in that place.
                Assert.Equal(Frames(
                    "02 27 01 06 02 01 00 00 01 03", "04 81 01 02 03 04 05 06 07 08", "02 B7 01 01 23 45 AB CD EF 01",
                    "02 27 02 67 00 01 00 00 02 00", "04 82 09 08 07 06 05 04 03 02", "02 B7 02 0A 0B 0C 10 20 30 02",
                    "02 27 FF 00"), bench.ReceivedHex);
            }
        }

        [Fact]
        public void GearCommands_QueryAnswers_StoreDtrAsShortAddrAndReAddressingMoveTheUnit()
        {
            using (var bench = new GatewayBench())
            {
                // Scripted before the query, since the lamp answers opcode 0x99 when the frame
                // arrives.
                bench.Lamp.Answers[0x99] = new byte[] { 6 };
                AssertAnswer(bench.Client.WriteToCGStandard(CGAddr.ShortA1, CGStdCmd.QueryDeviceType), 6);
                // The address is passed in DTR form: 5 << 1 | 1 = 11 = 0x0B, which is the data
                // byte of the "01 02 A3 0B" frame. The store opcode 0x80 then follows in its own
                // frame.
                bench.Client.WriteToCGStandard(CGAddr.ShortA1, CGStdCmd.StoreDtrAsShortAddr, 5 << 1 | 1);
                Assert.Equal((byte)5, bench.Lamp.ShortAddress);
                Assert.Equal(Frames("01 02 03 99", "01 02 A3 0B", "01 12 03 80"), bench.Sent());

                bench.Client.WriteToCGStandard(CGAddr.Broadcast, CGStdCmd.Terminate);
                bench.Client.WriteToCGStandard(CGAddr.Broadcast, CGStdCmd.Initialize, 0x00);
                bench.Client.WriteToCGStandard(CGAddr.Broadcast, CGStdCmd.SetSearchAddressH, 0xAB);
                bench.Client.WriteToCGStandard(CGAddr.Broadcast, CGStdCmd.SetSearchAddressM, 0xCD);
                bench.Client.WriteToCGStandard(CGAddr.Broadcast, CGStdCmd.SetSearchAddressL, 0xEF);
                // 9 << 1 | 1 = 19 = 0x13, the data byte of the "01 02 B7 13" frame. Only a unit
                // selected by the search address AB CD EF takes it.
                bench.Client.WriteToCGStandard(CGAddr.Broadcast, CGStdCmd.ProgramShortAddress, 9 << 1 | 1);
                Assert.Equal((byte)9, bench.Lamp.ShortAddress);
                Assert.Equal(Frames("01 02 A1 00", "01 12 A5 00", "01 02 B1 AB", "01 02 B3 CD", "01 02 B5 EF", "01 02 B7 13"), bench.Sent());
            }
        }

        [Fact]
        public void DeviceTypeCommands_SetDtr0EnableDeviceTypeThenOpcode_QueriesReturnTheUnitsBytes()
        {
            using (var bench = new GatewayBench())
            {
                var client = bench.Client;

                client.WriteToCGEmLight(CGAddr.ShortA1, cg_em_cmd.Store_DTR_As_Emergency_Level, 0x80);
                bench.Lamp.Answers[0xF1] = new byte[] { 0xC8 };
                AssertAnswer(client.WriteToCGEmLight(CGAddr.ShortA1, cg_em_cmd.QueryBattery_ChargeLevel), 0xC8);
                // A device-type write sends DTR0 (A3) with the value, then enables device type 1
                // (C1 01), then the opcode. A query sends only the enable and the opcode.
                Assert.Equal(Frames("01 02 A3 80", "01 02 C1 01", "01 12 03 E9", "01 02 C1 01", "01 02 03 F1"), bench.Sent());

                client.WriteToCGConvertor(CGAddr.ShortA1, cg_dc_cmd.Select_DimCurve, 1);
                bench.Lamp.Answers[0xEF] = new byte[] { 0x40 };
                AssertAnswer(client.WriteToCGConvertor(CGAddr.ShortA1, cg_dc_cmd.QueryOutput_Level), 0x40);
                Assert.Equal(Frames("01 02 A3 01", "01 02 C1 05", "01 12 03 E5", "01 02 C1 05", "01 02 03 EF"), bench.Sent());

                client.WriteToCGLedModule(CGAddr.ShortA1, cg_lm_cmd.Store_DTR_As_Fast_Fade_Time, 4);
                bench.Lamp.Answers[0xED] = new byte[] { 0x02 };
                AssertAnswer(client.WriteToCGLedModule(CGAddr.ShortA1, cg_lm_cmd.QueryGearType), 0x02);
                Assert.Equal(Frames("01 02 A3 04", "01 02 C1 06", "01 12 03 E4", "01 02 C1 06", "01 02 03 ED"), bench.Sent());

                client.WriteToCGSwitch(CGAddr.ShortA1, cg_sw_cmd.Store_DTR_As_UpOn_Threshold, 0x20);
                // Overwrites the 0xF1 answer that the emergency query used, so this query gets
                // 0x03.
                bench.Lamp.Answers[0xF1] = new byte[] { 0x03 };
                AssertAnswer(client.WriteToCGSwitch(CGAddr.ShortA1, cg_sw_cmd.cg_SQSWStatus), 0x03);
                Assert.Equal(Frames("01 02 A3 20", "01 02 C1 07", "01 12 03 E1", "01 02 C1 07", "01 02 03 F1"), bench.Sent());

                // 0x0172 is split into bytes. The low byte goes to DTR0 as "A3 72" and the high
                // byte to DTR1 as "C3 01", before the enable and the opcode.
                client.WriteToCGColorLight(CGAddr.ShortA1, cg_cr_cmd.SetTemporaryColorTemperature, 0x0172);
                bench.Lamp.Answers[0xFA] = new byte[] { 0x01, 0x72 };
                // The argument 2 goes to DTR0 as "A3 02" ahead of the enable and query frames, and
                // both answer bytes come back.
                AssertAnswer(client.WriteToCGColorLight(CGAddr.ShortA1, cg_cr_cmd.QueryColorValue, 2), 0x01, 0x72);
                Assert.Equal(Frames("01 02 A3 72", "01 02 C3 01", "01 02 C1 08", "01 02 03 E7", "01 02 A3 02", "01 02 C1 08", "01 02 03 FA"), bench.Sent());
            }
        }

        [Fact]
        public void ControlDeviceCommands_QuiescentRandomAddressShortAddressAndInstance()
        {
            using (var bench = new GatewayBench())
            {
                bench.Sensor.Answers[0x39] = new byte[] { 0x12 };
                bench.Sensor.Answers[0x3A] = new byte[] { 0x34 };
                bench.Sensor.Answers[0x3B] = new byte[] { 0x56 };

                bench.Client.WriteToCDDevice(CDAddr.Broadcast, CDDevCmd.Start_Quiescent_Mode);
                bench.Client.WriteToCDDevice(CDAddr.Broadcast, CDDevCmd.Stop_Quiescent_Mode);
                // Only normal answers add their bytes. A lost answer shortens the array, so the
                // equality check below catches it.
                var random = new[] { CDDevCmd.QueryRandomAddrH, CDDevCmd.QueryRandomAddrM, CDDevCmd.QueryRandomAddrL }
                    .Select(cmd => bench.Client.WriteToCDDevice(CDAddr.ShortA2, cmd))
                    .SelectMany(answer => answer.AnswerType == DaliAnswerType.Answer_Received_Normal ? answer.AnswerData : new byte[0]);
                Assert.Equal(new byte[] { 0x12, 0x34, 0x56 }, random.ToArray());
                // Unlike the gear command, this value is sent unshifted, as the data byte 07 of
                // "01 23 C1 30 07".
                bench.Client.WriteToCDDevice(CDAddr.ShortA2, CDDevCmd.StoreDtrAsShortAddr, 7);
                Assert.Equal((byte)7, bench.Sensor.ShortAddress);
                // Addressed to ShortA7, the sensor's new address. It appears in the frame as 0x0F
                // = 7 << 1 | 1, just as ShortA2 appears as 0x05.
                bench.Client.WriteToCDInsStandard(CDAddr.ShortA7, CDInsCmd.Disable_Instance, 1);

                Assert.Equal(Frames("01 33 FF FE 1D", "01 33 FF FE 1E", "01 23 05 FE 39", "01 23 05 FE 3A", "01 23 05 FE 3B",
                    "01 23 C1 30 07", "01 33 05 FE 14", "01 33 0F 01 63"), bench.Sent());
            }
        }

        [Fact]
        public void VendorCommands_QueryReturnsThreeBytes_ValueFrameIsSent()
        {
            using (var bench = new GatewayBench())
            {
                // The sensor answers opcode 0x20 with three bytes, and the query frame ends in FF.
                bench.Sensor.Answers[0x20] = new byte[] { 1, 2, 3 };
                AssertAnswer(bench.Client.WriteToBRANELIXCmd(CGAddr.ShortA2, BRANELIXCmd.BRANELIX_Query_Parameter_0), 1, 2, 3);
                bench.Client.WriteToBRANELIXValue(CGAddr.ShortA2, BRANELIXValueType.BRANELIX_Parameter_0, 0x0A, 0x0B, 0x0C);
                Assert.Equal(Frames("01 43 05 20 FF", "01 55 05 03 0A 0B 0C"), bench.Sent());
            }
        }

        [Fact]
        public void GatewayControl_QueryVersionAnswers_BindingDownloadSendsItsFrames()
        {
            using (var bench = new GatewayBench())
            {
                // The simulated gateway answers control code 0x04, the code carried by the version
                // query frame "03 02 01 04".
                bench.Gateway.ControlAnswers[0x04] = new byte[] { 0x12, 0x34 };
                AssertAnswer(bench.Client.WriteToControl(ControlCmd.cc_DALI_QVersion), 0x12, 0x34);
                bench.Client.EraseBindingDevices();
                // The 10 and 100 arguments appear as 0A and 64 in the FC frame. Each binding
                // download ends with a FE frame.
                bench.Client.DownloadOneLampBindingInfo(0, 1, 6, 0x0003, 10, 100);
                // 0x0100 is sent low byte first, as 00 01, in the FD frame.
                bench.Client.DownloadOneSensorBindingInfo(1, 2, 0x67, 0x0100, 2);
                Assert.Equal(Frames("03 02 01 04", "03 03 01 FB FF", "03 02 01 FE",
                    "03 02 01 FB", "03 06 01 FC 01 06 0A 64", "03 03 01 FD 03", "03 02 01 FE",
                    "03 03 01 FB 01", "03 04 01 FC 02 67", "03 05 01 FD 00 01 02", "03 02 01 FE"), bench.Sent());
            }
        }

        [Fact]
        public async Task UnansweredQueries_NotReceivedOrTimeout_FramesNot10BytesIgnored_StatusOkUntilDestroy()
        {
            using (var bench = new GatewayBench())
            {
                // A fresh bench reports "Ok" before any command.
                Assert.Equal("Ok", AcceptanceTestBase.GetDaliCommStatus(bench.Client));

                // The unit has no answer: the gateway says so.
                Assert.Equal(DaliAnswerType.Answer_Not_Received, bench.Client.WriteToCGStandard(CGAddr.ShortA1, CGStdCmd.QueryActualLevel).AnswerType);

                // The gateway gives no answer to the bus status query; frames that would match but
                // are not 10 bytes long do not count.
                var pending = bench.Client.WriteToControlAsync(ControlCmd.cc_DALI_QBusStatus);
                // A 9-byte frame and, on the next line, an 11-byte frame with the same leading
                // bytes are ignored. Only frames of exactly 10 bytes are matched as answers.
                bench.Raise(new byte[] { 0x04, 0x04, 0x01, 0x08, 0x55, 0x66, 0, 0, 0 });
                bench.Raise(new byte[] { 0x04, 0x04, 0x01, 0x08, 0x55, 0x66, 0, 0, 0, 0, 0 });
                Assert.Equal(DaliAnswerType.Answer_Not_Received, (await pending).AnswerType);

                // An echo without the answer type byte is no answer.
                bench.Transport.CheckAnswerInterval = 60000;
                var echoOnly = bench.Client.WriteToCGStandardAsync(CGAddr.ShortA1, CGStdCmd.QueryActualLevel);
                bench.Raise(new byte[] { 0x02, 0x73, 0x03, 0xA0, 0x00, 0, 0, 0, 0, 0 });
                Assert.Equal(DaliAnswerType.Answer_Not_Received, (await echoOnly).AnswerType);
                // Restores the short interval that the rest of the test relies on.
                bench.Transport.CheckAnswerInterval = 10;

                // DaliSettingProperty is static and shared. With the flag off, an unanswered query
                // throws DaliTimeoutException instead of returning Answer_Not_Received. The
                // finally block restores it so that later tests are not affected.
                DaliSettingProperty.DaliExceptionIgnore = false;
                try
                {
                    Assert.Throws<DaliTimeoutException>(() => bench.Client.WriteToControl(ControlCmd.cc_DALI_QBusStatus));
                }
                finally
                {
                    DaliSettingProperty.DaliExceptionIgnore = true;
                }

                // A timeout leaves the communication status at "Ok". Only DestroyDaliComm changes
                // it, and the compared text starts with a space.
                Assert.Equal("Ok", AcceptanceTestBase.GetDaliCommStatus(bench.Client));
                AcceptanceTestBase.DestroyDaliComm(bench.Client);
                Assert.Equal(" connection closed", AcceptanceTestBase.GetDaliCommStatus(bench.Client));
            }
        }

        /// <summary>
        /// Sends twice while the poller of the first send is held in its read of property; once
        /// both pollers ended, returns the frames they raised.
        /// </summary>
        private static async Task<string[]> RaisedAfterRestart(GatewayBench bench, byte property, Action<DaliClient> send, Func<DaliKnxTransportBase, Task> poller)
        {
            // HeldTransport stops each poller in its read of the given property until Release is
            // signalled, and signals Held on entry.
            var transport = new HeldTransport(bench.DeviceManagement, property) { CheckAddressingInterval = 10, CheckAnswerInterval = 10 };
            var client = new DaliClient(transport);
            client.Connect();
            var raised = new ConcurrentQueue<byte[]>();
            transport.MessageReceived += raised.Enqueue;
            send(client);
            // Waits until the first poller is held, so the second send has to restart a poller
            // that is still running.
            Assert.True(await transport.Held.WaitAsync(5000));
            // The first poller is taken before the second send, which replaces the dictionary
            // entry at key 0. Swapping this order would capture the new task twice.
            var first = poller(transport);
            send(client);
            var second = poller(transport);
            // Releases the held read, so both pollers go on with their own tokens.
            transport.Release.Release();
            Assert.True(await EndsWithin(Task.WhenAll(first, second), 5000));
            AcceptanceTestBase.DestroyDaliComm(client);
            return raised.Select(Hex).ToArray();
        }

        [Fact]
        public async Task RestartedPollers_TheOldOneEndsOnItsOwnToken_OnlyTheNewOneRaises()
        {
            using (var bench = new GatewayBench())
            {
                var search = await RaisedAfterRestart(bench, DaliKnxTransportBase.KnxDaliAddressingStatusPropertyId,
                    client => client.WriteToControl(ControlCmd.Start_Address_Without_New_Init), transport => transport.AddressingTaskDictionary[0]);
                // Seven frames is one full search (six unit frames plus the end frame), so the
                // cancelled poller raised nothing.
                Assert.Equal(7, search.Length);

                bench.Lamp.Answers[0x99] = new byte[] { 6 };
                var answers = await RaisedAfterRestart(bench, DaliKnxTransportBase.KnxDaliAnswerPropertyId,
                    client => client.WriteToCGStandardAsync(CGAddr.ShortA1, CGStdCmd.QueryDeviceType), transport => transport.AnswerTaskDictionary[0]);
                // The query answer is raised once, by the new poller only.
                Assert.Single(answers);
            }
        }

        [Fact]
        public async Task LostGateway_ClosesTheTransportAndRaisesTheFrameStartingWith9()
        {
            using (var bench = new GatewayBench())
            {
                // The simulated gateway stops responding, and the addressing poller handles that.
                bench.Gateway.Lost = true;
                bench.Client.WriteToControl(ControlCmd.Start_Address_Without_New_Init);
                // The poller ends by itself after raising the single frame 09 and closing the
                // transport, which IsConnected then reports as false.
                Assert.True(await EndsWithin(bench.Transport.AddressingTaskDictionary[0], 5000));
                Assert.Equal(Frames("09"), bench.ReceivedHex);
                Assert.False(bench.Client.IsConnected());
            }
        }
    }
}
