/*
 * DaliClient wraps one IDaliTransport. It opens and closes that transport and exposes typed
 * methods that send control gear, control device, control and BRANELIX commands, write BRANELIX
 * values and download binding records. It also has monitor methods that wait for frames the
 * transport reports as transmitted, received or answered. No command or monitor method keeps state
 * of its own: each builds a new helper object around the shared Transport field and forwards its
 * arguments, so the transport is the only state these calls share. Overloads without a busNo
 * argument pass bus 0, and each monitor method has a blocking twin that runs the async one to
 * completion.
 */
using System.IO.ClientInterface;
using System.Threading.Tasks;

namespace System.IO.DaliClient
{
    public class DaliClient
    {
        /// <summary>
        /// Assigned once in the constructor and never null afterwards. Every helper built by the
        /// methods below receives this same instance, so whatever connection state the transport
        /// holds is common to all of them.
        /// </summary>
        public readonly IDaliTransport Transport;
        /// <summary>
        /// Set to true only by Dispose, after the transport's DisConnect has returned. Nothing in
        /// this class sets it back to false, so once it is true, later Dispose or DisConnect calls
        /// return without reaching the transport, even if Connect was called in between. It is a
        /// public writable field, so outside code can change it too.
        /// </summary>
        public bool IsDisposed;


        /// <summary>
        /// A null transport is rejected here with a plain ArgumentException that carries no
        /// parameter name. Every other member dereferences Transport without its own null check and
        /// relies on this guard.
        /// </summary>
        public DaliClient(IDaliTransport transport)
        {
            Transport = transport ?? throw new ArgumentException();
        }

        /// <summary>
        /// Returns the transport's own text, so the string describes the connection rather than
        /// anything kept by the client.
        /// </summary>
        public override string ToString()
        {
            return Transport.ToString();
        }

        /// <summary>
        /// Returns the transport's result unchanged and leaves IsDisposed alone.
        /// </summary>
        public bool Connect()
        {
            return Transport.Connect();
        }

        /// <summary>
        /// Routes through Dispose so that both ways of closing share the single IsDisposed guard.
        /// </summary>
        public void DisConnect()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            // Second and later calls stop here without touching the transport.
            if (IsDisposed) return;

            // If this call throws, the flag below is never set, and a later Dispose or DisConnect
            // will try to disconnect again.
            Transport.DisConnect();

            // Only reached after the transport disconnected without throwing.
            IsDisposed = true;
        }

        /// <summary>
        /// Asks the transport each time and ignores IsDisposed, so after Dispose the answer is
        /// whatever the transport reports.
        /// </summary>
        public bool IsConnected()
        {
            return Transport.IsConnected();
        }

        #region Function

        #region Command generator

        /// <summary>
        /// Bus-less overload that always sends on bus 0. A new DaliCmdCgStd is made around the
        /// shared transport for this one call, and its DaliAnswer is returned unchanged. value is 0
        /// when the caller omits it.
        /// </summary>
        public DaliAnswer WriteToCGStandard(CGAddr addr, CGStdCmd cmd, uint value = 0)
        {
            var std = new DaliCmdCgStd(Transport);

            return std.WriteToCGStandard(0, addr, cmd, value);
        }

        /// <summary>
        /// Async twin of the bus-0 overload. The helper stays referenced until the awaited task
        /// completes, and its result passes through unchanged.
        /// </summary>
        public async Task<DaliAnswer> WriteToCGStandardAsync(CGAddr addr, CGStdCmd cmd, uint value = 0)
        {
            var std = new DaliCmdCgStd(Transport);

            return await std.WriteToCGStandardAsync(0, addr, cmd, value);
        }

        /// <summary>
        /// busNo is forwarded as given; no range check is made in this class.
        /// </summary>
        public DaliAnswer WriteToCGStandard(byte busNo, CGAddr addr, CGStdCmd cmd, uint value = 0)
        {
            var std = new DaliCmdCgStd(Transport);

            return std.WriteToCGStandard(busNo, addr, cmd, value);
        }
        
