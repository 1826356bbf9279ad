using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.IO.DaliInfo;
using System.IO.DaliClient;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using static System.IO.DaliInfo.DaliInfo;

namespace DALI_KNX_Gateway_DcaApp.View
{
    /// <summary>
    /// Interaction logic for CrLightConfigure.xaml: the scene colours of a colour light (IEC
    /// 62386-209, device type 8). CgCrLightInfo.SceneColorValues holds 18 entries of 7 bytes:
    /// scenes 0..15, power on (16) and system failure (17, edited in CrLightConfigure2). Byte 0 of
    /// an entry is the colour type (TC_TYPE or RGBWAF_TYPE, preset from the colour features), then
    /// the colour temperature in mirek, low byte first, or the red, green and blue levels.
    /// INIT_COLOR_VALUE_255 in bytes 1 and 2 means the colour is not set (MASK). A colour is stored
    /// with the level of CgLightInfo, which these panels read as LightConfigure does but never edit.
    /// </summary>
    public partial class CrLightConfigure : UserControl, IPanelOperation
    {
        int _curDevIdx = 0;

        // Colour temperature, red, green and blue of the scene selected in comboBox_CrScene.
        ScrollBar[] hScrollBar_CrScene;
        TextBlock[] textBox_CrScene;

        public CrLightConfigure()
        {
            InitializeComponent();

            hScrollBar_CrScene = new[] { hScrollBar_CrSceneTc, hScrollBar_CrSceneRed, hScrollBar_CrSceneGreen, hScrollBar_CrSceneBlue };
            textBox_CrScene = new[] { textBox_CrSceneTc, textBox_CrSceneRed, textBox_CrSceneGreen, textBox_CrSceneBlue };
            // The colour temperature is shown in kelvin, 2702 K to 6535 K (370 to 153 mirek).
            hScrollBar_CrSceneTc.Minimum = (int)SceneValueTc.Min;
            hScrollBar_CrSceneTc.Maximum = (int)SceneValueTc.Max;
            hScrollBar_CrSceneTc.Value = (int)SceneValueTc.Default;
            // Scenes are labelled from 1, as SceneToString lists them.
            for (int i = 0; i < 16; i++)
            {
                comboBox_CrScene.Items.Add(LanguageSwitch.XmlLangDictionary.Get("Scene", "Scene") + " " + (i + 1));
            }
            comboBox_CrScene.SelectedIndex = 0;

            if (ContentVm.SelectedDeviceAddr != 255)
            {
                update_details(ContentVm.SelectedDeviceAddr);
            }
        }

        static bool IsSet(byte[] v, int e)
        {
            return v[7 * e + 1] != DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255 || v[7 * e + 2] != DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
        }

        /// <summary>
        /// Shows colour entry e in a check box and its colour temperature, red, green and blue bars
        /// and texts; usable is false when the colour cannot be stored (a scene the gear is not in).
        /// Setting Value in code does not raise Scroll, and the check box handler stores nothing
        /// while the box agrees with the entry, so showing never changes the entry.
        /// </summary>
        internal static void ShowColor(byte[] v, int e, bool usable, CheckBox box, ScrollBar[] bars, TextBlock[] texts)
        {
            if (IsSet(v, e) && v[7 * e] == DEV_CG_CRLIGHT_INFO.TC_TYPE)
            {
                bars[0].Value = 1000000 / (v[7 * e + 1] | v[7 * e + 2] << 8);
            }
            else if (IsSet(v, e))
            {
                for (int j = 1; j < 4; j++) { bars[j].Value = v[7 * e + j]; }
            }
            box.IsEnabled = usable && (v[7 * e] == DEV_CG_CRLIGHT_INFO.TC_TYPE || v[7 * e] == DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE);
            box.IsChecked = IsSet(v, e);
            ShowTexts(v[7 * e], box, bars, texts);
        }

        static void ShowTexts(byte type, CheckBox box, ScrollBar[] bars, TextBlock[] texts)
        {
            // Only the bars of the entry's colour type can be moved, and only while its colour is set.
            bool set = box.IsEnabled && box.IsChecked == true;
            bars[0].IsEnabled = set && type == DEV_CG_CRLIGHT_INFO.TC_TYPE;
            texts[0].Text = bars[0].IsEnabled ? (int)bars[0].Value + ConstantString.TextKelvin : ConstantString.TextMask;
            for (int j = 1; j < 4; j++)
            {
                bars[j].IsEnabled = set && type == DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE;
                texts[j].Text = bars[j].IsEnabled ? ((int)bars[j].Value).ToString() : ConstantString.TextMask;
            }
        }

