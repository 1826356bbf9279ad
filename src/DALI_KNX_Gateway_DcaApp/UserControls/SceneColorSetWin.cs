namespace DALI_KNX_Gateway_DcaApp.UserControls
{
    public class SceneColorSetWin
    {
        /// <summary>
        /// Compared with DEV_INFO.DevType: the value is the DALI device type of colour gear (8).
        /// </summary>
        public enum DaliDeviceType
        {
            CCT_RGB = 8
        }
    }
}
