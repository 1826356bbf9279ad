/*
 * A WPF panel for viewing and editing the push-button settings of one device. DaliInfoRead queries
 * eight buttons, five three-byte registers each, plus a power-LED flag, and stores the checked
 * values in DaliInfo.DevInfo. update_details builds one tab page per button from the device's
 * InstantNum and fills each PBPatterns page from DaliInfo.DevInfoBackUp. DaliParaWrite sends a
 * register only when writeAll is set or its DevInfoBackUp values differ from DevInfoWriteBackUp.
 * The static DaliInfo arrays and the static pbNum fields on PBPatterns and PBPatternsVm are shared
 * state, so the page order and pbNum settings below must be kept together.
 */
using System;
using System.Windows.Controls;
using System.IO.DaliClient;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using System.IO.DaliInfo;
using System.Windows;
using System.Windows.Threading;

namespace DALI_KNX_Gateway_DcaApp.View
{
    public partial class CDPushButtonDynamic : UserControl, IPanelOperation
    {
        /// <summary>
        /// Static, so every instance of this control shares it; it is set from InstantNum on each
        /// refresh and bounds the page-filling loop.
        /// </summary>
        private static int TotalPBNum; //相关寄存器配置条目总数
        /// <summary>
        /// Holds the most recently created tab page; AddTabPage overwrites it on every iteration.
        /// </summary>
        private TabItem _tbPageToAdd = null;
        /// <summary>
        /// Holds the device index and a callback together, and fills DevInfo from the device's
        /// parameter registers one query at a time.
        /// </summary>
        private class AysnRead //读取属性值
        {
            public byte AddrIdx; //传入的byte参数
            public UpdateUIDelegate UiUpdateDelegate; //接收的回调
            public delegate void UpdateUIDelegate(byte devIndex);