        /// <summary>
        /// Stores the bars in colour entry e (a cleared box stores MASK): always after a scroll,
        /// after a check box change only when the box no longer agrees with the entry.
        /// </summary>
        internal static void StoreColor(byte[] v, int e, CheckBox box, ScrollBar[] bars, TextBlock[] texts, bool scrolled)
        {
            bool set = box.IsChecked == true;
            if (scrolled || set != IsSet(v, e))
            {
                if (v[7 * e] == DEV_CG_CRLIGHT_INFO.TC_TYPE)
                {
                    int mirek = set ? 1000000 / (int)bars[0].Value : 0xFFFF;
                    v[7 * e + 1] = (byte)(mirek & 0xFF);
                    v[7 * e + 2] = (byte)(mirek >> 8);
                }
                else if (v[7 * e] == DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE)
                {
                    for (int j = 1; j < 4; j++) { v[7 * e + j] = set ? (byte)bars[j].Value : DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255; }
                }
            }
            ShowTexts(v[7 * e], box, bars, texts);
        }

        /// <summary>
        /// Sends colour entry e when it differs from DevInfoWriteBackUp, or always with writeAll: the
        /// colour becomes the gear's temporary colour (SET TEMPORARY COLOUR TEMPERATURE or SET
        /// TEMPORARY RGB DIMLEVEL), and storeCmd, with level in DTR0, stores the level together with
        /// the temporary colour.
        /// </summary>
        internal static void WriteColor(byte addrIdx, int e, CGStdCmd storeCmd, uint level, bool writeAll)
        {
            byte[] v = DevInfoBackUp[addrIdx].CgCrLightInfo.SceneColorValues;
            byte[] w = DevInfoWriteBackUp[addrIdx].CgCrLightInfo.SceneColorValues;
            if (!writeAll && v[7 * e] == w[7 * e] && v[7 * e + 1] == w[7 * e + 1] && v[7 * e + 2] == w[7 * e + 2] && v[7 * e + 3] == w[7 * e + 3])
                return;
            if (v[7 * e] == DEV_CG_CRLIGHT_INFO.TC_TYPE)
                Comm.ConnectedComm.WriteToCGColorLight((CGAddr)addrIdx, cg_cr_cmd.SetTemporaryColorTemperature, (uint)(v[7 * e + 1] | v[7 * e + 2] << 8));
            else if (v[7 * e] == DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE)
                Comm.ConnectedComm.WriteToCGColorLight((CGAddr)addrIdx, cg_cr_cmd.SetTemporaryRgbDimLevel, (uint)(v[7 * e + 1] | v[7 * e + 2] << 8 | v[7 * e + 3] << 16));
            else
                return;
            Comm.ConnectedComm.WriteToCGStandard((CGAddr)addrIdx, storeCmd, level);
        }

        /// <summary>
        /// A 16-bit colour value: QUERY COLOUR VALUE answers its high byte and leaves the low byte
        /// in DTR0.
        /// </summary>
        internal static bool QueryColorWord(byte addrIdx, uint selector, out ushort value)
        {
            value = 0;
            DaliAnswer Answer = Comm.ConnectedComm.WriteToCGColorLight((CGAddr)addrIdx, cg_cr_cmd.QueryColorValue, selector);
            if ((Answer == null) || (Answer.AnswerType != DaliAnswerType.Answer_Received_Normal))
                return false;
            DaliAnswer Low = Comm.ConnectedComm.WriteToCGStandard((CGAddr)addrIdx, CGStdCmd.QueryContentDtr0, 0);
            if ((Low == null) || (Low.AnswerType != DaliAnswerType.Answer_Received_Normal))
                return false;
            value = (ushort)(Answer.AnswerData[0] << 8 | Low.AnswerData[0]);
            return true;
        }

