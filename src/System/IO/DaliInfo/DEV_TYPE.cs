namespace System.IO.DaliInfo
{
    /// <summary>
    /// Device types that DeviceParameterPreSetting and the article number read treat specially;
    /// values as in daliDev.
    /// </summary>
    public enum DEV_TYPE
    {
        /// <summary>
        /// Colour control gear (DALI device type 8), the gear whose colour features are queried.
        /// </summary>
        ControlGear = 8,
        /// <summary>
        /// Switching (relay) module, DALI device type 7.
        /// </summary>
        SwitchingModule_RC8 = 7,
        // Push buttons with two, four, six and eight keys (instances).
        InputDevice_4PB_LinearAndColor = 115,
        InputDevice_8PB_SepcialFunction_BRANELIX = 116,
        InputDevice_multi_BRANELIX = 117,
        InputDevice_8PB = 118,
        /// <summary>
        /// Combined input device: a control device that is addressed with the control gear commands.
        /// </summary>
        ControlDevice_inputDevice_cmbd = 254
    }
}