        /// <summary>
        /// Async form with an explicit bus; the same forwarding rule applies.
        /// </summary>
        public async Task<DaliAnswer> WriteToCGStandardAsync(byte busNo, CGAddr addr, CGStdCmd cmd, uint value = 0)
        {
            var std = new DaliCmdCgStd(Transport);

            return await std.WriteToCGStandardAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Same four-overload pattern as the standard control gear methods (bus 0 or explicit bus,
        /// sync or async), here with a cg_em_cmd and a fresh DaliCmdCgEmLight per call.
        /// </summary>
        public DaliAnswer WriteToCGEmLight(CGAddr addr, cg_em_cmd cmd, uint value = 0)
        {
            var emLight = new DaliCmdCgEmLight(Transport);

            return emLight.WriteToCGEmLight(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGEmLightAsync(CGAddr addr, cg_em_cmd cmd, uint value = 0)
        {
            var emLight = new DaliCmdCgEmLight(Transport);

            return await emLight.WriteToCGEmLightAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCGEmLight(byte busNo, CGAddr addr, cg_em_cmd cmd, uint value = 0)
        {
            var emLight = new DaliCmdCgEmLight(Transport);

            return emLight.WriteToCGEmLight(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGEmLightAsync(byte busNo, CGAddr addr, cg_em_cmd cmd, uint value = 0)
        {
            var emLight = new DaliCmdCgEmLight(Transport);

            return await emLight.WriteToCGEmLightAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Forwards cg_dc_cmd commands through a new DaliCmdCgConvertor on each call; bus-less
        /// overloads use bus 0.
        /// </summary>
        public DaliAnswer WriteToCGConvertor(CGAddr addr, cg_dc_cmd cmd, uint value = 0)
        {
            var cgConvertor = new DaliCmdCgConvertor(Transport);

            return cgConvertor.WriteToCGConvertor(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGConvertorAsync(CGAddr addr, cg_dc_cmd cmd, uint value = 0)
        {
            var cgConvertor = new DaliCmdCgConvertor(Transport);

            return await cgConvertor.WriteToCGConvertorAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCGConvertor(byte busNo, CGAddr addr, cg_dc_cmd cmd, uint value = 0)
        {
            var cgConvertor = new DaliCmdCgConvertor(Transport);

            return cgConvertor.WriteToCGConvertor(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGConvertorAsync(byte busNo, CGAddr addr, cg_dc_cmd cmd, uint value = 0)
        {
            var cgConvertor = new DaliCmdCgConvertor(Transport);

            return await cgConvertor.WriteToCGConvertorAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Forwards cg_lm_cmd commands through a new DaliCmdCgLedModule on each call; bus-less
        /// overloads use bus 0.
        /// </summary>
        public DaliAnswer WriteToCGLedModule(CGAddr addr, cg_lm_cmd cmd, uint value = 0)
        {
            var cgLedM = new DaliCmdCgLedModule(Transport);

            return cgLedM.WriteToCGLedModule(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGLedModuleAsync(CGAddr addr, cg_lm_cmd cmd, uint value = 0)
        {
            var cgLedM = new DaliCmdCgLedModule(Transport);

            return await cgLedM.WriteToCGLedModuleAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCGLedModule(byte busNo, CGAddr addr, cg_lm_cmd cmd, uint value = 0)
        {
            var cgLedM = new DaliCmdCgLedModule(Transport);

            return cgLedM.WriteToCGLedModule(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGLedModuleAsync(byte busNo, CGAddr addr, cg_lm_cmd cmd, uint value = 0)
        {
            var cgLedM = new DaliCmdCgLedModule(Transport);

            return await cgLedM.WriteToCGLedModuleAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Forwards cg_sw_cmd commands through a new DaliCmdCgSwitch on each call; bus-less
        /// overloads use bus 0.
        /// </summary>
        public DaliAnswer WriteToCGSwitch(CGAddr addr, cg_sw_cmd cmd, uint value = 0)
        {
            var cgSwitch = new DaliCmdCgSwitch(Transport);

            return cgSwitch.WriteToCGSwitch(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGSwitchAsync(CGAddr addr, cg_sw_cmd cmd, uint value = 0)
        {
            var cgSwitch = new DaliCmdCgSwitch(Transport);

            return await cgSwitch.WriteToCGSwitchAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCGSwitch(byte busNo, CGAddr addr, cg_sw_cmd cmd, uint value = 0)
        {
            var cgSwitch = new DaliCmdCgSwitch(Transport);

            return cgSwitch.WriteToCGSwitch(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGSwitchAsync(byte busNo, CGAddr addr, cg_sw_cmd cmd, uint value = 0)
        {
            var cgSwitch = new DaliCmdCgSwitch(Transport);

            return await cgSwitch.WriteToCGSwitchAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Forwards cg_cr_cmd commands through a new DaliCmdCgColorLight on each call; bus-less
        /// overloads use bus 0.
        /// </summary>
        public DaliAnswer WriteToCGColorLight(CGAddr addr, cg_cr_cmd cmd, uint value = 0)
        {
            var cgColor = new DaliCmdCgColorLight(Transport);

            return cgColor.WriteToCGColorLight(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGColorLightAsync(CGAddr addr, cg_cr_cmd cmd, uint value = 0)
        {
            var cgColor = new DaliCmdCgColorLight(Transport);

            return await cgColor.WriteToCGColorLightAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCGColorLight(byte busNo, CGAddr addr, cg_cr_cmd cmd, uint value = 0)
        {
            var cgColor = new DaliCmdCgColorLight(Transport);

            return cgColor.WriteToCGColorLight(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCGColorLightAsync(byte busNo, CGAddr addr, cg_cr_cmd cmd, uint value = 0)
        {
            var cgColor = new DaliCmdCgColorLight(Transport);

            return await cgColor.WriteToCGColorLightAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Unlike the control gear methods, this takes a CDAddr and an extra additionalValue byte.
        /// Both value and additionalValue default to 0 and go to DaliCmdCdDev unchanged.
        /// </summary>
        public DaliAnswer WriteToCDDevice(CDAddr addr, CDDevCmd cmd, uint value = 0, byte additionalValue = 0)
        {
            var cdDev = new DaliCmdCdDev(Transport);

            return cdDev.WriteToCDDevice(0, addr, cmd, value, additionalValue);
        }

        public async Task<DaliAnswer> WriteToCDDeviceAsync(CDAddr addr, CDDevCmd cmd, uint value = 0, byte additionalValue = 0)
        {
            var cdDev = new DaliCmdCdDev(Transport);

            return await cdDev.WriteToCDDeviceAsync(0, addr, cmd, value, additionalValue);
        }

        public DaliAnswer WriteToCDDevice(byte busNo, CDAddr addr, CDDevCmd cmd, uint value = 0, byte additionalValue = 0)
        {
            var cdDev = new DaliCmdCdDev(Transport);

            return cdDev.WriteToCDDevice(busNo, addr, cmd, value, additionalValue);
        }

        public async Task<DaliAnswer> WriteToCDDeviceAsync(byte busNo, CDAddr addr, CDDevCmd cmd, uint value = 0, byte additionalValue = 0)
        {
            var cdDev = new DaliCmdCdDev(Transport);

            return await cdDev.WriteToCDDeviceAsync(busNo, addr, cmd, value, additionalValue);
        }

        #endregion

        #region Control Device
        /// <summary>
        /// Instance commands for control devices. Each instance kind shown here (standard, push
        /// button, motion sensor, light sensor, switch, temperature sensor) has its own command
        /// enum and helper class. All of them follow the same bus 0 or explicit bus, sync or async
        /// pattern as the control gear methods.
        /// </summary>
        public DaliAnswer WriteToCDInsStandard(CDAddr addr, CDInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstance(Transport);

            return cdIns.WriteToCDInsStandard(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsStandardAsync(CDAddr addr, CDInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstance(Transport);

            return await cdIns.WriteToCDInsStandardAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCDInsStandard(byte busNo, CDAddr addr, CDInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstance(Transport);

            return cdIns.WriteToCDInsStandard(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsStandardAsync(byte busNo, CDAddr addr, CDInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstance(Transport);

            return await cdIns.WriteToCDInsStandardAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Push-button instance commands go through a new DaliCmdCdInstancePb per call.
        /// </summary>
        public DaliAnswer WriteToCDInsPushButton(CDAddr addr, CDPbInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstancePb(Transport);

            return cdIns.WriteToCDInsPushButton(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsPushButtonAsync(CDAddr addr, CDPbInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstancePb(Transport);

            return await cdIns.WriteToCDInsPushButtonAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCDInsPushButton(byte busNo, CDAddr addr, CDPbInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstancePb(Transport);

            return cdIns.WriteToCDInsPushButton(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsPushButtonAsync(byte busNo, CDAddr addr, CDPbInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstancePb(Transport);

            return await cdIns.WriteToCDInsPushButtonAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Motion-sensor instance commands go through a new DaliCmdCdInstanceMotion per call.
        /// </summary>
        public DaliAnswer WriteToCDInsMotionSensor(CDAddr addr, CDMsInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceMotion(Transport);

            return cdIns.WriteToCDInsMotionSensor(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsMotionSensorAsync(CDAddr addr, CDMsInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceMotion(Transport);

            return await cdIns.WriteToCDInsMotionSensorAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCDInsMotionSensor(byte busNo, CDAddr addr, CDMsInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceMotion(Transport);

            return cdIns.WriteToCDInsMotionSensor(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsMotionSensorAsync(byte busNo, CDAddr addr, CDMsInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceMotion(Transport);

            return await cdIns.WriteToCDInsMotionSensorAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Light-sensor instance commands go through a new DaliCmdCdInstanceLight per call.
        /// </summary>
        public DaliAnswer WriteToCDInsLightSensor(CDAddr addr, CDLsInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceLight(Transport);

            return cdIns.WriteToCDInsLightSensor(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsLightSensorAsync(CDAddr addr, CDLsInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceLight(Transport);

            return await cdIns.WriteToCDInsLightSensorAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCDInsLightSensor(byte busNo, CDAddr addr, CDLsInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceLight(Transport);

            return cdIns.WriteToCDInsLightSensor(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsLightSensorAsync(byte busNo, CDAddr addr, CDLsInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceLight(Transport);

            return await cdIns.WriteToCDInsLightSensorAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Switch instance commands go through a new DaliCmdCdInstanceSwitch per call.
        /// </summary>
        public DaliAnswer WriteToCDInsSwitch(CDAddr addr, CDSwInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceSwitch(Transport);

            return cdIns.WriteToCDInsSwitch(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsSwitchAsync(CDAddr addr, CDSwInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceSwitch(Transport);

            return await cdIns.WriteToCDInsSwitchAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCDInsSwitch(byte busNo, CDAddr addr, CDSwInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceSwitch(Transport);

            return cdIns.WriteToCDInsSwitch(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsSwitchAsync(byte busNo, CDAddr addr, CDSwInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceSwitch(Transport);

            return await cdIns.WriteToCDInsSwitchAsync(busNo, addr, cmd, value);
        }

        /// <summary>
        /// Temperature-sensor instance commands go through a new DaliCmdCdInstanceTemp per call.
        /// </summary>
        public DaliAnswer WriteToCDInsTempSensor(CDAddr addr, CDTempInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceTemp(Transport);

            return cdIns.WriteToCDInsTempSensor(0, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsTempSensorAsync(CDAddr addr, CDTempInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceTemp(Transport);

            return await cdIns.WriteToCDInsTempSensorAsync(0, addr, cmd, value);
        }

        public DaliAnswer WriteToCDInsTempSensor(byte busNo, CDAddr addr, CDTempInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceTemp(Transport);

            return cdIns.WriteToCDInsTempSensor(busNo, addr, cmd, value);
        }

        public async Task<DaliAnswer> WriteToCDInsTempSensorAsync(byte busNo, CDAddr addr, CDTempInsCmd cmd, uint value = 0)
        {
            var cdIns = new DaliCmdCdInstanceTemp(Transport);

            return await cdIns.WriteToCDInsTempSensorAsync(busNo, addr, cmd, value);
        }
        #endregion

        #region Control Command

        #region Control Command
        /// <summary>
        /// Control commands take no address here. Only the bus, the ControlCmd and value reach
        /// DaliCmdControl, with bus 0 in this overload.
        /// </summary>
        public DaliAnswer WriteToControl(ControlCmd cmd, uint value = 0)
        {
            var control = new DaliCmdControl(Transport);

            return control.WriteToControl(0, cmd, value);
        }

        public async Task<DaliAnswer> WriteToControlAsync(ControlCmd cmd, uint value = 0)
        {
            var control = new DaliCmdControl(Transport);

            return await control.WriteToControlAsync(0, cmd, value);
        }

        public DaliAnswer WriteToControl(byte busNo, ControlCmd cmd, uint value = 0)
        {
            var control = new DaliCmdControl(Transport);

            return control.WriteToControl(busNo, cmd, value);
        }

        public async Task<DaliAnswer> WriteToControlAsync(byte busNo, ControlCmd cmd, uint value = 0)
        {
            var control = new DaliCmdControl(Transport);

            return await control.WriteToControlAsync(busNo, cmd, value);
        }
        #endregion

        #endregion

        #region BCB Group Command

        /// <summary>
        /// forCd defaults to true and is passed to the helper as given. This method does not change
        /// bit 0 of the address itself, unlike the BRANELIX monitor methods further down, which run
        /// the address through GetBranelixCmdAddr.
        /// </summary>
        public DaliAnswer WriteToBRANELIXCmd(CGAddr addr, BRANELIXCmd cmd, bool forCd = true)
        {
            var bcbGCmd = new DaliCmdBranelixCmd(Transport);

            return bcbGCmd.WriteToBRANELIXCmd(0, addr, cmd, forCd);
        }

        public async Task<DaliAnswer> WriteToBRANELIXCmdAsync(CGAddr addr, BRANELIXCmd cmd, bool forCd = true)
        {
            var bcbGCmd = new DaliCmdBranelixCmd(Transport);

            return await bcbGCmd.WriteToBRANELIXCmdAsync(0, addr, cmd, forCd);
        }

        public DaliAnswer WriteToBRANELIXCmd(byte busNo, CGAddr addr, BRANELIXCmd cmd, bool forCd = true)
        {
            var bcbGCmd = new DaliCmdBranelixCmd(Transport);

            return bcbGCmd.WriteToBRANELIXCmd(busNo, addr, cmd, forCd);
        }

        public async Task<DaliAnswer> WriteToBRANELIXCmdAsync(byte busNo, CGAddr addr, BRANELIXCmd cmd, bool forCd = true)
        {
            var bcbGCmd = new DaliCmdBranelixCmd(Transport);

            return await bcbGCmd.WriteToBRANELIXCmdAsync(busNo, addr, cmd, forCd);
        }

        /// <summary>
        /// Returns void, so unlike the command methods the caller gets no DaliAnswer back, and
        /// there is no async form. value0 is required, value1 and value2 default to 0, and all
        /// three go to DaliCmdBranelixValue on bus 0.
        /// </summary>
        public void WriteToBRANELIXValue(CGAddr addr, BRANELIXValueType valueType, byte value0, byte value1 = 0, byte value2 = 0, bool forCd = true)
        {
            var bcbGValue = new DaliCmdBranelixValue(Transport);
            bcbGValue.WriteToBRANELIXValue(0, addr, valueType, value0, value1, value2, forCd);
        }

        /// <summary>
        /// Same value write with an explicit bus number.
        /// </summary>
        public void WriteToBRANELIXValue(byte busNo, CGAddr addr, BRANELIXValueType valueType, byte value0, byte value1 = 0, byte value2 = 0, bool forCd = true)
        {
            var bcbGValue = new DaliCmdBranelixValue(Transport);

            bcbGValue.WriteToBRANELIXValue(busNo, addr, valueType, value0, value1, value2, forCd);
        }

        /// <summary>
        /// General binding download that carries both level limits and a resolution. It is private,
        /// so code outside this class reaches DaliBinding through the lamp or sensor methods below.
        /// maxLev defaults to 100.
        /// </summary>
        private void DownloadOneBindingInfo(byte devIdx, byte shortAddr, byte devType, ushort groupInfo, byte minLev, byte resolution, byte maxLev = 100)
        {
            var download = new DaliBinding(Transport);

            download.DownloadOneBindingInfo(0, devIdx, shortAddr, devType, groupInfo, minLev, resolution, maxLev);
        }

        /// <summary>
        /// Explicit-bus form of the private general download.
        /// </summary>
        private void DownloadOneBindingInfo(byte busNo, byte devIdx, byte shortAddr, byte devType, ushort groupInfo, byte minLev, byte resolution, byte maxLev = 100)
        {
            var download = new DaliBinding(Transport);

            download.DownloadOneBindingInfo(busNo, devIdx, shortAddr, devType, groupInfo, minLev, resolution, maxLev);
        }

        /// <summary>
        /// Lamp binding passes levels but no resolution. groupInfo defaults to 0, minLev to 0 and
        /// maxLev to 100, on bus 0.
        /// </summary>
        public void DownloadOneLampBindingInfo(byte devIdx, byte shortAddr, byte devType, ushort groupInfo = 0, byte minLev = 0, byte maxLev = 100)
        {
            var download = new DaliBinding(Transport);

            download.DownloadOneLampBindingInfo(0, devIdx, shortAddr, devType, groupInfo, minLev, maxLev);
        }

        /// <summary>
        /// Explicit-bus lamp binding with the same defaults.
        /// </summary>
        public void DownloadOneLampBindingInfo(byte busNo, byte devIdx, byte shortAddr, byte devType, ushort groupInfo = 0, byte minLev = 0, byte maxLev = 100)
        {
            var download = new DaliBinding(Transport);

            download.DownloadOneLampBindingInfo(busNo, devIdx, shortAddr, devType, groupInfo, minLev, maxLev);
        }

        /// <summary>
        /// Sensor binding passes a resolution instead of levels. groupInfo and resolution both
        /// default to 0.
        /// </summary>
        public void DownloadOneSensorBindingInfo(byte devIdx, byte shortAddr, byte devType, ushort groupInfo = 0, byte resolution = 0)
        {
            var download = new DaliBinding(Transport);

            download.DownloadOneSensorBindingInfo(0, devIdx, shortAddr, devType, groupInfo, resolution);
        }

        /// <summary>
        /// Explicit-bus sensor binding with the same defaults.
        /// </summary>
        public void DownloadOneSensorBindingInfo(byte busNo, byte devIdx, byte shortAddr, byte devType, ushort groupInfo = 0, byte resolution = 0)
        {
            var download = new DaliBinding(Transport);

            download.DownloadOneSensorBindingInfo(busNo, devIdx, shortAddr, devType, groupInfo, resolution);
        }

        /// <summary>
        /// Asks a fresh DaliBinding to erase the binding devices on bus 0.
        /// </summary>
        public void EraseBindingDevices()
        {
            var download = new DaliBinding(Transport);

            download.EraseBindingDevices(0);
        }

        /// <summary>
        /// Same erase on the given bus.
        /// </summary>
        public void EraseBindingDevices(byte busNo)
        {
            var download = new DaliBinding(Transport);

            download.EraseBindingDevices(busNo);
        }

        #endregion


        #endregion

        #region Monitor

        /// <summary>
        /// Blocks the calling thread by running the async version inside a Nito.AsyncEx
        /// AsyncContext. Any exception the async method throws is rethrown here to the caller.
        /// </summary>
        public void ExpectedCgCmdTransmitInTime(byte addr, byte cmd, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCgCmdTransmitInTimeAsync(addr, cmd, timeout));
        }

        /// <summary>
        /// Builds a standard-command match of addr, cmd and 0x00 on bus 0, then waits up to timeout
        /// for the transport to report that frame as transmitted. The watcher is built with a false
        /// flag and Expect receives another false; the receive methods below use their constructor
        /// flag to separate plain waits from exclusive ones.
        /// </summary>
        public async Task ExpectedCgCmdTransmitInTimeAsync(byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd, 0x00, DaliCmdType.StdCmd, 0x00);
            await new DaliExpectCmdTransmitted(Transport, false).Expect(cmdData, false, timeout);
        }

        public void ExpectedCgCmdTransmitInTime(byte busNo, byte addr, byte cmd, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCgCmdTransmitInTimeAsync(busNo,addr, cmd, timeout));
        }

        /// <summary>
        /// Same transmit wait with busNo as the last DaliCmdData argument instead of 0x00.
        /// </summary>
        public async Task ExpectedCgCmdTransmitInTimeAsync(byte busNo, byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd, 0x00, DaliCmdType.StdCmd, busNo);
            await new DaliExpectCmdTransmitted(Transport, false).Expect(cmdData, false, timeout);
        }

        /// <summary>
        /// Blocking twin of the receive wait, run through AsyncContext like the other monitor
        /// wrappers.
        /// </summary>
        public void ExpectedCgCmdRcvInTime(byte addr, byte cmd, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCgCmdRcvInTimeAsync(addr, cmd, timeout));
        }

        /// <summary>
        /// Matches frames received rather than transmitted, using DaliExpectCmdReceived with its
        /// second constructor argument false. The match data keeps the same addr, cmd, 0x00 layout.
        /// </summary>
        public async Task ExpectedCgCmdRcvInTimeAsync(byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd, 0x00, DaliCmdType.StdCmd, 0x00);
            await new DaliExpectCmdReceived(Transport, false).Expect(cmdData, timeout);
        }

        public void ExpectedCgCmdRcvInTime(byte busNo, byte addr, byte cmd, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCgCmdRcvInTimeAsync(busNo, addr, cmd, timeout));
        }

        /// <summary>
        /// Explicit-bus receive wait with the same match data.
        /// </summary>
        public async Task ExpectedCgCmdRcvInTimeAsync(byte busNo, byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd, 0x00, DaliCmdType.StdCmd, busNo);
            await new DaliExpectCmdReceived(Transport, false).Expect(cmdData, timeout);
        }

        /// <summary>
        /// Exclusive form of the control gear receive wait, run synchronously.
        /// </summary>
        public void ExpectedCgCmdRcvInTimeExclusive(byte addr, byte cmd, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCgCmdRcvInTimeExclusiveAsync(addr, cmd, timeout));
        }

        /// <summary>
        /// The match data is the same as in ExpectedCgCmdRcvInTimeAsync. The only difference is
        /// that true is passed to DaliExpectCmdReceived's second constructor argument.
        /// </summary>
        public async Task ExpectedCgCmdRcvInTimeExclusiveAsync(byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd, 0x00, DaliCmdType.StdCmd, 0x00);
            await new DaliExpectCmdReceived(Transport, true).Expect(cmdData, timeout);
        }

        public void ExpectedCgCmdRcvInTimeExclusive(byte busNo, byte addr, byte cmd, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCgCmdRcvInTimeExclusiveAsync(busNo, addr, cmd, timeout));
        }

        /// <summary>
        /// Explicit-bus exclusive wait; bus number and flag are the only things that change.
        /// </summary>
        public async Task ExpectedCgCmdRcvInTimeExclusiveAsync(byte busNo, byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd, 0x00, DaliCmdType.StdCmd, busNo);
            await new DaliExpectCmdReceived(Transport, true).Expect(cmdData, timeout);
        }

        /// <summary>
        /// Blocking twin of the control device receive wait.
        /// </summary>
        public void ExpectedCdCmdRcvInTime(byte addr, byte cmd0, byte cmd1, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCdCmdRcvInTimeAsync(addr, cmd0, cmd1, timeout));
        }

        /// <summary>
        /// Control device frames fill both command slots, cmd0 then cmd1, where the control gear
        /// waits leave the third slot at 0x00. Example: addr 0x10, cmd0 0x20, cmd1 0x30 gives the
        /// match 0x10, 0x20, 0x30 on bus 0.
        /// </summary>
        public async Task ExpectedCdCmdRcvInTimeAsync(byte addr, byte cmd0, byte cmd1, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd0, cmd1, DaliCmdType.StdCmd, 0x00);
            await new DaliExpectCmdReceived(Transport, false).Expect(cmdData, timeout);
        }

        public void ExpectedCdCmdRcvInTime(byte busNo, byte addr, byte cmd0, byte cmd1, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCdCmdRcvInTimeAsync(busNo, addr, cmd0, cmd1, timeout));
        }

        /// <summary>
        /// Explicit-bus control device wait with the same two-byte match.
        /// </summary>
        public async Task ExpectedCdCmdRcvInTimeAsync(byte busNo, byte addr, byte cmd0, byte cmd1, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd0, cmd1, DaliCmdType.StdCmd, busNo);
            await new DaliExpectCmdReceived(Transport, false).Expect(cmdData, timeout);
        }

        public void ExpectedCdCmdRcvInTimeExclusive(byte addr, byte cmd0, byte cmd1, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCdCmdRcvInTimeExclusiveAsync(addr, cmd0, cmd1, timeout));
        }

        /// <summary>
        /// Exclusive control device wait: same match as ExpectedCdCmdRcvInTimeAsync, with true for
        /// the watcher flag.
        /// </summary>
        public async Task ExpectedCdCmdRcvInTimeExclusiveAsync(byte addr, byte cmd0, byte cmd1, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd0, cmd1, DaliCmdType.StdCmd, 0x00);
            await new DaliExpectCmdReceived(Transport, true).Expect(cmdData, timeout);
        }

        public void ExpectedCdCmdRcvInTimeExclusive(byte busNo, byte addr, byte cmd0, byte cmd1, int timeout)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedCdCmdRcvInTimeExclusiveAsync(busNo, addr, cmd0, cmd1, timeout));
        }

        /// <summary>
        /// Explicit-bus exclusive control device wait.
        /// </summary>
        public async Task ExpectedCdCmdRcvInTimeExclusiveAsync(byte busNo, byte addr, byte cmd0, byte cmd1, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd0, cmd1, DaliCmdType.StdCmd, busNo);
            await new DaliExpectCmdReceived(Transport, true).Expect(cmdData, timeout);
        }

        /// <summary>
        /// forCd true sets bit 0 of the address and false clears it; all other bits are kept.
        /// Example: 0x84 becomes 0x85 with true and stays 0x84 with false, and 0x85 with false
        /// becomes 0x84. Applying it again with the same flag returns the same byte.
        /// </summary>
        public byte GetBranelixCmdAddr(byte addr, bool forCd)
        {
            if (forCd)
                return (byte)(addr | 0x01);
            else
                return (byte)(addr & 0xfe);
        }

        /// <summary>
        /// Broadcast-group receive expectation. The message type is BRANELIXCmd, and the address bit 0
        /// follows forCd.
        /// </summary>
        public void ExpectedBranelixCmdRcvInTime(byte addr, byte cmd, int timeout, bool forCd = true)
        {
            // Runs the async BRANELIX receive wait to completion on the calling thread.
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedBranelixCmdRcvInTimeAsync(addr, cmd, timeout, forCd));
        }

        public async Task ExpectedBranelixCmdRcvInTimeAsync(byte addr, byte cmd, int timeout, bool forCd = true)
        {
            // The address goes through GetBranelixCmdAddr first, so callers pass the group address
            // without bit 0 and choose the target with forCd.
            var cmdData = new DaliCmdData(GetBranelixCmdAddr(addr, forCd), cmd, 0x00, DaliCmdType.BRANELIXCmd, 0x00);
            await new DaliExpectCmdReceived(Transport, false).Expect(cmdData, timeout);
        }

        public void ExpectedBranelixCmdRcvInTime(byte busNo, byte addr, byte cmd, int timeout, bool forCd = true)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedBranelixCmdRcvInTimeAsync(busNo, addr, cmd, timeout, forCd));
        }

        /// <summary>
        /// Explicit-bus BRANELIX receive wait. The address is adjusted the same way and the third
        /// slot stays 0x00.
        /// </summary>
        public async Task ExpectedBranelixCmdRcvInTimeAsync(byte busNo, byte addr, byte cmd, int timeout, bool forCd = true)
        {
            var cmdData = new DaliCmdData(GetBranelixCmdAddr(addr, forCd), cmd, 0x00, DaliCmdType.BRANELIXCmd, busNo);
            await new DaliExpectCmdReceived(Transport, false).Expect(cmdData, timeout);
        }

        /// <summary>
        /// Exclusive counterpart of ExpectedBranelixCmdRcvInTime, with the same match data.
        /// </summary>
        public void ExpectedBranelixCmdRcvInTimeExclusive(byte addr, byte cmd, int timeout, bool forCd = true)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedBranelixCmdRcvInTimeExclusiveAsync(addr, cmd, timeout, forCd));
        }

        /// <summary>
        /// Exclusive BRANELIX receive wait with bus 0 and the adjusted address.
        /// </summary>
        public async Task ExpectedBranelixCmdRcvInTimeExclusiveAsync(byte addr, byte cmd, int timeout, bool forCd = true)
        {
            var cmdData = new DaliCmdData(GetBranelixCmdAddr(addr, forCd), cmd, 0x00, DaliCmdType.BRANELIXCmd, 0x00);
            await new DaliExpectCmdReceived(Transport, true).Expect(cmdData, timeout);
        }

        public void ExpectedBranelixCmdRcvInTimeExclusive(byte busNo, byte addr, byte cmd, int timeout, bool forCd = true)
        {
            Nito.AsyncEx.AsyncContext.Run(async () => await ExpectedBranelixCmdRcvInTimeExclusiveAsync(busNo, addr, cmd, timeout, forCd));
        }

        /// <summary>
        /// Explicit-bus exclusive BRANELIX wait.
        /// </summary>
        public async Task ExpectedBranelixCmdRcvInTimeExclusiveAsync(byte busNo, byte addr, byte cmd, int timeout, bool forCd = true)
        {
            var cmdData = new DaliCmdData(GetBranelixCmdAddr(addr, forCd), cmd, 0x00, DaliCmdType.BRANELIXCmd, busNo);
            await new DaliExpectCmdReceived(Transport, true).Expect(cmdData, timeout);
        }

        /// <summary>
        /// Blocking form that hands back the DaliAnswer produced by the async method, using the
        /// generic AsyncContext.Run overload.
        /// </summary>
        public DaliAnswer ExpectedAnswerForCgCmdInTime(byte addr, byte cmd, int timeout)
        {
            return Nito.AsyncEx.AsyncContext.Run<DaliAnswer>(async () => await ExpectedAnswerForCgCmdInTimeAsync(addr, cmd, timeout));
        }

        /// <summary>
        /// The match is laid out like the control gear receive waits: addr, cmd, 0x00 on bus 0.
        /// DaliExpectAnswerForCmd takes only the transport, with no exclusive flag, and its result
        /// is returned to the caller.
        /// </summary>
        public async Task<DaliAnswer> ExpectedAnswerForCgCmdInTimeAsync(byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd, 0x00, DaliCmdType.StdCmd, 0x00);
            return await new DaliExpectAnswerForCmd(Transport).Expect(cmdData, timeout);
        }

        public DaliAnswer ExpectedAnswerForCgCmdInTime(byte busNo, byte addr, byte cmd, int timeout)
        {
            return Nito.AsyncEx.AsyncContext.Run<DaliAnswer>(async () => await ExpectedAnswerForCgCmdInTimeAsync(busNo, addr, cmd, timeout));
        }

        /// <summary>
        /// Explicit-bus answer wait with the same match layout.
        /// </summary>
        public async Task<DaliAnswer> ExpectedAnswerForCgCmdInTimeAsync(byte busNo, byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, cmd, 0x00, DaliCmdType.StdCmd, busNo);
            return await new DaliExpectAnswerForCmd(Transport).Expect(cmdData, timeout);
        }

        /// <summary>
        /// Blocking twin of the control device answer wait.
        /// </summary>
        public DaliAnswer ExpectedAnswerForCdCmdInTime(byte addr, byte cmd, int timeout)
        {
            return Nito.AsyncEx.AsyncContext.Run<DaliAnswer>(async () => await ExpectedAnswerForCdCmdInTimeAsync(addr, cmd, timeout));
        }

        /// <summary>
        /// For control devices the fixed byte 0xfe fills the second slot and cmd moves to the
        /// third, where cmd1 sits in ExpectedCdCmdRcvInTime. Example: addr 0x10 with cmd 0x20 gives
        /// the match 0x10, 0xfe, 0x20 on bus 0.
        /// </summary>
        public async Task<DaliAnswer> ExpectedAnswerForCdCmdInTimeAsync(byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, 0xfe, cmd, DaliCmdType.StdCmd, 0x00);
            return await new DaliExpectAnswerForCmd(Transport).Expect(cmdData, timeout);
        }

        public DaliAnswer ExpectedAnswerForCdCmdInTime(byte busNo, byte addr, byte cmd, int timeout)
        {
            return Nito.AsyncEx.AsyncContext.Run<DaliAnswer>(async () => await ExpectedAnswerForCdCmdInTimeAsync(busNo, addr, cmd, timeout));
        }

        /// <summary>
        /// Explicit-bus control device answer wait with the same 0xfe layout.
        /// </summary>
        public async Task<DaliAnswer> ExpectedAnswerForCdCmdInTimeAsync(byte busNo, byte addr, byte cmd, int timeout)
        {
            var cmdData = new DaliCmdData(addr, 0xfe, cmd, DaliCmdType.StdCmd, busNo);
            return await new DaliExpectAnswerForCmd(Transport).Expect(cmdData, timeout);
        }

        /// <summary>
        /// Blocking twin of the BRANELIX answer wait; forCd defaults to true as in the async
        /// method.
        /// </summary>
        public DaliAnswer ExpectedAnswerForBranelixCmdInTime(byte addr, byte cmd, int timeout, bool forCd = true)
        {
            return Nito.AsyncEx.AsyncContext.Run<DaliAnswer>(async () => await ExpectedAnswerForBranelixCmdInTimeAsync(addr, cmd, timeout, forCd));
        }

        /// <summary>
        /// The address is adjusted by GetBranelixCmdAddr, and the third slot is 0xff here rather
        /// than the 0x00 used by the BRANELIX receive waits. Example: addr 0x40 with the default
        /// forCd gives the match 0x41, cmd, 0xff of type BRANELIXCmd on bus 0.
        /// </summary>
        public async Task<DaliAnswer> ExpectedAnswerForBranelixCmdInTimeAsync(byte addr, byte cmd, int timeout, bool forCd = true)
        {
            var cmdData = new DaliCmdData(GetBranelixCmdAddr(addr, forCd), cmd, 0xff, DaliCmdType.BRANELIXCmd, 0x00);
            return await new DaliExpectAnswerForCmd(Transport).Expect(cmdData, timeout);
        }

        public DaliAnswer ExpectedAnswerForBranelixCmdInTime(byte busNo, byte addr, byte cmd, int timeout, bool forCd = true)
        {
            return Nito.AsyncEx.AsyncContext.Run<DaliAnswer>(async () => await ExpectedAnswerForBranelixCmdInTimeAsync(busNo, addr, cmd, timeout, forCd));
        }

        /// <summary>
        /// Explicit-bus BRANELIX answer wait with the same 0xff third slot and address adjustment.
        /// </summary>
        public async Task<DaliAnswer> ExpectedAnswerForBranelixCmdInTimeAsync(byte busNo, byte addr, byte cmd, int timeout, bool forCd = true)
        {
            var cmdData = new DaliCmdData(GetBranelixCmdAddr(addr, forCd), cmd, 0xff, DaliCmdType.BRANELIXCmd, busNo);
            return await new DaliExpectAnswerForCmd(Transport).Expect(cmdData, timeout);
        }

        #endregion
    }
}
