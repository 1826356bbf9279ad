namespace System.IO.DaliInfo
{
    /// <summary>
    /// Article numbers of the push buttons whose instances DeviceParameterPreSetting sets up by
    /// article number: four, six and eight keys.
    /// </summary>
    public enum DEV_ARTICLE_NUMBER
    {
        DIVA_TW_BRANELIX_TP_4P_UP35 = 93826,
        DIVA_TW_BRANELIX_TP_4P_UP35_II = 93396,
        DIVA_TW_BRANELIX_TP_6P_UP35 = 93827,
        DIVA_TW_BRANELIX_TP_8P_UP35 = 93828
    }
}
