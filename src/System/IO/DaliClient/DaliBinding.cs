namespace System.IO.DaliClient
{
    /// <summary>
    /// One binding goes to the gateway as four control frames (value bytes least significant
    /// first): 0xFB start [devIdx], 0xFC base info [shortAddr, devType, minLev, maxLev], 0xFD group
    /// info [groupInfo low, groupInfo high, resolution], 0xFE finish. A start with devIdx 0xFF
    /// followed at once by the finish erases every binding of the bus.
    /// </summary>
    public class DaliBinding : DaliCmdControl
    {
        public DaliBinding(ClientInterface.IDaliTransport transport)
            : base(transport)
        {
        }

        public void DownloadOneBindingInfo(byte busNo, byte devIdx, byte shortAddr, byte devType, ushort groupInfo, byte minLev, byte resolution, byte maxLev)
        {
            WriteToControl(busNo, ControlCmd.cc_DALI_EXStartDownloadDevInfo, devIdx);
            WriteToControl(busNo, ControlCmd.cc_DALI_EXDownloadDevBaseInfo, (uint)(shortAddr | devType << 8 | minLev << 16 | maxLev << 24));
            WriteToControl(busNo, ControlCmd.cc_DALI_EXDownloadDevGroupInfo, (uint)(groupInfo | resolution << 16));
            WriteToControl(busNo, ControlCmd.cc_DALI_EXFinishDownloadDevInfo);
        }

        public void DownloadOneLampBindingInfo(byte busNo, byte devIdx, byte shortAddr, byte devType, ushort groupInfo, byte minLev, byte maxLev)
        {
            DownloadOneBindingInfo(busNo, devIdx, shortAddr, devType, groupInfo, minLev, 0, maxLev);
        }

        public void DownloadOneSensorBindingInfo(byte busNo, byte devIdx, byte shortAddr, byte devType, ushort groupInfo, byte resolution)
        {
            DownloadOneBindingInfo(busNo, devIdx, shortAddr, devType, groupInfo, 0, resolution, 0);
        }

        public void EraseBindingDevices(byte busNo)
        {
            WriteToControl(busNo, ControlCmd.cc_DALI_EXStartDownloadDevInfo, 0xFF);
            WriteToControl(busNo, ControlCmd.cc_DALI_EXFinishDownloadDevInfo);
        }
    }
}
