/*
 * Backs the gateway's device page: a fixed row of numbered slots in TreeViewItems, a list of
 * unplaced devices in DeviceTypeList, the text fields of the selected unit, and commands that
 * search, read, write, unbind and re-address DALI units over a KNX link. Commands work on the
 * static DaliInfo arrays indexed by SelectedDeviceAddr; the fields are filled from DevInfoBackUp,
 * and edits go into the arrays and are then saved with SaveFile and SaveBackUpFile. Bus jobs first
 * call CreateKnxConnection when the link is missing or fails its check. That method subscribes
 * HandleFrameReceived, which routes gateway replies to the addressing handlers, and
 * DisconnectConnection removes the handler again.
 */
namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO.DaliClient;
    using System.IO.DaliInfo;
    using System.IO.Ports;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using System.Windows.Data;
    using System.Windows.Controls;
    using View;
    using System.Windows.Markup;
    using System.Windows.Media.TextFormatting;
    using System.ComponentModel.Design;
    using System.Windows.Media.Media3D;
    using System.Windows.Documents;
    using Knx.Ets.Sdk;

    public partial class ContentVm : INotifyPropertyChanged
    {
        frmDaliCommandSequence daliCommandSequence;
        private ICommand _searchCommand;
        private ICommand _deviceNumberBindingCommand;
        private ICommand _readCommand;
        private ICommand _writeAllCommand;
        private ICommand _writePartialCommand;
        private ICommand _writeAllMultiDevicesCommand;
        private ICommand _writePartialMultiDevicesCommand;
        private ICommand _confirmWriteCommand;
        private ICommand _selectedItemChangedCommand;
        private ICommand _multiDevicesSelectionChangedCommand;
        private ICommand _dropCommand;
        private ICommand _toListBoxDropCommand;
        private ICommand _sortByTypeCommand;
        private ICommand _sortByDeviceNumCommand;
        private ICommand _sortByLocationCommand;
        private ICommand _deleteAddressCommand;
        private ICommand _copyDeviceCommand;
        private ICommand _selectTabItemChangedCommand;
        private ICommand _loadCommand;
        private ICommand _saveCommand;
        private ICommand _sendDaliCmdCommand;
        private ICommand _aboutCommand;
        private ICommand _updateCommand;
        private ICommand _textBoxLocationChangedCommand;
        private ICommand _contentVmLoaded;
        /// <summary>
        /// Static, so the last unit clicked in the tree is shared by every instance;
        /// SelectedItemChanged and the drop handling set it.
        /// </summary>
        public static DataItem copyDataItem;
        public static bool IsDeviceNumNull;
        /// <summary>
        /// Static mode flag, set by the two multi-device commands before the selection window opens
        /// and read by ConfirmWriteCommand when the window confirms.
        /// </summary>
        private static bool _isDownloadAll;
        private bool _progressIndeterminate = false;
        private bool _isSearchedFinish = true;
        /// <summary>
        /// Last slot header clicked; DropCommand uses it as the drop target.
        /// </summary>
        private DataItem _selectedTreeViewItem;
        /// <summary>
        /// Unit entry last clicked with the left button; ToListBoxDropCommand removes this entry
        /// from its slot.
        /// </summary>
        public static DataItem SelectedDeviceItem;

        private ICommand _fileDropCommand;
        private string _deviceNum;
        private string _location;
        private string _shortAddress;
        private string _group;
        private string _scene;
        private double _progressing;
        private DataItem _bindingSelectItem;
        private bool _isWinClose;

        /// <summary>
        /// Devices not placed in any slot; ToListBoxDropCommand adds to it, and the sort commands
        /// replace it with a sorted copy.
        /// </summary>
        private ObservableCollection<DataItem> _deviceTypeList = new ObservableCollection<DataItem>();
        /// <summary>
        /// One slot per possible unit, created in the constructor; a slot holds its device as
        /// Items[0].
        /// </summary>
        private ObservableCollection<DataItem> _treeViewItems = new ObservableCollection<DataItem>();
        private ObservableCollection<DataItem> _bindingDataItems = new ObservableCollection<DataItem>();
        private ObservableCollection<TabItem> _tabItems = new ObservableCollection<TabItem>();
        private Visibility _waitVisibility = Visibility.Collapsed;
        /// <summary>
        /// One instance of each configuration panel is created with the view model and kept for its
        /// lifetime.
        /// </summary>
        public LightConfigure PanelLightConfig = new LightConfigure();
        public LedModuleConfigure PanelLedModuleConfig = new LedModuleConfigure();
        public EmLightConfigure PanelEmLightConfig = new EmLightConfigure();
        public EmLightConfigureBranelix PanelEmLightConfigBranelix = new EmLightConfigureBranelix();
        public ConvertorConfigure PanelConverterConfig = new ConvertorConfigure();
        public SwitchConfigure PanelSwitchConfig = new SwitchConfigure();
        public RelayModuleConfigure PanelRelayModule = new RelayModuleConfigure();
        public CrLightConfigure PanelCrLightConfig = new CrLightConfigure();
        public CrLightConfigure2 PanelCrLightConfig2 = new CrLightConfigure2();
        public ControlDeviceConfigure1 PanelCdConfig1 = new ControlDeviceConfigure1();
        public CDMultiSensorConfigureMaster PanelCdMultiSensorMasterConfig = new CDMultiSensorConfigureMaster();
        public CDMultiSensorConfigureMaster2 PanelCdMultiSensorMasterConfig2 = new CDMultiSensorConfigureMaster2();
        public CDMultiSensorConfigureSlave PanelCdMultiSensorSlaveConfig = new CDMultiSensorConfigureSlave();
        public PushButtonConfigure PanelPushButtonConfig = new PushButtonConfigure();
        public CDPushButtonConfigure PanelCdPushButtonConfig = new CDPushButtonConfigure();
        public CDPushButtonDynamic PanelPbDynamic = new CDPushButtonDynamic();

        private const int USBAddressingTimeInterval = 30;
        private const int TCPAddressingTimeInterval = 30;
        private const int KNXAddressingTimeInterval = 60;
        private const int AddressingTimeIntervalFast = 30;
        private const int AddressingTerminateCnt = 3;
        private int AddressingProcedureCnt = 0;
        private int DaliErrorCnt = 0;
        private int AddressingTimeInterval = 40;
        private byte NewDaliDevAddr;
        private const int AddressingCompareTimeOutCnt = 350;

        private bool ReadEndStatus = false;
        private byte ShortAddrForLocation = 0;

        private byte CurCheckIndex = 0;

        private byte discoveryGroupAddress = 0;
        private UInt32 discoverySearchAddrCurrent = 0;
        private UInt32 discoverySearchAddrNew = 0;
        private UInt32 discoverySearchAddrUpper = 0;
        private UInt32 discoverySearchAddrLower = 0;
        private int discoveryCompareTimeOutCnt = 0;

        /// <summary>
        /// Progress timer; the search failure path stops it and also resets the bar.
        /// </summary>
        private readonly DispatcherTimer _timerProgress = new DispatcherTimer();

        public DaliAnswer Answer = new DaliAnswer();
        private Dictionary<byte, byte> _devStatus = new Dictionary<byte, byte>();

        /// <summary>
        /// Builds a fresh, unconnected view model: any earlier link is torn down and one empty slot
        /// per possible unit is created before the saved layout is loaded.
        /// </summary>
        public ContentVm()
        {
            SetUpPanelList();

            // Starts at 255 until a unit is picked in the tree; the commands index the DaliInfo
            // arrays with it.
            SelectedDeviceAddr = 255;
            SelectedDevicesList = new List<int>();
            AddressingState = addressing_state.AddressingIdle;

            // Comm.ConnectedComm and MainWindowVm._deviceManagement are static, so a link and
            // handler left by an earlier instance are removed here before this one is marked
            // unconnected.
            DisconnectConnection();
            IsConnection = false;

            for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
            {
                // Each slot header is the localized word for Device followed by its index, for
                // example Device7, and SelectedItemChanged tells slots from units by that word.
                // The slot is created with short address 255 and IsExpandable true, which
                // DropCommand requires before it accepts a device.
                DataItem TreeViewItem = new DataItem(string.Format("{0}{1}", LanguageSwitch.XmlLangDictionary.Get("Device", "Device"), i), 255, 255, 0, 255, "", false, true);
                TreeViewItems.Add(TreeViewItem);
                TreeViewItem.IsExpandable = true;
            }
            // Every entry of both arrays is created here, before LoadFile fills them; the commands
            // below index them with no null check.
            for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
            {
                DaliInfo.DevInfo[i] = new DEV_INFO();
                DaliInfo.DevInfoBackUp[i] = new DEV_INFO();
            }
            // The file names combine the directory, the project id and the device's individual
            // address, and the Old names omit the project id. Without a device, none of the four
            // paths is assigned here.
            if (DeviceWrapper._device != null)
            {
                binFilePath = MainWindowVm.DirectoryPath + "\\MelmeMex_" + MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString + ".bin";
                binBackUpFilePath = MainWindowVm.DirectoryPath + "\\MelmeMex_BackUp_" + MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString + ".bin";
                binFilePathOld = MainWindowVm.DirectoryPath + "\\MelmeMex_" + DeviceWrapper._device.IndividualAddressString + ".bin";
                binBackUpFilePathOld = MainWindowVm.DirectoryPath + "\\MelmeMex_BackUp_" + DeviceWrapper._device.IndividualAddressString + ".bin";
            }

            // Runs last, after the arrays exist and the paths are set.
            LoadFile();
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Get-only, so the slot collection itself is never replaced; only its items and headers
        /// change.
        /// </summary>
        public ObservableCollection<DataItem> TreeViewItems
        {
            get
            {
                return _treeViewItems;
            }
        }

        public ObservableCollection<DataItem> DeviceTypeList
        {
            get
            {
                return _deviceTypeList;
            }
            set
            {
                _deviceTypeList = value;
                OnPropertyChanged("DeviceTypeList");
            }
        }

        public string DeviceNum
        {
            get
            {
                return _deviceNum;
            }
            set
            {
                _deviceNum = value;
                OnPropertyChanged("DeviceNum");
            }
        }

        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        public string ShortAddress
        {
            get
            {
                return _shortAddress;
            }
            set
            {
                _shortAddress = value;
                OnPropertyChanged("ShortAddress");
            }
        }

        public string Group
        {
            get
            {
                return _group;
            }
            set
            {
                _group = value;
                OnPropertyChanged("Group");
            }
        }

        public string Scene
        {
            get
            {
                return _scene;
            }
            set
            {
                _scene = value;
                OnPropertyChanged("Scene");
            }
        }

        public double Progressing
        {
            get
            {
                return _progressing;
            }
            set
            {
                _progressing = value;
                OnPropertyChanged("Progressing");
            }
        }

        public bool ProgressIndeterminate
        {
            get
            {
                return _progressIndeterminate;
            }
            set
            {
                _progressIndeterminate = value;
                OnPropertyChanged("ProgressIndeterminate");
            }
        }

        public DataItem BindingSelectItem
        {
            get
            {
                return _bindingSelectItem;
            }
            set
            {
                _bindingSelectItem = value;
                OnPropertyChanged("BindingSelectItem");
            }
        }

        public bool IsWinClose
        {
            get
            {
                return _isWinClose;
            }
            set
            {
                _isWinClose = value;
                OnPropertyChanged("IsWinClose");
            }
        }

        public ICommand ContentVmLoaded
        {
            get
            {
                return _contentVmLoaded ?? (_contentVmLoaded = new RelayCommand((object o) =>
                {
                }));
            }
        }

        public ICommand DeleteAddressCommand
        {
            get
            {
                return _deleteAddressCommand ?? (_deleteAddressCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        // Any running identify timer is stopped before the selected unit's data is
                        // changed.
                        ContentBinding.timerIdentify_Stop();
                        // The unit is unaddressed on the bus and its working entry reset only when
                        // the working and saved device numbers agree: both zero, or the same
                        // nonzero number. DevNum 4 in both arrays deletes it; DevNum 4 working and
                        // 2 saved only clears the saved entry below.
                        if ((DaliInfo.DevInfo[SelectedDeviceAddr].DevNum == 0 && DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum == 0) || (DaliInfo.DevInfo[SelectedDeviceAddr].DevNum != 0) && DaliInfo.DevInfo[SelectedDeviceAddr].DevNum == DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum)
                        {
                            DeleteAddress();
                            DaliInfo.DevInfo[SelectedDeviceAddr] = new DEV_INFO();
                            DaliInfo.DevInfoWriteBackUp[SelectedDeviceAddr] = new DEV_INFO();
                        }
                        DeviceNum = "?";
                        // The saved entry is cleared in every case. Both files are then saved, and
                        // ClearDaliDeviceList plus LoadFile rebuild the tree and list from the
                        // saved file so the view shows the change.
                        DaliInfo.DevInfoBackUp[SelectedDeviceAddr] = new DEV_INFO();
                        SaveFile();
                        SaveBackUpFile();
                        ClearDaliDeviceList();
                        LoadFile();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("DeleteAddressCommand", e.Message);
                    }
                }));
            }
        }

        private async void DeleteAddress()
        {
            // Taken before the first await: the caller resets DevInfo[SelectedDeviceAddr] right
            // after this call returns.
            var addr = SelectedDeviceAddr;
            var devType = DaliInfo.DevInfo[addr].DevType;
            await Task.Run(() =>
            {
                // Runs on a worker thread and reconnects first when needed; the null-conditional
                // calls skip sending only when ConnectedComm is null.
                if ((MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected()) || !Comm.CheckCommStatus())
                {
                    CreateKnxConnection();
                }

                StartQuiescent();
                // Types from 100 up are control devices and take the device command set; lower
                // types are control gear. The 255 argument is the DALI value that, stored as a
                // short address, leaves the unit without one.
                if (devType >= 100)
                {
                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr) addr, CDDevCmd.StoreDtrAsShortAddr, 255, 0);
                }
                else
                {
                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)addr, CGStdCmd.StoreDtrAsShortAddr, 255);
                }
                StopQuiescent();
            });

        }

        public ICommand CopyDeviceCommand
        {
            get
            {
                return _copyDeviceCommand ?? (_copyDeviceCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("CopyDeviceCommand", e.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// An InvalidOperationException from SearchDevice is shown to the user and stops the
        /// progress timer and bar. Any other exception is only logged, and the progress state is
        /// left as it is.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ?? (_searchCommand = new RelayCommand((object o) =>
                                             {
                                                 try
                                                 {
                                                     SearchDevice();
                                                 }
                                                 catch (InvalidOperationException e)
                                                 {
                                                     MessageBox.Show(LanguageSwitch.XmlLangDictionary.Get("SearchFailedError", "Search failed, please check the device and try again."));
                                                     _timerProgress.Stop();
                                                     Progressing = 0;
                                                     ProgressIndeterminate = false;
                                                     
                                                    MainWindowVm.Log.WritingLog("SearchCommandInvalidOperationException", e.Message);
                                                    
                                                 }

                                                 catch (Exception e)
                                                 {
                                                     MainWindowVm.Log.WritingLog("SearchCommandException", e.Message);
                                                 }

                                             }));

        /// <summary>
        /// Opens the connection when it is missing or fails its status check, as each bus job does
        /// before it sends.
        /// </summary>
        internal void ConnectIfNeeded()
        {
            if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                CreateKnxConnection();
        }

        /// <summary>
        /// Opens the link in two layers: an ETS device management session for the gateway's
        /// individual address, then the Comm connection on top of it. IsConnection ends true only
        /// when both are up with ReadChanges access and Comm passes its status check, and callers
        /// test it afterwards. Failures reset the progress bar, tear down both layers and show a
        /// message instead of throwing.
        /// </summary>
        private void CreateKnxConnection()
        {
            try
            {
                IsConnection = false;
                if ((MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected()) || !Comm.CheckCommStatus())
                {
                    IsConnection = false;
                    // Without a loaded, real individual address no session can be opened, and
                    // 0xFFFF counts as none. The user is told, and nothing is created.
                    if (!DeviceWrapper._device.HasIndividualAddress || DeviceWrapper._device.IndividualAddress == 0xFFFF || DeviceWrapper._device.IndividualAddressLoaded == false)
                    {
                        MessageBox.Show(LanguageSwitch.XmlLangDictionary.Get("ConnectionError", "Can not connect to this device. Please check the interface or individual address."));
                        Progressing = 0;
                        ProgressIndeterminate = false;
                        return;
                    }
                }

                // The old session is disposed before a new one replaces it.
                MainWindowVm._deviceManagement?.Dispose();

                if (!IsConnection)
                {

                    MainWindowVm._deviceManagement = MainWindowVm._project.Root.CreateDeviceManagement(DeviceWrapper._device.IndividualAddress.Value, uint.MaxValue, false);
                    MainWindowVm._deviceManagement.Connect();

                    // Without ReadChanges access, the user is asked for the BCU key on the UI
                    // thread at idle priority, and Invoke blocks the calling worker until the
                    // dialog closes. A cancelled dialog leaves the key at 0, which is still tried.
                    if (MainWindowVm._deviceManagement.AccessLevel != DeviceAccessLevel.ReadChanges)
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                        {
                            Knx.Ets.Sdk.Dialogs.BcuKeyDialog bcuKeyDialog = new Knx.Ets.Sdk.Dialogs.BcuKeyDialog();
                            bool? result = bcuKeyDialog.ShowDialog();
                            uint bcuKey = 0;
                            if (result != null && result == true)
                            {
                                bcuKey = bcuKeyDialog.BcuKey;
                            }
                            MainWindowVm._deviceManagement.TryChangeAuthorization(bcuKey, 0xFF);
                        }));
                    }

                    // Access is checked again after the key attempt, and only with ReadChanges is
                    // the Comm connection created on this session.
                    if (MainWindowVm._deviceManagement != null && (MainWindowVm._deviceManagement.AccessLevel == DeviceAccessLevel.ReadChanges))
                    {
                        Comm.CreateConnection(MainWindowVm._deviceManagement);

                        if (Comm.ConnectedComm != null && Comm.ConnectedComm.IsConnected() && Comm.CheckCommStatus())
                        {
                            // Subscribed only after a working link. DisconnectConnection removes
                            // the handler before destroying the link, so replies stop reaching
                            // this instance.
                            Comm.ConnectedComm.Transport.MessageReceived += HandleFrameReceived;
                            IsConnection = true;
                        }
                        else
                        {
                            IsConnection = false;
                        }
                    }

                }

            }
            catch (Exception e)
            {
                Progressing = 0;
                ProgressIndeterminate = false;

                DisconnectConnection();
                IsConnection = false;
                
                MessageBox.Show(LanguageSwitch.XmlLangDictionary.Get("ConnectionError", "Can not connect to this device. Please check the interface or individual address."));
                MainWindowVm.Log.WritingLog("CreateKnxConnection", e.Message);
            }
        }

        /// <summary>
        /// Tears down in reverse order of CreateKnxConnection: handler, Comm link, device
        /// management session, then the timer and progress bar. The handler and session steps are
        /// skipped when they are absent.
        /// </summary>
        private void DisconnectConnection()
        {
            if (Comm.ConnectedComm != null)
            {
                Comm.ConnectedComm.Transport.MessageReceived -= HandleFrameReceived;
            }
            Comm.DestroyConnection();
            if (MainWindowVm._deviceManagement != null)
            {
                MainWindowVm._deviceManagement.Dispose();
                MainWindowVm._deviceManagement = null;
            }
            CloseDaliTimer();
            ProgressIndeterminate = false;
            Progressing = 0;
        }

        /// <summary>
        /// Runs for each frame from the transport, on the thread that raises MessageReceived.
        /// Frames failing DaliExpect.IsFrameValid are dropped, and byte 0 picks the reply kind.
        /// </summary>
        private void HandleFrameReceived(byte[] buffer)
        {
            if (!DaliExpect.IsFrameValid(buffer))
                return;

            if (buffer[0] == 2)
            {
                // Kind 2 carries a unit's info in bytes 2 to 9. Data type 2 goes to the base info
                // handler, 0x0B goes to the additional info handler, and other types are ignored.
                if (DaliExpect.GetDataType(buffer) == 2)
                {
                    DaliAddressingBaseInfoReceived(buffer[2], buffer[3], buffer[4], buffer[5], buffer[6], buffer[7], buffer[8], buffer[9]);
                }
                else if (DaliExpect.GetDataType(buffer) == 0x0B)
                {
                    DaliAddressingAdditionalInfoReceived(buffer[2], buffer[3], buffer[4], buffer[5], buffer[6], buffer[7], buffer[8], buffer[9]);
                }
            }
            else if (buffer[0] == 4)
            {
                // addressing reply search addr
                if ((buffer[1] & (0x80)) != 0)
                {
                    // The high bit flags this reply, and the low seven bits are the unit address,
                    // so byte 1 of 0x85 gives unit 5. Addresses past the slot count are dropped
                    // before any array is touched.
                    var deviceAddress = (byte)(buffer[1] & (~0x80));
                    if(deviceAddress>=Constant.CONST_DALI_MAX_ECG_NUM) return;
                    
                    // The eight bytes from DaliInfoStartIdx are copied out, so the handler gets
                    // its own array rather than the frame buffer.
                    var randomAddress = new byte[8];
                    Array.Copy(buffer, DaliExpect.DaliInfoStartIdx, randomAddress, 0, 8);
                    DaliAddressingSerialNumReceived(deviceAddress, randomAddress);
                }
            }
            else if (buffer[0] == 9)
            {
                // Kind 9 ends the addressing run as failed.
                DaliAddressingFailed("error");
            }
        }
        public ICommand DeviceNumberBindingCommand
        {
            get
            {
                return _deviceNumberBindingCommand ?? (_deviceNumberBindingCommand = new RelayCommand((object o) =>
                {
                    DownLoadDeviceNum();
                }));
            }
        }

        /// <summary>
        /// Replaces the gateway's binding list with the device numbers of the saved layout. The list
        /// is erased first, then every unit that has a device number gets one binding under it
        /// (DevNum - 1): a lamp binding for control gear, a sensor binding for control devices,
        /// with the group mask and levels, or the resolution, of DevInfoBackUp.
        /// </summary>
        private async void DownLoadDeviceNum()
        {
            try
            {
                // The bar spins for the whole job and is stopped in finally. This also happens
                // when the connection fails, since the early return inside the task still reaches
                // finally, or when a send throws.
                ProgressIndeterminate = true;
                await Task.Run(() =>
                {
                    if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                    {
                        CreateKnxConnection();
                    }
                    if (!IsConnection)
                    {
                        return;
                    }

                    Comm.ConnectedComm?.EraseBindingDevices();
                    for (byte i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        DEV_INFO info = DaliInfo.DevInfoBackUp[i];
                        // Units with no device number, no short address or no type are skipped, so
                        // after the erase they have no binding at all.
                        if (info.DevNum == 0 || info.ShortAddr == 0xFF || info.DevType == 0xFF)
                        {
                            continue;
                        }
                        // Types below 100 are control gear, as in DeleteAddress.
                        if (info.DevType < 100)
                        {
                            // Device numbers are stored one-based, with 0 meaning none, so DevNum
                            // 1 is sent as binding 0.
                            Comm.ConnectedComm?.DownloadOneLampBindingInfo((byte)(info.DevNum - 1), info.ShortAddr, (byte)info.DevType, (ushort)info.CgLightInfo.DevGroup, info.CgLightInfo.DevMinLevel, info.CgLightInfo.DevMaxLevel);
                        }
                        else
                        {
                            Comm.ConnectedComm?.DownloadOneSensorBindingInfo((byte)(info.DevNum - 1), info.ShortAddr, (byte)info.DevType, (ushort)info.CdInfo.DevGroup, info.CdInfo.Resolution);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                MainWindowVm.Log.WritingLog("DownLoadDeviceNum", e.Message);
            }
            finally
            {
                ProgressIndeterminate = false;
            }
        }

        public ICommand ReadCommand
        {
            get
            {
                return _readCommand ?? (_readCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        ReadDeviceInfo();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("ReadCommand", e.Message);
                    }
                }));
            }
        }

        public ICommand WriteAllCommand
        {
            get
            {
                return _writeAllCommand ?? (_writeAllCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        // The single-device write reuses the multi-device path, with the list
                        // reset to just the selected address. Both files are saved as soon as
                        // WriteDeviceInfo returns.
                        SelectedDevicesList.Clear();
                        SelectedDevicesList.Add(SelectedDeviceAddr);
                        
                        WriteDeviceInfo(true);
                        SaveFile();
                        SaveBackUpFile();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("WriteAllCommand", e.Message);
                    }

                }));
            }
        }

        public ICommand WritePartialCommand
        {
            get
            {
                return _writePartialCommand ?? (_writePartialCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        SelectedDevicesList.Clear();
                        SelectedDevicesList.Add(SelectedDeviceAddr);
                        
                        // Same as WriteAllCommand, except that it passes false, the value
                        // ConfirmWriteCommand takes from _isDownloadAll after a partial selection.
                        WriteDeviceInfo(false);
                        SaveFile();
                        SaveBackUpFile();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("WritePartialCommand", e.Message);
                    }

                }));
            }
        }

        public ICommand WriteAllMultiDevicesCommand
        {
            get
            {
                return _writeAllMultiDevicesCommand ?? (_writeAllMultiDevicesCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        _isDownloadAll = true;
                        // The full write opens the selection window modally, so this call waits
                        // for it to close. The partial write below uses Show, which returns at
                        // once.
                        MainWindowVm._selectMultiDevices.ShowDialog();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("WriteAllMultiDevicesCommand", e.Message);
                    }

                }));
            }
        }

        public ICommand WritePartialMultiDevicesCommand
        {
            get
            {
                return _writePartialMultiDevicesCommand ?? (_writePartialMultiDevicesCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        _isDownloadAll = false;
                        MainWindowVm._selectMultiDevices.Show();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("WritePartialMultiDevicesCommand", e.Message);
                    }

                }));
            }
        }

        public ICommand ConfirmWriteCommand
        {
            get
            {
                return _confirmWriteCommand ?? (_confirmWriteCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        // The window closes on a change to true only, so it is set back first.
                        IsWinClose = false;
                        IsWinClose = true;
                        // Uses the mode stored by whichever multi-device command opened the
                        // window.
                        WriteDeviceInfo(_isDownloadAll);
                        SaveFile();
                        SaveBackUpFile();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("WritePartialCommand", e.Message);
                    }

                }));
            }
        }

        public ICommand SelectedItemChangedCommand => _selectedItemChangedCommand ?? (_selectedItemChangedCommand = new RelayCommand(SelectedItemChanged));

        /// <summary>
        /// Tree selections are told apart by header: unit entries lack the localized Device word,
        /// and slots contain it. A unit is taken as the selection only while the left button is
        /// down, so selection changes made without a click leave the fields alone.
        /// </summary>
        private void SelectedItemChanged(object args)
        {
            ContentBinding.timerIdentify_Stop();
            DataItem selectTreeViewItem = (DataItem) args;
            if (!selectTreeViewItem.Header.Contains(LanguageSwitch.XmlLangDictionary.Get("Device", "Device")) && (Mouse.LeftButton == MouseButtonState.Pressed))
            {
                SelectedDeviceItem = (DataItem) args;
                // The address comes from header characters 1 and 2 with everything except digits
                // and dots removed, so 05 there gives 5, and 7 followed by a space gives 7.
                SelectedDeviceAddr = byte.Parse(Regex.Replace(selectTreeViewItem.Header.Substring(1,2), @"[^\d.\d]", ""));
                // Device numbers are one-based, with 0 for none: 0 shows ?, and 3 shows 2.
                DeviceNum = (DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum == 0) ? "?" : (DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum - 1).ToString();
                Location = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].Location;
                ShortAddress = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].ShortAddr.ToString();
                Group = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].InfoGroupString();
                Scene = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].InfoSceneString();
                copyDataItem = (DataItem) args;
            }
            else if (selectTreeViewItem.Header.Contains(LanguageSwitch.XmlLangDictionary.Get("Device", "Device")))
            {
                // A slot is only remembered as the drop target, and the fields keep showing the
                // last unit.
                _selectedTreeViewItem = (DataItem)args;
            }
        }

        public ICommand DropCommand
        {
            get
            {
                return _dropCommand ?? (_dropCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        // Ignored while a file is being dropped or when no slot was clicked.
                        // IsExpandable is set back to true whenever a device leaves a slot, and
                        // the drop is refused while it is false.
                        if (_selectedTreeViewItem == null || ContentBinding.IsDropFile)
                        {
                            return;
                        }
                        if (_selectedTreeViewItem.IsExpandable == false)
                        {
                            return;
                        }

                        ReplaceDevice();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("DropCommand", e.Message);

                    }


                }));
            }
        }

        /// <summary>
        /// Handles a device dropped onto a slot. It finds the slot holding the selected device and
        /// frees every other slot whose child has the same short address as that slot's header. It
        /// then makes the drop target the selection.
        /// Tree bookkeeping only, and not called: DropCommand runs the full ReplaceDevice
        /// (ContentVm.ReplaceDevice.cs), which frees the device's old slot and selects its new address itself.
        /// Running this one after it would select the slot index instead of that address.
        /// </summary>
        private async void ReplaceDeviceInTree()
        {
            try
            {
                for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                {
                    if (TreeViewItems[i].Items.Count != 0)
                    {
                        DataItem tempTreeViewItem = TreeViewItems[i].Items[0];
                        // Finds the first slot whose device has the selected short address. The
                        // inner loop then frees other slots whose device matches that slot's own
                        // header short address.
                        if (tempTreeViewItem.ShortAddr == SelectedDeviceAddr)
                        {
                            for (int j = 0; j < Constant.CONST_DALI_MAX_ECG_NUM; j++)
                            {
                                if (j==SelectedDeviceAddr)
                                {
                                    continue;
                                }
                                if (TreeViewItems[j].Items.Count != 0)
                                {
                                    DataItem tempTreeViewItem2 = TreeViewItems[j].Items[0];
                                    if (tempTreeViewItem2.ShortAddr == TreeViewItems[i].ShortAddr)
                                    {
                                        TreeViewItems[j].Items.Remove(tempTreeViewItem2);
                                        TreeViewItems[j].IsExpandable = true;
                                        // Cuts the location suffix: Device3 - Kitchen splits into
                                        // Device3 plus a space, and the trailing space is dropped.
                                        if (TreeViewItems[j].Header.Contains("-"))
                                        {
                                            string[] str = TreeViewItems[j].Header.Split('-');
                                            TreeViewItems[j].Header = str[0].Substring(0, str[0].Length - 1);
                                        }

                                        if (!DeviceTypeList.Contains(tempTreeViewItem2))
                                        {
                                            DeviceTypeList.Add(tempTreeViewItem2);
                                        }

                                        DeviceNum = "?";
                                        DaliInfo.DevInfo[SelectedDeviceAddr].DevNum = 0;
                                        DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum = 0;
                                        SaveFile();
                                        SaveBackUpFile();
                                        break;
                                    }
                                }
                            }
                            
                            break;
                        }
                    }
                }
                // Sorted by header into a new collection, so the setter raises the change for the
                // bound list.
                DeviceTypeList = new ObservableCollection<DataItem>(DeviceTypeList.OrderBy(i => i.Header));
            }
            catch (Exception e)
            {
                MainWindowVm.Log.WritingLog($"ToListBoxDropCommand{SelectedDeviceAddr}", e.Message);
            }

            SelectedDeviceItem = _selectedTreeViewItem;
            // A slot's position in TreeViewItems is its index.
            SelectedDeviceAddr = (byte) TreeViewItems.IndexOf(_selectedTreeViewItem);
            DeviceNum = (DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum == 0) ? "?" : (DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum - 1).ToString();
            Location = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].Location;
            ShortAddress = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].ShortAddr.ToString();
            Group = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].InfoGroupString();
            Scene = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].InfoSceneString();
            copyDataItem = _selectedTreeViewItem;
        }

        public ICommand ToListBoxDropCommand
        {
            get
            {
                return _toListBoxDropCommand ?? (_toListBoxDropCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        // Ignored during file drops and for entries not marked draggable.
                        if (ContentBinding.IsDropFile)
                        {
                            return;
                        }
                        if (!SelectedDeviceItem.IsDraggable)
                        {
                            return;
                        }

                        for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                        {
                            if (TreeViewItems[i].Items.Count != 0)
                            {
                                // The slot holding the dragged entry is found by matching headers.
                                // A copy built from the working DevInfo entry goes to the list,
                                // and the original is removed from the slot, which makes the slot
                                // accept drops again.
                                if (TreeViewItems[i].Items[0].Header == SelectedDeviceItem.Header)
                                {
                                    
                                    DataItem tempTreeViewItem = new DataItem(SelectedDeviceItem.Header, DaliInfo.DevInfo[SelectedDeviceAddr].ShortAddr, (byte)DaliInfo.DevInfo[SelectedDeviceAddr].DevType, DaliInfo.DevInfo[SelectedDeviceAddr].ArticleNum, 255, DaliInfo.DevInfo[SelectedDeviceAddr].Location, true, false);

                                    MainWindowVm.Log.WritingLog("ToListBoxDropCommand", $"shortAddr{DaliInfo.DevInfo[SelectedDeviceAddr].ShortAddr}");
                                    TreeViewItems[i].Items.Remove(SelectedDeviceItem);
                                    TreeViewItems[i].IsExpandable = true;
                                    // Removes the location suffix the same way: Device3 - Kitchen
                                    // becomes Device3.
                                    if (TreeViewItems[i].Header.Contains("-"))
                                    {
                                        string[] str = TreeViewItems[i].Header.Split('-');
                                        TreeViewItems[i].Header = str[0].Substring(0, str[0].Length - 1);
                                        
                                    }
                                    // Contains keeps equal items from being listed twice, and the
                                    // whole list is resorted by header after the loop.
                                    if (!DeviceTypeList.Contains(tempTreeViewItem))
                                    {
                                        DeviceTypeList.Add(tempTreeViewItem);
                                    }
                                    DeviceNum = "?";
                                    // Clearing DevNum in both arrays and then saving keeps the
                                    // file in step with the tree, so a reload shows the unit
                                    // unbound.
                                    DaliInfo.DevInfo[SelectedDeviceAddr].DevNum = 0;
                                    DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum = 0;
                                    SaveFile();
                                    SaveBackUpFile();
                                    // Only the first matching slot is changed.
                                    break;
                                }
                            }     
                        }
                        DeviceTypeList = new ObservableCollection<DataItem>(DeviceTypeList.OrderBy(i => i.Header));
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog($"ToListBoxDropCommand{SelectedDeviceAddr}", e.Message);

                    }


                }));
            }
        }

        public ICommand SelectTabItemChangedCommand
        {
            get
            {
                return _selectTabItemChangedCommand ?? (_selectTabItemChangedCommand = new RelayCommand((object o) =>
                {
                    try
                    {
                        // Refreshes the fields from the saved entry of the current address, with
                        // the same one-based device number rule as SelectedItemChanged.
                        DeviceNum = (DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum == 0) ? "?" : (DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum - 1).ToString();
                        Location = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].Location;
                        ShortAddress = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].ShortAddr.ToString();
                        Group = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].InfoGroupString();
                        Scene = DaliInfo.DevInfoBackUp[SelectedDeviceAddr].InfoSceneString();
                    }
                    catch (Exception e)
                    {
                        MainWindowVm.Log.WritingLog("SelectTabItemChangedCommand", e.Message);
                    }


                }));
            }
        }

        public ICommand TextBoxLocationChangedCommand
        {
            get
            {
                return _textBoxLocationChangedCommand ?? (_textBoxLocationChangedCommand = new RelayCommand((object o) =>
                {
                    // Skipped unless the selection is a valid index into the arrays.
                    if (SelectedDeviceAddr < Constant.CONST_DALI_MAX_ECG_NUM)
                    {
                        for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                        {
                            if (TreeViewItems[i].Items.Count != 0)
                            {
                                DataItem tempTreeViewItem = TreeViewItems[i].Items[0];
                                // The slot whose device has the selected short address gets its
                                // header suffix replaced, or appended when it has none: Device3 -
                                // Old becomes Device3 - New, and Device3 becomes Device3 - New.
                                if (tempTreeViewItem.ShortAddr == SelectedDeviceAddr)
                                {

                                    if (TreeViewItems[i].Header.Contains("-"))
                                    {
                                        string[] str = TreeViewItems[i].Header.Split('-');
                                        TreeViewItems[i].Header = str[0].Substring(0, str[0].Length - 1) + " - " + Location;
                                    }
                                    else
                                    {
                                        TreeViewItems[i].Header += " - " + Location;
                                    }

                                    break;
                                }
                            }
                        }
                        // The text goes into all four info arrays before both files are saved, so
                        // every copy carries the same location.
                        DaliInfo.DevInfo[SelectedDeviceAddr].Location = Location;
                        DaliInfo.DevInfoBackUp[SelectedDeviceAddr].Location = Location;
                        DaliInfo.DevInfoCache[SelectedDeviceAddr].Location = Location;
                        DaliInfo.DevInfoWriteBackUp[SelectedDeviceAddr].Location = Location;
                        SaveFile();
                        SaveBackUpFile();
                    }
                }));
            }
        }

        /// <summary>
        /// Each sort builds a new collection and assigns it through the setter, which raises
        /// DeviceTypeList so the bound list switches to it. OrderBy keeps the earlier order among
        /// items with equal keys.
        /// </summary>
        public ICommand SortByTypeCommand => _sortByTypeCommand ?? (_sortByTypeCommand = new RelayCommand((object o) =>
                                                 {
                                                     DeviceTypeList = new ObservableCollection<DataItem>(DeviceTypeList.OrderBy(i => i.DevType));
                                                 }));

        public ICommand SortByDeviceNumCommand => _sortByDeviceNumCommand ?? (_sortByDeviceNumCommand = new RelayCommand((object o) =>
                                                      {
                                                          DeviceTypeList = new ObservableCollection<DataItem>(DeviceTypeList.OrderBy(i => i.DeviceNumber));
                                                      }));

        public ICommand SortByLocationCommand => _sortByLocationCommand ?? (_sortByLocationCommand = new RelayCommand((o) =>
                                                     {
                                                         DeviceTypeList = new ObservableCollection<DataItem>(DeviceTypeList.OrderBy(i => i.Location));
                                                     }));
    }
}