            /// <summary>
            /// For each button it issues five queries at register bases 32, 40, 48, 56 and 64 plus
            /// the button index. Every reply byte is range-checked, and a bad byte or a failed or
            /// missing reply falls back to the DevInfoBackUp value, so DevInfo never holds an
            /// unchecked byte. The updateForm argument is not read in this body.
            /// </summary>
            public void DoReadWork(bool updateForm)
            {
                DaliAnswer Answer;

                Byte uVi = 0;
                // The loop always covers eight buttons, whatever InstantNum says; for example uVi
                // = 3 queries registers 35, 43, 51, 59 and 67.
                for (uVi = 0; uVi < 8; uVi++) //读0x20-0x27 CommandByShort
                {
                    Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)AddrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_32 + uVi, true);
                    if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                    {
                        // A command byte is kept only if it indexes the label arrays; a reply byte
                        // of 20 with a shorter ShortPressString falls back to the backup value.
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].CommandByShort = (Answer.AnswerData[0] < DEV_PB_PARTIAL_INFO.ShortPressString.Length) ? Answer.AnswerData[0] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].CommandByShort;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].CommandByLong = (Answer.AnswerData[1] < DEV_PB_PARTIAL_INFO.LongPressString.Length) ? Answer.AnswerData[1] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].CommandByLong;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].TargetAddress = (Answer.AnswerData[2] <= (int)PbTargetAddr.Max) ? Answer.AnswerData[2] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].TargetAddress;
                    }
                    else
                    {
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].CommandByShort = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].CommandByShort;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].CommandByLong = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].CommandByLong;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].TargetAddress = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].TargetAddress;
                    }
                    // The second register holds power-on, scene and level, in that byte order;
                    // DaliParaWrite sends them in the same order.
                    Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)AddrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_40 + uVi, true);
                    if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                    {
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].PowerOn = (Answer.AnswerData[0] <= (int)PbPowerOn.Max) ? Answer.AnswerData[0] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].PowerOn;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].SceneNumber = (Answer.AnswerData[1] <= (int)PbSceneNumber.Max) ? Answer.AnswerData[1] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].SceneNumber;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].DapcValue = (Answer.AnswerData[2] <= (int)PbDapcValue.Max) ? Answer.AnswerData[2] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].DapcValue;
                    }
                    else
                    {
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].PowerOn = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].PowerOn;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].SceneNumber = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].SceneNumber;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].DapcValue = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].DapcValue;
                    }

                    Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)AddrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_48 + uVi, true);
                    if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                    {
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpActive = (Answer.AnswerData[0] <= (int)PbFollowUpActive.Max) ? Answer.AnswerData[0] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpActive;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpTimeMinute = (Answer.AnswerData[1] <= (int)PbFollowUpTimeMinute.Max) ? Answer.AnswerData[1] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpTimeMinute;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpTimeSecond = (Answer.AnswerData[2] <= (int)PbFollowUpTimeSecond.Max) ? Answer.AnswerData[2] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpTimeSecond;
                    }
                    else
                    {
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpActive = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpActive; ;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpTimeMinute = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpTimeMinute;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpTimeSecond = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FollowUpTimeSecond;
                    }

                    Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)AddrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_56 + uVi, true);
                    if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                    {
                        // Unlike its neighbours this byte is bounded by the literal 2, so only 0,
                        // 1 and 2 are accepted.
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FunctionActive = (Answer.AnswerData[0] <= 2) ? Answer.AnswerData[0] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FunctionActive;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].DimSpeed = (Answer.AnswerData[1] <= (int)PbDimSpeed.Max) ? Answer.AnswerData[1] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].DimSpeed;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].LedBehavior = (Answer.AnswerData[2] <= (int)PbLedBehavior.Max) ? Answer.AnswerData[2] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].LedBehavior;
                    }
                    else
                    {
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FunctionActive = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].FunctionActive;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].DimSpeed = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].DimSpeed;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].LedBehavior = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].LedBehavior;
                    }

                    // The fifth register carries only two values; its third reply byte is ignored,
                    // and DaliParaWrite sends 0 in that place.
                    Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)AddrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_64 + uVi, true);
                    if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                    {
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].TransientTime = (Answer.AnswerData[0] <= (int)PbTransientTime.Max) ? Answer.AnswerData[0] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].TransientTime;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].Lockable = (Answer.AnswerData[1] <= (int)PbLockable.Max) ? Answer.AnswerData[1] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].Lockable;
                    }
                    else
                    {
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].TransientTime = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].TransientTime;
                        DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].Lockable = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PB[uVi].Lockable;
                    }
                }

                // This is the same register queried for button 0 in the loop's first pass, so
                // PowerLedActive and PB[0].PowerOn are both taken from its first byte.
                Answer = Comm.ConnectedComm.WriteToBRANELIXCmd((CGAddr)AddrIdx, BRANELIXCmd.BRANELIX_Query_Parameter_40, true);
                if ((Answer != null) && (Answer.AnswerType == DaliAnswerType.Answer_Received_Normal))
                {
                    DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PowerLedActive = (Answer.AnswerData[0] <= (int)PbPowerLed.Max) ? Answer.AnswerData[0] : DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PowerLedActive;
                }
                else
                {
                    DaliInfo.DevInfo[AddrIdx].CdInfo.BranelixPbInfo.PowerLedActive = DaliInfo.DevInfoBackUp[AddrIdx].CdInfo.BranelixPbInfo.PowerLedActive;
                }
            }
        }

        /// <summary>
        /// Device index of the last refresh; PowerLEDActiveChanged writes into this device's entry.
        /// </summary>
        private int _curDevIdx = 0;
        /// <summary>
        /// While true, PowerLEDActiveChanged ignores check-box events, so setting the box from
        /// stored data is not copied back as a user edit.
        /// </summary>
        private bool _updating = false;

        /// <summary>
        /// shortPressIndexToParam and shortPressParamToIndex are inverse permutations of 0 to 14:
        /// device code 13 maps to list position 1, and position 1 maps back to 13.
        /// </summary>
        byte[] shortPressIndexToParam = new byte[15] {0, 13, 1, 2, 3, 4, 14, 5, 10, 11, 6, 7, 12, 8, 9};
        int[] shortPressParamToIndex = new int[15] { 0, 2, 3, 4, 5, 7, 10, 11, 13, 14, 8, 9, 12, 1, 6 };
        /// <summary>
        /// The long-press pair is inverse over 0 to 17 exclusive: device code 14 maps to position
        /// 0, and position 0 maps back to 14.
        /// </summary>
        byte[] longPressIndexToParam = new byte[17] { 14, 15, 16, 0, 1, 2, 3, 4, 13, 5, 10, 11, 6, 7, 12, 8, 9 };
        int[] longPressParamToIndex = new int[17] { 3, 4, 5, 6, 7, 9, 12, 13, 15, 16, 10, 11, 14, 8, 0, 1, 2 };
        /// <summary>
        /// Language the tab pages were last built under; AddTabPage compares it with the current
        /// setting to decide on a rebuild.
        /// </summary>
        private string _lan = "";

        public CDPushButtonDynamic()
        {
            this.InitializeComponent();

            // The panel fills itself at construction only when the selected address is not 255.
            if (ContentVm.SelectedDeviceAddr != 255)
                update_details(ContentVm.SelectedDeviceAddr);
        }

        /// <summary>
        /// Fills the panel on the UI thread. Dispatcher.Invoke blocks until the work has run, so
        /// clearing _updating afterwards happens only once the fill is done.
        /// </summary>
        public void update_details(byte devIndex)
        {
            _updating = true;
            if (this.CheckAccess())
            {
                update_details_function(devIndex);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(
                    () => { update_details_function(devIndex); }));
            }
            _updating = false;
        }

        private void AddTabPage(int addingPageNum)
        {
            // The pages are rebuilt when the language has changed or when their count differs from
            // addingPageNum; otherwise the existing pages are reused.
            if (_lan != Properties.Settings.Default.Language || tabControl_Pb.Items.Count != addingPageNum)
            {
                if (tabControl_Pb.Items.Count != 0)
                    tabControl_Pb.Items.Clear();
            }
            // Reached with an empty control either on first use or after the clear above. Each
            // page is named page_PB{i}, the name SelectedUserControl searches for, and gets its
            // own PBPatterns instance.
            if (tabControl_Pb.Items.Count == 0)
            {
                // Records the language now, so an unchanged language and count reuse these pages
                // on the next call.
                _lan = Properties.Settings.Default.Language;
                for (int i = 0; i < addingPageNum; i++)
                {
                    _tbPageToAdd = new TabItem();
                    _tbPageToAdd.Name = string.Format("page_PB{0}", i);
                    _tbPageToAdd.Header = string.Format("PB{0}", i);
                    tabControl_Pb.Items.Add(_tbPageToAdd);
                    _tbPageToAdd.Content = new PBPatterns();
                    // Selecting each new page in turn raises the selection handler and leaves the
                    // last page selected.
                    tabControl_Pb.SelectedValue = _tbPageToAdd;
                }
            }
        }

        /// <summary>
        /// Searches the pages linearly by name and returns that page's PBPatterns, or null when no
        /// page matches or its content is another type. The callers below dereference the result
        /// directly, so the page must already exist from AddTabPage.
        /// </summary>
        private PBPatterns SelectedUserControl(string selectPage)
        {
            PBPatterns returnPBPatterns = (PBPatterns)tabControl_Pb.SelectedContent;

            foreach (var contentItem in tabControl_Pb.Items)
            {
                TabItem result = (TabItem)contentItem;
                if (result.Name == selectPage)
                {
                    if (result.Content is PBPatterns)
                    {
                        return (PBPatterns)result.Content;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the stored settings of one device into the check box and the per-button pages. A
        /// value outside its range leaves the page's current value in place, except for dim speed,
        /// level and the follow-up times, which are reset to 0.
        /// </summary>
        public void update_details_function(byte devIndex)
        {
            _updating = true;

            // Stored before the pages are filled, so later check-box edits go to this device.
            _curDevIdx = (int)devIndex;

            //Add tabItem
            TotalPBNum = DaliInfo.DevInfoBackUp[devIndex].CdInfo.PB.InstantNum;
            // The pages must exist before the loop, which looks each one up by name.
            AddTabPage(DaliInfo.DevInfoBackUp[devIndex].CdInfo.PB.InstantNum);
            // Only the value 1 checks the box; 0 or any other stored value leaves it unchecked.
            if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PowerLedActive == 1)
            {
                checkBox_PowerLED.IsChecked = true;
            }
            else
            {
                checkBox_PowerLED.IsChecked = false;
            }
            // Each page is selected and both static pbNum fields are set to i before its
            // properties are assigned, matching what the selection handler sets for that page.
            for (int i = 0; i < TotalPBNum; i++)
            {
                tabControl_Pb.SelectedIndex = i;
                ViewModel.PBPatternsVm.pbNum = i;
                PBPatterns.pbNum = i;
                // Stops early if InstantNum exceeds the stored button array, so PB is never
                // indexed past its end.
                if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB.Length > i)
                {
                    // The bound check keeps the table lookup in range; a stored code of 13 becomes
                    // list position 1 on the page.
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].CommandByShort < DEV_PB_PARTIAL_INFO.ShortPressString.Length)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).CommandByShort = (byte)shortPressParamToIndex[DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].CommandByShort];
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].CommandByLong < DEV_PB_PARTIAL_INFO.LongPressString.Length)
                    {
                        // Same conversion for long press; a stored code of 0 becomes list position
                        // 3.
                        SelectedUserControl(string.Format("page_PB{0}", i)).CommandByLong = (byte)longPressParamToIndex[DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].CommandByLong];
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].TargetAddress <= (int)PbTargetAddr.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).TargetAddress = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].TargetAddress;
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].SceneNumber <= (int)PbSceneNumber.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).SceneNumber = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].SceneNumber;
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].DimSpeed <= (int)PbDimSpeed.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).DimSpeed = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].DimSpeed;
                    }
                    else
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).DimSpeed = 0;
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].DapcValue <= (int)PbDapcValue.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).DapcValue = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].DapcValue;
                    }
                    else
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).DapcValue = 0;
                    }
                    // This is the only value copied to the page without a range check.
                    SelectedUserControl(string.Format("page_PB{0}", i)).FollowUpActive = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpActive;
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeMinute <= (int)PbFollowUpTimeMinute.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).FollowUpTimeMinute = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeMinute;
                    }
                    else
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).FollowUpTimeMinute = 0;
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeSecond <= (int)PbFollowUpTimeSecond.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).FollowUpTimeSecond = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeSecond;
                    }
                    else
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).FollowUpTimeSecond = 0;
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].PowerOn <= (int)PbPowerOn.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).PowerOn = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].PowerOn;
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].TransientTime <= (int)PbTransientTime.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).TransientTime = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].TransientTime;
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].LedBehavior <= (int)PbLedBehavior.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).LedBehavior = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].LedBehavior;
                    }
                    if (DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].Lockable <= (int)PbLockable.Max)
                    {
                        SelectedUserControl(string.Format("page_PB{0}", i)).Lockable = DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PB[i].Lockable;
                    }
                }
                else
                {
                    break;
                }
            }
            _updating = false;
        }

        /// <summary>
        /// Stores the check-box state into DevInfoBackUp as 1 or 0, where DaliParaWrite later
        /// compares it with DevInfoWriteBackUp.
        /// </summary>
        private void PowerLEDActiveChanged(object sender, System.EventArgs e)
        {
            if (_updating == false)
            {
                if (checkBox_PowerLED.IsChecked == true)
                {
                    DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PowerLedActive = 1;
                }
                else
                {
                    DaliInfo.DevInfoBackUp[_curDevIdx].CdInfo.BranelixPbInfo.PowerLedActive = 0;
                }
            }
        }

        /// <summary>
        /// For each button up to InstantNum, it sends the five registers that DoReadWork reads.
        /// Each three-value group goes out as one write when writeAll is set or when any of its
        /// values differs from DevInfoWriteBackUp, so editing one field resends its whole register.
        /// </summary>
        public void DaliParaWrite(byte addrIdx, bool writeAll)                                 //写设备值
        {
            for (int i = 0; i < DaliInfo.DevInfoBackUp[addrIdx].CdInfo.PB.InstantNum; i++)
            {
                // The first group is short command, long command and target address, sent to
                // register 32 plus the button index.
                if ((writeAll == true) || ((DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].CommandByShort != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].CommandByShort) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].CommandByLong != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].CommandByLong) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].TargetAddress != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].TargetAddress)))
                {
                    Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_32 + i, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].CommandByShort,
                        DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].CommandByLong, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].TargetAddress, true);
                }
                if ((writeAll == true) || ((DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].PowerOn != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].PowerOn) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].SceneNumber != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].SceneNumber) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].DapcValue != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].DapcValue)))
                {
                    Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_40 + i, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].PowerOn,
                            DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].SceneNumber, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].DapcValue, true);
                }
                if ((writeAll == true) || ((DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpActive != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpActive) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeMinute != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeMinute) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeSecond != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeSecond)))
                {
                    Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_48 + i, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpActive,
                            DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeMinute, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FollowUpTimeSecond, true);
                }
                if ((writeAll == true) || ((DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FunctionActive != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FunctionActive) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].DimSpeed != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].DimSpeed) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].LedBehavior != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].LedBehavior)))
                {
                    Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_56 + i, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].FunctionActive,
                            DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].DimSpeed, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].LedBehavior, true);
                }
                // Only two values are compared here; the third byte of this register is always
                // sent as 0.
                if ((writeAll == true) || ((DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].TransientTime != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].TransientTime) ||
                (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].Lockable != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].Lockable)))
                {
                    Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_64 + i, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].TransientTime,
                            DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[i].Lockable, 0, true);
                }
            }
            // Sent after the button loop, so when both change, this write to register 40 lands
            // after button 0's own write there and its first byte ends as the LED flag.
            if ((writeAll == true) || (DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PowerLedActive != DaliInfo.DevInfoWriteBackUp[addrIdx].CdInfo.BranelixPbInfo.PowerLedActive))
            {
                // The flag goes in the first byte of parameter 40, the register DoReadWork reads
                // it from. The other two bytes carry button 0's scene and level, which share it.
                Comm.ConnectedComm.WriteToBRANELIXValue((CGAddr)addrIdx, BRANELIXValueType.BRANELIX_Parameter_40, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PowerLedActive,
                        DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[0].SceneNumber, DaliInfo.DevInfoBackUp[addrIdx].CdInfo.BranelixPbInfo.PB[0].DapcValue, true);
            }
        }

        /// <summary>
        /// Despite its name, the read runs on the calling thread and blocks until all 41 queries
        /// finish: eight buttons times five, plus the power-LED query. Results land in DevInfo, not
        /// in the DevInfoBackUp the panel displays.
        /// </summary>
        public void DaliInfoRead(byte addrIdx)                               //读设备值
        { 
            //创建一个工作类，并将想要调用的相关参数传入
            AysnRead myAysnRead = new AysnRead();
            myAysnRead.AddrIdx = addrIdx;
            myAysnRead.UiUpdateDelegate = new AysnRead.UpdateUIDelegate(update_details);
            myAysnRead.DoReadWork(false);
        }

        /// <summary>
        /// Keeps both static pbNum fields equal to the selected page index whenever the user
        /// switches pages.
        /// </summary>
        private void TabControl_Pb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl temp_tabControl = sender as TabControl;
            if (temp_tabControl != null)
            {
                // SelectionChanged is a bubbling routed event, so the name check ignores selection
                // changes raised by selectors nested inside the pages.
                if (temp_tabControl.Name == "tabControl_Pb")
                {
                    PBPatterns.pbNum = tabControl_Pb.SelectedIndex;
                    ViewModel.PBPatternsVm.pbNum = tabControl_Pb.SelectedIndex;
                }
            }
            // Marking the event handled stops it from bubbling further to parent selectors.
            e.Handled = true;
        }
    }
}
