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
    /// Interaction logic for LightConfigure.xaml: the IEC 62386-102 settings every control gear
    /// has (CgLightInfo). Levels are held in percent as in DEV_CG_LIGHT_INFO; 101 stands for MASK
    /// (255) in the power-on and system-failure levels, and a scene whose DevScene bit is clear is
    /// MASK too.
    /// </summary>
    public partial class LightConfigure : UserControl, IPanelOperation
    {
        int _curDevIdx = 0;

        // Built in the constructor, one per DALI group and scene (0..15).
        CheckBox[] checkBox_LightGroup = new CheckBox[16];
        CheckBox[] checkBox_LightScene = new CheckBox[16];
        TextBlock[] textBox_LightScene = new TextBlock[16];
        ScrollBar[] hScrollBar_LightScene = new ScrollBar[16];

        public LightConfigure()
        {
            InitializeComponent();

            for (int i = 0; i < 16; i++)
            {
                // Groups are labelled from 0 and scenes from 1, as GroupToString and SceneToString
                // list them in the device tree.
                checkBox_LightGroup[i] = new CheckBox { Content = i.ToString(), Tag = i, Margin = new Thickness(3) };
                checkBox_LightGroup[i].Checked += checkBox_LightGroup_CheckedChanged;
                checkBox_LightGroup[i].Unchecked += checkBox_LightGroup_CheckedChanged;
                uniformGrid_LightGroup.Children.Add(checkBox_LightGroup[i]);

                grid_LightScene.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                checkBox_LightScene[i] = new CheckBox { Content = LanguageSwitch.XmlLangDictionary.Get("Scene", "Scene") + " " + (i + 1), Tag = i, VerticalAlignment = VerticalAlignment.Center };
                checkBox_LightScene[i].Checked += checkBox_LightScene_CheckedChanged;
                checkBox_LightScene[i].Unchecked += checkBox_LightScene_CheckedChanged;
                textBox_LightScene[i] = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
                hScrollBar_LightScene[i] = new ScrollBar { Orientation = Orientation.Horizontal, Minimum = (int)CommSceneValue.Min, Maximum = (int)CommSceneValue.Max, SmallChange = 1, LargeChange = 10, Tag = i };
                hScrollBar_LightScene[i].Scroll += hScrollBar_LightScene_Scroll;
                Grid.SetRow(checkBox_LightScene[i], i);
                Grid.SetRow(textBox_LightScene[i], i);
                Grid.SetColumn(textBox_LightScene[i], 1);
                Grid.SetRow(hScrollBar_LightScene[i], i);
                Grid.SetColumn(hScrollBar_LightScene[i], 2);
                grid_LightScene.Children.Add(checkBox_LightScene[i]);
                grid_LightScene.Children.Add(textBox_LightScene[i]);
                grid_LightScene.Children.Add(hScrollBar_LightScene[i]);
            }

            // 255 means no device is selected, so the controls keep their defaults until
            // update_details is called.
            if (ContentVm.SelectedDeviceAddr != 255)
            {
                update_details(ContentVm.SelectedDeviceAddr);
            }
        }

        bool ValBit(int var, int place)
        {
            return (var & (1 << place)) != 0;
        }

        // Percent to arc level; 101 is MASK.
        internal static uint ToDapc(byte percent)
        {
            return percent == 101 ? 255u : DaliCmd.PercentToDapc[percent];
        }

        // Arc level to percent; MASK (255) becomes 101.
        internal static byte ToPercent(int level)
        {
            return level == 255 ? (byte)101 : DaliCmd.DapcToPercent[level];
        }

        /// <summary>
        /// Keeps the answer to QUERY SCENE LEVEL i (-1 when none) in info: a level of MASK means
        /// the device is not in that scene, and its stored percent is then kept; without an answer
        /// both membership and percent stay as in old.
        /// </summary>
        internal static void StoreSceneLevel(DEV_CG_LIGHT_INFO info, DEV_CG_LIGHT_INFO old, int i, int answer)
        {
            int bit = 1 << i;
            int member = answer < 0 ? old.DevScene & bit : answer != 255 ? bit : 0;
            info.DevScene = (info.DevScene & ~bit) | member;
            info.DevSceneValues[i] = (answer < 0 || answer == 255) ? old.DevSceneValues[i] : DaliCmd.DapcToPercent[answer];
        }

        static string LevelText(byte percent)
        {
            return percent == 101 ? ConstantString.TextMask : percent + ConstantString.TextPercent;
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
            // Set first: setting IsChecked below raises the checkbox handlers, which write the
            // same values back into this entry.
            _curDevIdx = devIndex;
            DEV_CG_LIGHT_INFO info = DevInfoBackUp[_curDevIdx].CgLightInfo;

            // Setting Value in code does not raise Scroll, so nothing is written back here.
            hScrollBar_LightFadeTime.Value = info.DevFadeTime;
            hScrollBar_LightFadeRate.Value = info.DevFadeRate;
            hScrollBar_LightMinLevel.Value = info.DevMinLevel;
            hScrollBar_LightMaxLevel.Value = info.DevMaxLevel;
            hScrollBar_LightPowerOnLevel.Value = info.DevPowerOnLevel;
            hScrollBar_LightSysFailLevel.Value = info.DevSysFailLevel;
            for (int i = 0; i < 16; i++)
            {
                checkBox_LightGroup[i].IsChecked = ValBit(info.DevGroup, i);
                hScrollBar_LightScene[i].Value = info.DevSceneValues[i];
                checkBox_LightScene[i].IsChecked = ValBit(info.DevScene, i);
                hScrollBar_LightScene[i].IsEnabled = ValBit(info.DevScene, i);
            }
            update_texts();
        }

        // Shows the stored values of the selected device next to their scroll bars.
        void update_texts()
        {
            DEV_CG_LIGHT_INFO info = DevInfoBackUp[_curDevIdx].CgLightInfo;
            // IEC 62386-102: fade time 0.5 * sqrt(2^X) s (0 = no fade), fade rate 506 / sqrt(2^Y)
            // steps per second.
            textBox_LightFadeTime.Text = (info.DevFadeTime == 0 ? 0 : 0.5 * Math.Sqrt(Math.Pow(2, info.DevFadeTime))).ToString("0.0") + ConstantString.TextSecond;
            textBox_LightFadeRate.Text = (506 / Math.Sqrt(Math.Pow(2, info.DevFadeRate))).ToString("0.0") + ConstantString.TextSpeed;
            textBox_LightMinLevel.Text = LevelText(info.DevMinLevel);
            textBox_LightMaxLevel.Text = LevelText(info.DevMaxLevel);
            textBox_LightPowerOnLevel.Text = LevelText(info.DevPowerOnLevel);
            textBox_LightSysFailLevel.Text = LevelText(info.DevSysFailLevel);
            for (int i = 0; i < 16; i++)
            {
                textBox_LightScene[i].Text = ValBit(info.DevScene, i) ? LevelText(info.DevSceneValues[i]) : ConstantString.TextMask;
            }
        }

        private void hScrollBar_LightFadeTime_Scroll(object sender, ScrollEventArgs e)
        {
            // The byte casts truncate a fractional Value while dragging.
            DevInfoBackUp[_curDevIdx].CgLightInfo.DevFadeTime = (byte)hScrollBar_LightFadeTime.Value;
            update_texts();
        }

        private void hScrollBar_LightFadeRate_Scroll(object sender, ScrollEventArgs e)
        {
            DevInfoBackUp[_curDevIdx].CgLightInfo.DevFadeRate = (byte)hScrollBar_LightFadeRate.Value;
            update_texts();
        }

        private void hScrollBar_LightMinLevel_Scroll(object sender, ScrollEventArgs e)
        {
            // The minimum is held at or below the maximum, and the maximum at or above the minimum.
            hScrollBar_LightMinLevel.Value = Math.Min((byte)hScrollBar_LightMinLevel.Value, DevInfoBackUp[_curDevIdx].CgLightInfo.DevMaxLevel);
            DevInfoBackUp[_curDevIdx].CgLightInfo.DevMinLevel = (byte)hScrollBar_LightMinLevel.Value;
            update_texts();
        }

        private void hScrollBar_LightMaxLevel_Scroll(object sender, ScrollEventArgs e)
        {
            hScrollBar_LightMaxLevel.Value = Math.Max((byte)hScrollBar_LightMaxLevel.Value, DevInfoBackUp[_curDevIdx].CgLightInfo.DevMinLevel);
            DevInfoBackUp[_curDevIdx].CgLightInfo.DevMaxLevel = (byte)hScrollBar_LightMaxLevel.Value;
            update_texts();
        }

        private void hScrollBar_LightPowerOnLevel_Scroll(object sender, ScrollEventArgs e)
        {
            DevInfoBackUp[_curDevIdx].CgLightInfo.DevPowerOnLevel = (byte)hScrollBar_LightPowerOnLevel.Value;
            update_texts();
        }

        private void hScrollBar_LightSysFailLevel_Scroll(object sender, ScrollEventArgs e)
        {
            DevInfoBackUp[_curDevIdx].CgLightInfo.DevSysFailLevel = (byte)hScrollBar_LightSysFailLevel.Value;
            update_texts();
        }

        private void checkBox_LightGroup_CheckedChanged(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            if (box.IsChecked == true)
                DevInfoBackUp[_curDevIdx].CgLightInfo.DevGroup |= 1 << (int)box.Tag;
            else
                DevInfoBackUp[_curDevIdx].CgLightInfo.DevGroup &= ~(1 << (int)box.Tag);
        }

        private void checkBox_LightScene_CheckedChanged(object sender, RoutedEventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            if (box.IsChecked == true)
                DevInfoBackUp[_curDevIdx].CgLightInfo.DevScene |= 1 << (int)box.Tag;
            else
                DevInfoBackUp[_curDevIdx].CgLightInfo.DevScene &= ~(1 << (int)box.Tag);
            // A scene's level can be moved only while the device is in that scene.
            hScrollBar_LightScene[(int)box.Tag].IsEnabled = box.IsChecked == true;
            update_texts();
        }

        private void hScrollBar_LightScene_Scroll(object sender, ScrollEventArgs e)
        {
            ScrollBar bar = (ScrollBar)sender;
            DevInfoBackUp[_curDevIdx].CgLightInfo.DevSceneValues[(int)bar.Tag] = (byte)bar.Value;
            update_texts();
        }

        /// <summary>
        /// Sends each field that differs from DevInfoWriteBackUp, or every field with writeAll.
        /// The STORE DTR commands set DTR0 first (WriteToCGStandard does it).
        /// </summary>
        public void DaliParaWrite(byte addrIdx, bool writeAll)
        {
            DEV_CG_LIGHT_INFO info = DevInfoBackUp[addrIdx].CgLightInfo;
            DEV_CG_LIGHT_INFO last = DevInfoWriteBackUp[addrIdx].CgLightInfo;
            CGAddr addr = (CGAddr)addrIdx;

            if (writeAll || info.DevFadeTime != last.DevFadeTime)
                Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.StoreDtrAsFadeTime, info.DevFadeTime);
            if (writeAll || info.DevFadeRate != last.DevFadeRate)
                Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.StoreDtrAsFadeRate, info.DevFadeRate);

            // The device keeps min <= max: a new minimum above the last maximum is stored after
            // the new maximum, any other minimum before it.
            bool maxFirst = info.DevMinLevel > last.DevMaxLevel;
            if (maxFirst && (writeAll || info.DevMaxLevel != last.DevMaxLevel))
                Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.StoreDtrAsMaxLevel, ToDapc(info.DevMaxLevel));
            if (writeAll || info.DevMinLevel != last.DevMinLevel)
                Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.StoreDtrAsMinLevel, ToDapc(info.DevMinLevel));
            if (!maxFirst && (writeAll || info.DevMaxLevel != last.DevMaxLevel))
                Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.StoreDtrAsMaxLevel, ToDapc(info.DevMaxLevel));

            if (writeAll || info.DevPowerOnLevel != last.DevPowerOnLevel)
                Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.StoreDtrAsPowerOnLevel, ToDapc(info.DevPowerOnLevel));
            if (writeAll || info.DevSysFailLevel != last.DevSysFailLevel)
                Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.StoreDtrAsSysFailLevel, ToDapc(info.DevSysFailLevel));

            for (int i = 0; i < 16; i++)
            {
                bool inGroup = ValBit(info.DevGroup, i);
                if (writeAll || inGroup != ValBit(last.DevGroup, i))
                    Comm.ConnectedComm.WriteToCGStandard(addr, (inGroup ? CGStdCmd.AddToGroup0 : CGStdCmd.RemoveFromGroup0) + i, 0);

                // A scene in use is stored with its level; one left is removed (its level becomes MASK).
                bool inScene = ValBit(info.DevScene, i);
                if (writeAll || inScene != ValBit(last.DevScene, i) || (inScene && info.DevSceneValues[i] != last.DevSceneValues[i]))
                {
                    if (inScene)
                        Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.StoreDtrAsScene0 + i, ToDapc(info.DevSceneValues[i]));
                    else
                        Comm.ConnectedComm.WriteToCGStandard(addr, CGStdCmd.RemoveFromScene0 + i, 0);
                }
            }
        }

        public void DaliInfoRead(byte addrIdx)
        {
            // Runs synchronously and fills DevInfo, not DevInfoBackUp.
            AysnRead task = new AysnRead();
            task.addrIdx = addrIdx;
            task.UIUpdateDelegate = update_details;
            task.DoReadWork(false);
        }

        class AysnRead
        {
            public byte addrIdx;
            public UpdateUIDelegate UIUpdateDelegate;
            public delegate void UpdateUIDelegate(byte addrIdx);

            // The answer byte, or -1 when no normal answer came.
            int Query(CGStdCmd cmd)
            {
                DaliAnswer Answer = Comm.ConnectedComm.WriteToCGStandard((CGAddr)addrIdx, cmd, 0);
                return (Answer != null && Answer.AnswerType == DaliAnswerType.Answer_Received_Normal) ? Answer.AnswerData[0] : -1;
            }

            /// <summary>
            /// Each field falls back to its DevInfoBackUp value when its query gets no normal
            /// answer, so DevInfo is always fully assigned.
            /// </summary>
            public void DoReadWork(bool updateForm)
            {
                DEV_CG_LIGHT_INFO info = DevInfo[addrIdx].CgLightInfo;
                DEV_CG_LIGHT_INFO old = DevInfoBackUp[addrIdx].CgLightInfo;
                int answer;

                answer = Query(CGStdCmd.QueryFadeTimeRate);
                // Fade time in the high nibble, fade rate in the low one.
                info.DevFadeTime = answer < 0 ? old.DevFadeTime : (byte)(answer >> 4);
                info.DevFadeRate = answer < 0 ? old.DevFadeRate : (byte)(answer & 0x0F);
                answer = Query(CGStdCmd.QueryMinLevel);
                info.DevMinLevel = answer < 0 ? old.DevMinLevel : ToPercent(answer);
                answer = Query(CGStdCmd.QueryMaxLevel);
                info.DevMaxLevel = answer < 0 ? old.DevMaxLevel : ToPercent(answer);
                answer = Query(CGStdCmd.QueryPowerOnLevel);
                info.DevPowerOnLevel = answer < 0 ? old.DevPowerOnLevel : ToPercent(answer);
                answer = Query(CGStdCmd.QuerySysFailLevel);
                info.DevSysFailLevel = answer < 0 ? old.DevSysFailLevel : ToPercent(answer);

                int low = Query(CGStdCmd.QueryGroups0_7);
                int high = Query(CGStdCmd.QueryGroups8_15);
                info.DevGroup = (low < 0 || high < 0) ? old.DevGroup : (high << 8) | low;

                for (int i = 0; i < 16; i++)
                {
                    StoreSceneLevel(info, old, i, Query(CGStdCmd.QuerySceneLevel0 + i));
                }
            }
        }
    }
}
