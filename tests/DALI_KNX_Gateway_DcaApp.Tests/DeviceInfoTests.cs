using System.IO.DaliInfo;
using Xunit;

namespace DALI_KNX_Gateway_DcaApp.Tests
{
    /// <summary>
    /// The device records as a .bin load repairs them and as the info tab shows them.
    /// </summary>
    public class DeviceInfoTests
    {
        [Fact]
        public void FixCompatibility_FillsAMissingPushButtonBlock_ColourTextsReadTheirOwnBytes()
        {
            var info = new DEV_INFO { DevType = 101 };
            info.CdInfo.PB.InstantNum = 2;
            info.CdInfo.PB.Instance = null;
            info.CdInfo.PB.Proprietary = null;
            info.FixCompatibility();
            Assert.Equal(2, info.CdInfo.PB.Instance.Length);
            Assert.All(info.CdInfo.PB.Proprietary, Assert.NotNull);

            // The system-failure block is the 7 bytes after the power-on block: type at 119.
            var colour = new DEV_CG_CRLIGHT_INFO();
            colour.SceneColorValues[118] = 0x80;
            colour.SceneColorValues[119] = 0x20;
            colour.SceneColorValues[125] = 6;
            Assert.StartsWith(":SysFailColorType  TC:", colour.SysFailColorValueToString());
            Assert.EndsWith(":SysFailColorValue5  6", colour.SysFailColorValueToString());

            // Control type 3 has no text of its own.
            colour.RGBControl = 0xC0;
            Assert.StartsWith(":RGBWAF Type  Unknown:", colour.RGBControlToString());
        }
    }
}
