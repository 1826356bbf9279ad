namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// A configuration panel of one device type. ContentVm writes a device through every panel
    /// listed for its type in MPanelList.
    /// </summary>
    public interface IPanelOperation
    {
        /// <summary>
        /// Sends the panel's parameters of the device at addrIdx: all of them when writeAll is true,
        /// else only those that changed since the last write.
        /// </summary>
        void DaliParaWrite(byte addrIdx, bool writeAll);

        /// <summary>
        /// Reads the panel's parameters of the device at addrIdx from the device.
        /// </summary>
        void DaliInfoRead(byte addrIdx);

        /// <summary>
        /// Shows the saved parameters (DevInfoBackUp) of the device at addrIdx in the panel.
        /// </summary>
        void update_details(byte addrIdx);
    }
}
