namespace System.IO.DaliInfo
{
    /// <summary>
    /// The device types this tool knows, as stored in DEV_INFO.DevType. 0 to 10 are the DALI
    /// control gear types; 19 and 101 and above are control devices with their own panels
    /// (ContentVm.MPanelList). Addressing takes a type reported by a unit only when it is defined
    /// here.
    /// </summary>
    public enum daliDev
    {
        DALI_FluorescentLamp = 0,
        DALI_EmLight = 1,
        DALI_DischargeLamp = 2,
        DALI_LowVoltageLamp = 3,
        DALI_IncandescentLamp = 4,
        DALI_Converter = 5,
        DALI_LedModule = 6,
        DALI_Switch = 7,
        DALI_ColorControl = 8,
        DALI_Sequencer = 9,
        DALI_OPTICAL_CONTROL = 10,

        /// <summary>
        /// A unit addressed as control gear that reports several types but none of them one by
        /// one; shown with the push-button panel.
        /// </summary>
        DALI_Control_Device_Dynamic = 19,

        // Multi-sensors (control-device and multi-sensor panels) and the four-key push button.
        DALI_Control_Device_Led_Panel = 101,
        DALI_Control_Device_Push_Button = 102,
        DALI_Control_Device_Led_Panel_NW = 107,
        DALI_Control_Device_Multi_Sensor_Master_BRANELIX = 110,
        DALI_Control_Device_Dynamic_BRANELIX_PICO = 112,

        // Push buttons with two, four, six and eight keys.
        DALI_Control_Device_Push_Button_Dynamic_Two = 115,
        DALI_Control_Device_Push_Button_Dynamic_Four = 116,
        DALI_Control_Device_Push_Button_Dynamic_Six = 117,
        DALI_Control_Device_Push_Button_Dynamic_Eight = 118,

        DALI_Unknown = 0xFF
    }
}