        /// <summary>
        /// Reads colour entry e into DevInfo. queryCmd (QUERY SCENE LEVEL, POWER ON LEVEL or SYSTEM
        /// FAILURE LEVEL) makes the gear report that entry's colour, which QUERY COLOUR VALUE returns
        /// with selector 240 (report colour type), 226 (report colour temperature) and 233..235
        /// (report red, green, blue). What does not answer keeps its DevInfoBackUp value. Returns
        /// the level that queryCmd answers, or -1 when no normal answer came.
        /// </summary>
        internal static int ReadColor(byte addrIdx, int e, CGStdCmd queryCmd)
        {
            byte[] v = DevInfo[addrIdx].CgCrLightInfo.SceneColorValues;
            Array.Copy(DevInfoBackUp[addrIdx].CgCrLightInfo.SceneColorValues, 7 * e, v, 7 * e, 7);
            DaliAnswer Answer = Comm.ConnectedComm.WriteToCGStandard((CGAddr)addrIdx, queryCmd, 0);
            int level = (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal) ? Answer.AnswerData[0] : -1;
            Answer = Comm.ConnectedComm.WriteToCGColorLight((CGAddr)addrIdx, cg_cr_cmd.QueryColorValue, 240);
            if ((Answer == null) || (Answer.AnswerType != DaliAnswerType.Answer_Received_Normal))
                return level;
            if (Answer.AnswerData[0] == DEV_CG_CRLIGHT_INFO.MASK_TYPE)
            {
                // No colour stored: the entry keeps its type and reads as not set.
                v[7 * e + 1] = v[7 * e + 2] = v[7 * e + 3] = DEV_CG_CRLIGHT_INFO.INIT_COLOR_VALUE_255;
            }
            else if (Answer.AnswerData[0] == DEV_CG_CRLIGHT_INFO.TC_TYPE && QueryColorWord(addrIdx, 226, out ushort mirek))
            {
                v[7 * e] = DEV_CG_CRLIGHT_INFO.TC_TYPE;
                v[7 * e + 1] = (byte)(mirek & 0xFF);
                v[7 * e + 2] = (byte)(mirek >> 8);
            }
            else if (Answer.AnswerData[0] == DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE)
            {
                v[7 * e] = DEV_CG_CRLIGHT_INFO.RGBWAF_TYPE;
                for (int j = 1; j < 4; j++)
                {
                    Answer = Comm.ConnectedComm.WriteToCGColorLight((CGAddr)addrIdx, cg_cr_cmd.QueryColorValue, (uint)(232 + j));
                    if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                        v[7 * e + j] = Answer.AnswerData[0];
                }
            }
            return level;
        }

        public void update_details(byte devIndex)
        {
            if (CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, (Action)(() => update_details_function(devIndex)));
            }
        }

        public void update_details_function(byte devIndex)
        {
            // The handlers write into the entry at this index, so it is set first.
            _curDevIdx = devIndex;
            // DaliParaWrite sends only the colours of scenes the gear is in (DevScene).
            int scene = comboBox_CrScene.SelectedIndex;
            ShowColor(DevInfoBackUp[_curDevIdx].CgCrLightInfo.SceneColorValues, scene, (DevInfoBackUp[_curDevIdx].CgLightInfo.DevScene & (1 << scene)) != 0, checkBox_CrScene, hScrollBar_CrScene, textBox_CrScene);
        }

        private void comboBox_CrScene_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            update_details_function((byte)_curDevIdx);
        }

        private void checkBox_CrScene_CheckedChanged(object sender, RoutedEventArgs e)
        {
            StoreColor(DevInfoBackUp[_curDevIdx].CgCrLightInfo.SceneColorValues, comboBox_CrScene.SelectedIndex, checkBox_CrScene, hScrollBar_CrScene, textBox_CrScene, false);
        }

        private void hScrollBar_CrScene_Scroll(object sender, ScrollEventArgs e)
        {
            StoreColor(DevInfoBackUp[_curDevIdx].CgCrLightInfo.SceneColorValues, comboBox_CrScene.SelectedIndex, checkBox_CrScene, hScrollBar_CrScene, textBox_CrScene, true);
        }

        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            DEV_CG_LIGHT_INFO light = DevInfoBackUp[addrIdx].CgLightInfo;
            for (int i = 0; i < 16; i++)
            {
                // STORE DTR AS SCENE stores the level with the colour; a scene the gear is not in
                // (MASK level) has no colour to keep, so it is not sent.
                if ((light.DevScene & (1 << i)) != 0)
                {
                    WriteColor(addrIdx, i, CGStdCmd.StoreDtrAsScene0 + i, LightConfigure.ToDapc(light.DevSceneValues[i]), writeAll);
                }
            }
        }

        /// <summary>
        /// Queries the scene colours and levels one after another on the calling thread into DevInfo.
        /// </summary>
        class AysnRead
        {
            public byte addrIdx;
            public UpdateUIDelegate UIUpdateDelegate;
            public delegate void UpdateUIDelegate(byte addrIdx);

            public void DoReadWork(bool updateForm)
            {
                for (int i = 0; i < 16; i++)
                {
                    LightConfigure.StoreSceneLevel(DevInfo[addrIdx].CgLightInfo, DevInfoBackUp[addrIdx].CgLightInfo, i, ReadColor(addrIdx, i, CGStdCmd.QuerySceneLevel0 + i));
                }
            }
        }

        public void DaliInfoRead(byte addrIdx)
        {
            AysnRead aread = new AysnRead();
            aread.addrIdx = addrIdx;
            aread.UIUpdateDelegate += this.update_details;
            aread.DoReadWork(false);
        }
    }
}
