/*
 * Runs device discovery and addressing on the DALI bus, and maps device types to display names and
 * configuration panels. SearchDevice ensures a connection, clears the lists, loads the saved
 * backup into DevInfoBackUp to show known devices, and asks the gateway to address. Gateway
 * callbacks then fill DevInfo per address. A base-info call with address 0xFF ends the pass: each
 * found device gets its type confirmed, is preset if it differs from the backup, and is
 * snapshotted into DevInfoWriteBackUp. The device is then added to the tree or list on the UI
 * thread, and both files are saved.
 */
namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
  using DALI_KNX_Gateway_DcaApp.View;

  #region

  using Knx.Ets.Sdk.AddIns.AddInViews;

  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.IO.DaliClient;
  using System.IO.DaliInfo;
  using System.IO.Ports;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.Serialization;
  using System.Runtime.Serialization.Formatters.Binary;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Data;
  using System.Windows.Threading;

  // ReSharper disable once RedundantAssignment
  #pragma warning disable IDE0007 // Use implicit type
  #pragma warning disable format
  #endregion

  public partial class ContentVm : INotifyPropertyChanged
  {
    /// <summary>
    /// The event is never set, so WaitOne always runs the full 10 ms timeout and the calling thread
    /// simply pauses. The using block disposes the handle afterwards.
    /// </summary>
    private void LeaveCurrentMouseFocus()
    {
      using (ManualResetEvent mouseFocus = new ManualResetEvent(false))
        mouseFocus.WaitOne(10);
    }

    /// <summary>
    /// Entries are keyed by device type number. Types 101, 107, 110 and 112 share the same four
    /// multi-sensor panels, and types 115 to 118 share PanelPbDynamic, so the same UserControl
    /// instances appear under several types.
    /// </summary>
    private void SetUpPanelList()
    {
      MPanelList[0] = new List<UserControl>
      {
        PanelLightConfig
      };

      MPanelList[1] = new List<UserControl>
      {
        PanelLightConfig,
        PanelEmLightConfig,
        PanelEmLightConfigBranelix
      };

      MPanelList[2] = new List<UserControl>
      {
        PanelLightConfig
      };
          
      MPanelList[3] = new List<UserControl>
      {
        PanelLightConfig
      };

      MPanelList[4] = new List<UserControl>
      {
        PanelLightConfig
      };

      MPanelList[5] = new List<UserControl>
      {
        PanelLightConfig,
        PanelConverterConfig
      };

      MPanelList[6] = new List<UserControl>
      {
        PanelLightConfig,
        PanelLedModuleConfig
      };

      MPanelList[7] = new List<UserControl>
      {
        PanelLightConfig,
        PanelSwitchConfig,
        PanelRelayModule
      };

      MPanelList[8] = new List<UserControl>
      {
        PanelCrLightConfig2,
        PanelCrLightConfig
      };

      MPanelList[9] = new List<UserControl>
      {
        PanelLightConfig
      };

      MPanelList[10] = new List<UserControl>
      {
        PanelLightConfig
      };

      // 18,20 無panel //CPH31_DALILINK(18)、CL_Mini_DALILINK(20)

      MPanelList[19] = new List<UserControl>
      {
        PanelPushButtonConfig
      };

      MPanelList[101] = new List<UserControl>
      {
        PanelCdConfig1,
        PanelCdMultiSensorSlaveConfig,
        PanelCdMultiSensorMasterConfig,
        PanelCdMultiSensorMasterConfig2
      };

      MPanelList[102] = new List<UserControl>
      {
        PanelCdPushButtonConfig
      };
           
      MPanelList[107] = new List<UserControl>
      {
        PanelCdConfig1,
        PanelCdMultiSensorSlaveConfig,
        PanelCdMultiSensorMasterConfig,
        PanelCdMultiSensorMasterConfig2
      };

      MPanelList[110] = new List<UserControl>
      {
        PanelCdConfig1,
        PanelCdMultiSensorSlaveConfig,
        PanelCdMultiSensorMasterConfig,
        PanelCdMultiSensorMasterConfig2
      };

      MPanelList[112] = new List<UserControl>
      {
        PanelCdConfig1,
        PanelCdMultiSensorSlaveConfig,
        PanelCdMultiSensorMasterConfig,
        PanelCdMultiSensorMasterConfig2
      };

      MPanelList[115] = new List<UserControl>
      {
        PanelPbDynamic
      };

      MPanelList[116] = new List<UserControl>
      {
        PanelPbDynamic
      };

      MPanelList[117] = new List<UserControl>
      {
        PanelPbDynamic
      };

      MPanelList[118] = new List<UserControl>
      {
        PanelPbDynamic
      };
    }

    /// <summary>
    /// Names come from XmlLangDictionary.Get with a key and an English fallback. For the
    /// control-device types the name depends on articleNum, and an article number not listed keeps
    /// the localized Unknown set at the start. SearchDevice and the end of addressing treat that
    /// name as a device not to show.
    /// </summary>
    public static string GetDaliDeviceTypeString(int type, int articleNum = 0)
    {
      var deviceName = LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown");

      switch (type)
      {
        case (int)daliDev.DALI_FluorescentLamp:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("FluorescentLamp", "Fluorescent Lamp");
          break;
        case (int)daliDev.DALI_EmLight:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("EmLight", "Emergency Light");
          break;
        case (int)daliDev.DALI_DischargeLamp:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("DischargeLamp", "Discharge Lamp");
          break;
        case (int)daliDev.DALI_LowVoltageLamp:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("LowVoltageLamp", "LowVoltage Lamp");
          break;
        case (int)daliDev.DALI_IncandescentLamp:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("IncandescentLamp", "Incandescent Lamp");
          break;
        case (int)daliDev.DALI_Converter:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("Converter", "Converter");
          break;
        case (int)daliDev.DALI_LedModule:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("LedModule", "LED Module");
          break;
        case (int)daliDev.DALI_Switch:
          // Two article numbers get fixed model names; every other switch gets the generic
          // localized name.
          switch (articleNum)
          {
            case 93807:
              deviceName = "RM-DALILINK-1C-REG";
              break;
            case 93854:
              deviceName = "RM-DALILINK-4C-REG";
              break;
            default:
              deviceName = LanguageSwitch.XmlLangDictionary.Get("Switch", "Switch");
              break;
          }
          break;
        case (int)daliDev.DALI_ColorControl:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("ColorControl", "Color Control");
          break;
        case (int)daliDev.DALI_Sequencer:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("Sequencer", "Sequencer");
          break;
        case (int)daliDev.DALI_OPTICAL_CONTROL:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("OpticalControl", "Optical Control");
          break;
        // No default branch here: an article number not listed leaves the localized Unknown, as in
        // the other control-device cases below.
        case (int)daliDev.DALI_Control_Device_Led_Panel:
          switch (articleNum)
          {
            case 93068:
              deviceName = "PD11-DALILINK-FLAT-DE";
              break;
          }
          break;
        case (int)daliDev.DALI_Control_Device_Push_Button:
          switch (articleNum)
          {
            case 93396:
              deviceName = "PBM-DALILINK-4W";
              break;
          }
          break;
        case (int)daliDev.DALI_Control_Device_Led_Panel_NW:
          switch (articleNum)
          {
            case 93846:
              deviceName = "PD2N-DALILINK-DE";
              break;
            case 93847:
              deviceName = "PD2N-DALILINK-UP";
              break;
          }
          break;
        case (int)daliDev.DALI_Control_Device_Multi_Sensor_Master_BRANELIX:
          switch (articleNum)
          {
            case 93377:
              deviceName = "PD4N-DALILINK";
              break;
            case 93845:
              deviceName = "PD4-DALILINK-GH-AP";
              break;
            case 93848:
              deviceName = "INDOOR 180 DALILINK";
              break;
            case 93849:
              deviceName = "LC-Mini-120 DALILINK";
              break;
            // These two article numbers are listed without a name and so keep Unknown.
            case 93846:
              break;
            case 93847:
              break;
          }
          break;
        case (int)daliDev.DALI_Control_Device_Dynamic_BRANELIX_PICO:
          switch (articleNum)
          {
            case 93908:
              deviceName = "PICO-DALILINK-DE";
              break;
          }
          break;
        case (int)daliDev.DALI_Control_Device_Push_Button_Dynamic_Two:
          switch (articleNum)
          {
            case 93825:
              deviceName = "PB2-DALILINK";
              break;
          }
          break;
        case (int)daliDev.DALI_Control_Device_Push_Button_Dynamic_Four:
          switch (articleNum)
          {
            case 93826:
              deviceName = "PB4-DALILINK";
              break;
          }
          break;
        case (int)daliDev.DALI_Control_Device_Push_Button_Dynamic_Six:
          switch (articleNum)
          {
            case 93827:
              deviceName = "PB6-DALILINK";
              break;
          }
          break;
        case (int)daliDev.DALI_Control_Device_Push_Button_Dynamic_Eight:
          switch (articleNum)
          {
            case 93828:
              deviceName = "PB8-DALILINK";
              break;
          }
          break;
        default:
          deviceName = LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown");
          break;
      }
      return deviceName;
    }

    /// <summary>
    /// Only the connection check and CreateKnxConnection run on the thread pool. If started on the
    /// UI thread, the code after the await resumes there.
    /// </summary>
    private async void SearchDevice()
    {
      // Cleared here on a failed connection, and otherwise in the finally block of the
      // end-of-addressing path.
      ProgressIndeterminate = true;

      await Task.Run(() =>
      {
        if (((MainWindowVm._deviceManagement == null) ||
             (Comm.ConnectedComm == null) ||
             (!Comm.ConnectedComm.IsConnected()) ||
             (!Comm.CheckCommStatus()) ||
             (!IsConnection)))
        {
          CreateKnxConnection();
        }
      });

      // Checked again after the attempt, since the connection may still be missing; nothing else
      // starts then.
      if ((Comm.ConnectedComm == null) ||
          (!Comm.CheckCommStatus()))
      {
        ProgressIndeterminate = false;
        return;
      }

      AddressingState = addressing_state.ADDRESSING_START;

      View.ContentBinding.timerIdentify_Stop();

      //Workaround:Since the touch screen, the screen of the current touch position and mouse up Position different , except close the current mouse focus
      LeaveCurrentMouseFocus();

      // Clears only DevInfo and the displayed lists; DevInfoBackUp keeps its content unless the
      // backup file replaces it.
      ClearDaliDeviceList();

      // The backup file replaces the whole DevInfoBackUp array. Its entries drive the comparison
      // at the end of addressing and fill the tree with known devices marked as existed.
      if ((binBackUpFilePath != string.Empty) &&
          File.Exists(binBackUpFilePath))
      {
        ResolveEventHandler eHandler = CurrentDomain_AssemblyResolveEventHandler;

        try //if file path exists but reading failed and don't get error
        {
          // The resolve handler is attached only for the deserialization and removed in finally,
          // also when reading fails.
          AppDomain.CurrentDomain.AssemblyResolve += eHandler;
          using (var loadFile = new FileStream(binBackUpFilePath, FileMode.Open, FileAccess.Read))
          {
            IFormatter serializer = new BinaryFormatter();
            // A SerializationBinder lets the formatter map stored type names to current types; the
            // mapping itself is PreMergeToMergedDeserializationBinder's.
            serializer.Binder = new PreMergeToMergedDeserializationBinder();

            DaliInfo.DevInfoBackUp = serializer.Deserialize(loadFile) as DEV_INFO[];
          }

          for (int addr = 0; addr < Constant.CONST_DALI_MAX_ECG_NUM; addr++)
          {
            var deviceNameBackUp = GetDaliDeviceTypeString(DaliInfo.DevInfoBackUp[addr].DevType, DaliInfo.DevInfoBackUp[addr].ArticleNum);
            // Only entries with a known type and a displayable name are kept. Each kept entry goes
            // through FixCompatibility and is flagged with NeedCheckSerialNum.
            if ((DaliInfo.DevInfoBackUp[addr].DevType != (int)daliDev.DALI_Unknown) && deviceNameBackUp != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))
            {
              DaliInfo.DevInfoBackUp[addr].FixCompatibility();
              DaliInfo.DevInfoBackUp[addr].NeedCheckSerialNum = true;
              // DevNum n places the item in tree slot n - 1; entries with DevNum 0 are not shown.
              if (DaliInfo.DevInfoBackUp[addr].DevNum != 0)
              {
                var newDataItem = new DataItem(CreateShortAddrDisplayString((byte)addr, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + deviceNameBackUp + CreateVersionDisplay(DaliInfo.DevInfoBackUp[addr].DevMajorVersion, DaliInfo.DevInfoBackUp[addr].DevMinorVersion), DaliInfo.DevInfoBackUp[addr].ShortAddr, DaliInfo.DevInfoBackUp[addr].DevType, DaliInfo.DevInfoBackUp[addr].ArticleNum, DaliInfo.DevInfoBackUp[addr].DevNum, DaliInfo.DevInfoBackUp[addr].Location);

                SelectedDeviceAddr = (byte)addr;
                TreeViewItems[DaliInfo.DevInfoBackUp[addr].DevNum - 1].Items.Add(newDataItem);
              }
            }
          }
        }
        catch (Exception exc)
        {
          MainWindowVm.Log.WritingLog("SearchDeviceException", exc.Message);
        }
        finally
        {
          AppDomain.CurrentDomain.AssemblyResolve -= eHandler;
        }
      }

      // Results arrive later through the addressing callbacks below, not as a return value.
      StartAddressingByMcu();
    }

    private void ClearDaliDeviceList()
    {
      for (int c = 0; c < Constant.CONST_DALI_MAX_ECG_NUM; c++)
      {
        // A fresh DEV_INFO per address drops everything from the previous search.
        DaliInfo.DevInfo[c] = new DEV_INFO();
        TreeViewItems[c].Items.Clear();
        TreeViewItems[c].IsExpandable = true;
      }

      ShortAddress = "";
      Group = "*";
      Scene = "*";
      Location = "";
      DeviceNum = "";

      DeviceTypeList.Clear();
    }
    private void StartAddressingByMcu()
    {
      // Without a connection the null-conditional call does nothing, yet the state still moves to
      // ADDRESSING_BY_MCU.
      Comm.ConnectedComm?.WriteToControl(ControlCmd.Start_Address_Without_New_Init, 0);

      // Emptied before the gateway reports, since each reported address is added once.
      _devStatus.Clear();
      AddressingState = addressing_state.ADDRESSING_BY_MCU;
    }
    /// <summary>
    /// Brackets the per-device queries at the end of addressing. It first extends the gateway's
    /// query time, then broadcasts the start of quiescent mode to control devices and
    /// BRANELIX_Conf_Start. StopQuiescent sends the matching stop commands.
    /// </summary>
    public static void StartQuiescent()
    {
      Comm.ConnectedComm?.WriteToControl(ControlCmd.ExtendDalIQueryTime, 0);
      Comm.ConnectedComm?.WriteToCDDevice(CDAddr.Broadcast, CDDevCmd.Start_Quiescent_Mode, 0x00, 0x00);
      Comm.ConnectedComm?.WriteToBRANELIXCmd(CGAddr.Broadcast, BRANELIXCmd.BRANELIX_Conf_Start);
    }

    public static void StopQuiescent()
    {
      Comm.ConnectedComm?.WriteToCDDevice(CDAddr.Broadcast, CDDevCmd.Stop_Quiescent_Mode, 0x00, 0x00);
      Comm.ConnectedComm?.WriteToBRANELIXCmd(CGAddr.Broadcast, BRANELIXCmd.BRANELIX_Conf_Stop);
    }

    private void DaliAddressingBaseInfoReceived(byte addrIdx, byte devType, byte devVer, byte status, byte devNextType1, byte devNextType2, byte majorVersion, byte minorVersion)
    {
      // Address 0xFF marks the end of the addressing pass; any other value reports one device.
      if (addrIdx != 0xFF)
      {
        DaliInfo.DevInfo[addrIdx].ShortAddr = addrIdx;
        DaliInfo.DevInfo[addrIdx].DevVersion = devVer;
        DaliInfo.DevInfo[addrIdx].DevMajorVersion = majorVersion;
        DaliInfo.DevInfo[addrIdx].DevMinorVersion = minorVersion;

        // A type of 0xFF means the device reports more than one type. devNextType2 is preferred
        // over devNextType1 when the enum knows it.
        if (devType == 0xFF)
        {
          if (Enum.IsDefined(typeof(daliDev), (int)devNextType2))
          {
            DaliInfo.DevInfo[addrIdx].DevType = devNextType2;
          }
          else if (Enum.IsDefined(typeof(daliDev), (int)devNextType1))
          {
            DaliInfo.DevInfo[addrIdx].DevType = devNextType1;
          }
          else// confirm utilizes DALI_QueryDeviceType
          {
            // Leaving 0xFF here makes the end-of-pass loop run DeviceTypeConfirm for this address.
            DaliInfo.DevInfo[addrIdx].DevType = 0xFF;
          }
        }
        else
        {
          DaliInfo.DevInfo[addrIdx].DevType = devType;
        }

        // Keyed by address; a status of 0 later marks the device as new, any other value as
        // existed.
        _devStatus.Add(addrIdx, status);
        MainWindowVm.Log.WritingLog("AddressBaseInfoReceiveAndDisplay", $"addr{addrIdx}, devStatus{status}");
      }
      else
      {
        AddressingState = addressing_state.AddressingIdle;

        try
        {
          StartQuiescent();
          foreach (var kv in _devStatus)
          {
            addrIdx = kv.Key;

            if (Comm.ConnectedComm != null)
            {
              if (DaliInfo.DevInfo[addrIdx].DevType == 0xFF)
              {
                DeviceTypeConfirm(addrIdx);
              }
              MainWindowVm.Log.WritingLog("AddressBaseInfoReceiveAndDisplay", $"addr{addrIdx}, device type confirm finish");

              // Presetting happens only when the address, the type or either serial-number half
              // differs from the backup. A device that matches the backup keeps its stored
              // parameters.
              if ((DaliInfo.DevInfoBackUp[addrIdx].ShortAddr != DaliInfo.DevInfo[addrIdx].ShortAddr) ||
                  (DaliInfo.DevInfoBackUp[addrIdx].DevType != DaliInfo.DevInfo[addrIdx].DevType) ||
                  (DaliInfo.DevInfoBackUp[addrIdx].DevSerialNum0 != DaliInfo.DevInfo[addrIdx].DevSerialNum0) ||
                  (DaliInfo.DevInfoBackUp[addrIdx].DevSerialNum1 != DaliInfo.DevInfo[addrIdx].DevSerialNum1))
              {
                DeviceParameterPreSetting(addrIdx);
              }
            }

            MainWindowVm.Log.WritingLog("AddressBaseInfoReceiveAndDisplay", $"addr{addrIdx}, device parameter presetting finish");

            // The copy becomes the baseline the panels' DaliParaWrite compares with, so only later
            // edits count as changes.
            DaliInfo.DevInfoWriteBackUp[addrIdx] = DaliInfo.DevInfo[addrIdx].DeepCopy(DaliInfo.DevInfo[addrIdx]);

            var idx = addrIdx;//on dispatcher thread has to assign a new variable

            // Invoke blocks this loop until the UI thread has added this device's item.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.ApplicationIdle, new Action(delegate
            {
              if (_devStatus.Count != 0)
              {
                SelectedDeviceAddr = idx;
                DataItem newDataItem;

                var deviceName = GetDaliDeviceTypeString(DaliInfo.DevInfo[idx].DevType, DaliInfo.DevInfo[idx].ArticleNum);

                if (deviceName != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))
                {
                  // Status 0 means a new device: it is labelled new and added to the flat list.
                  if (_devStatus[idx] == 0)
                  {
                    newDataItem = new DataItem(CreateShortAddrDisplayString(idx, LanguageSwitch.XmlLangDictionary.Get("New", " (New) ")) + deviceName + CreateVersionDisplay(DaliInfo.DevInfo[idx].DevMajorVersion, DaliInfo.DevInfo[idx].DevMinorVersion), idx, DaliInfo.DevInfo[idx].DevType, DaliInfo.DevInfo[idx].ArticleNum, DaliInfo.DevInfo[idx].DevNum, DaliInfo.DevInfo[idx].Location, true);
                    DeviceTypeList.Add(newDataItem);
                  }
                  else
                  {
                    newDataItem = new DataItem(CreateShortAddrDisplayString(idx, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + deviceName + CreateVersionDisplay(DaliInfo.DevInfo[idx].DevMajorVersion, DaliInfo.DevInfo[idx].DevMinorVersion), idx, DaliInfo.DevInfo[idx].DevType, DaliInfo.DevInfo[idx].ArticleNum, DaliInfo.DevInfo[idx].DevNum, DaliInfo.DevInfo[idx].Location, true);
                    // DevNum n replaces any item already in tree slot n - 1, such as the one
                    // loaded from the backup file, and marks the slot as not expandable. A device
                    // without a DevNum goes into the flat list.
                    if (DaliInfo.DevInfo[idx].DevNum != 0)
                    {
                      if (TreeViewItems[DaliInfo.DevInfo[idx].DevNum - 1].Items.Count != 0)
                      {
                        SelectedDeviceAddr = idx;
                        TreeViewItems[DaliInfo.DevInfo[idx].DevNum - 1].Items.Clear();
                        TreeViewItems[DaliInfo.DevInfo[idx].DevNum - 1].Items.Add(newDataItem);
                      }
                      else
                      {
                        TreeViewItems[DaliInfo.DevInfo[idx].DevNum - 1].Items.Add(newDataItem);
                      }
                      TreeViewItems[DaliInfo.DevInfo[idx].DevNum - 1].IsExpandable = false;                      
                    }
                    else
                    {
                      DeviceTypeList.Add(newDataItem);

                    }

                  }
                }
              }

              if (DeviceTypeList.Count > 0)
              {
                // Re-sorted by Header after each device and replaced with a new collection, so the
                // list stays in header order as items arrive.
                DeviceTypeList = new ObservableCollection<DataItem>(DeviceTypeList.OrderBy(i => i.Header));
              }
            }));
          }

          // Stopping quiescent mode and saving happen only when the whole loop succeeds. Any
          // exception disconnects and is logged with the last address handled.
          StopQuiescent();
          SaveFile();
          SaveBackUpFile();
          MainWindowVm.Log.WritingLog("AddressBaseInfoReceiveAndDisplay", "Search and save file success.");
        }
        catch (Exception ex)
        {
          DisconnectConnection();
          MainWindowVm.Log.WritingLog("AddressBaseInfoReceiveAndDisplayException", $"addr{addrIdx}, {ex.Message}");
        }
        finally
        {
          ProgressIndeterminate = false;
        }

        
      }
    }

    private void DaliAddressingSerialNumReceived(byte addrIdx, byte[] buffer)
    {
      // The eight bytes form two 32-bit halves, read in the machine's byte order by BitConverter.
      DaliInfo.DevInfo[addrIdx].DevSerialNum0 = BitConverter.ToUInt32(buffer, 0);
      DaliInfo.DevInfo[addrIdx].DevSerialNum1 = BitConverter.ToUInt32(buffer, 4);

      SelectedDeviceAddr = addrIdx;
      CreateDeviceLocationAndEcgNum(addrIdx);
    }

    private void DaliAddressingAdditionalInfoReceived(byte addrIdx, byte articleNum0, byte articleNum1, byte articleNum2, byte randomAddrH, byte randomAddrM, byte randomAddrL, byte feature)
    {
      // Three bytes, with articleNum0 highest: 0x01, 0x00, 0x02 give 65536 + 0 + 2 = 65538.
      DaliInfo.DevInfo[addrIdx].ArticleNum = articleNum2 | articleNum1 << 8 | articleNum0 << 16;
      // Values above five digits are reduced by ArticleNumBase and divided by 10 with integer
      // division.
      if (DaliInfo.DevInfo[addrIdx].ArticleNum > 99999)
      {
        DaliInfo.DevInfo[addrIdx].ArticleNum = (DaliInfo.DevInfo[addrIdx].ArticleNum - ArticleNumBase) / 10;
      }
      DaliInfo.DevInfo[addrIdx].RandomAddrH = randomAddrH;
      DaliInfo.DevInfo[addrIdx].RandomAddrM = randomAddrM;
      DaliInfo.DevInfo[addrIdx].RandomAddrL = randomAddrL;
      // The feature byte is stored in CgCrLightInfo for every device type.
      DaliInfo.DevInfo[addrIdx].CgCrLightInfo.TypeFeature = feature;
    }

    private void DaliAddressingFailed(string info)
    {
      // Only the exact string "error" is acted on; any other info is ignored.
      if (info == "error")
      {
        DisconnectConnection();
        AddressingState = addressing_state.AddressingIdle;
        MessageBox.Show(LanguageSwitch.XmlLangDictionary.Get("ConnectionError", "Can not connect to this device."));
      }
    }

    private void DaliAddressingFinishFailed(byte error, byte addr)
    {
      string errorMessage;
      // Each known code maps to a localized message, and unknown codes show Unknown. The
      // connection is dropped and the state reset before the blocking message box appears.
      switch (error)
      {
        case (byte)AddressingFinishError.DALI_ADDRESSING_ADDR_PROGRAM_ERROR:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError1", "Addressing Program Address Failed");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_PROCEDURE_ERROR:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError9", "Addressing Procedure Error");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_MANUALLY_STOP:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError3", "Addressing Manually Stop");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_BUS_LOCKED:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("BusLocked", "Dali Bus Locked");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_BUS_ERROR:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("BusError", "Dali Bus Error");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_UNKNOWN:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_COMPARE_ERROR:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError5", "Addressing Compare Error");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_COMPARE_ENDLESS_LOOP:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError7", "Addressing Compare Endless Loop");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_MORE_THAN_64DEVICE:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError2", "Dali Device Number Exceed Than 64");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_RANDOMIZE_ERROR:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError8", "Addressing Randomize Failed");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_BLE_DROPPED:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError11", "Dali BLE_DROPPED");
          break;
        case (byte)AddressingFinishError.DALI_ADDRESSING_TIME_OUT:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("DiscoveryError12", "Addressing Time Out");
          break;
        default:
          errorMessage = LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown");
          break;
      }
      DisconnectConnection();
      AddressingState = addressing_state.AddressingIdle;
      MessageBox.Show(errorMessage);
    }

    private void CloseDaliTimer()
    {
      View.ContentBinding.timerIdentify_Stop();
    }

    private void DeviceTypeConfirm(byte addrInx)
    {
      // Sends the standard device-type query. With no connection the answer is null, and the type
      // becomes 0xFF in the else branch.
      DaliAnswer answer = Comm.ConnectedComm?.WriteToCGStandard((CGAddr)addrInx, CGStdCmd.QueryDeviceType);
      MainWindowVm.Log.WritingLog($"Addr{addrInx},DeviceTypeConfirm_QueryDeviceType", $"AnswerType: {answer?.AnswerType}");

      if (answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
      {
        MainWindowVm.Log.WritingLog($"Addr{addrInx},DeviceTypeConfirm_QueryDeviceType", $"AnswerData: {answer.AnswerData[0]}");
        // Any answer other than 0xFF is the device's single type.
        if (answer.AnswerData[0] != 0xFF)
          DaliInfo.DevInfo[addrInx].DevType = answer.AnswerData[0];
        else
        {
          var typeList = new List<int>();
          // 0xFF means several types: each QueryNextDeviceType answer adds one until 0xFE ends the
          // list. A missing or abnormal answer stops the walk and sets
          // DALI_Control_Device_Dynamic.
          while (answer.AnswerData[0] != 0xFE)
          {
            answer = Comm.ConnectedComm?.WriteToCGStandard((CGAddr)addrInx, CGStdCmd.QueryNextDeviceType);
            MainWindowVm.Log.WritingLog($"Addr{addrInx},DeviceTypeConfirm_QueryNextDeviceType", $"AnswerType: {answer?.AnswerType}");
            if (answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
            {
              MainWindowVm.Log.WritingLog($"Addr{addrInx},DeviceTypeConfirm_QueryNextDeviceType", $"AnswerData: {answer.AnswerData[0]}");
              if (answer.AnswerData[0] != 0xFE)
                typeList.Add(answer.AnswerData[0]);
            }
            else
            {
              DaliInfo.DevInfo[addrInx].DevType = (byte)daliDev.DALI_Control_Device_Dynamic;
              return;
            }
          }
          // Sorted descending, so the highest number the enum defines wins. For example, answers
          // 6, 1, 0xFE give [6, 1], and 6 is taken if defined. If none is defined, DevType keeps
          // its earlier value.
          typeList.Sort((x, y) => -x.CompareTo(y));
          for (var i = 0; i < typeList.Count; i++)
          {
            if (Enum.IsDefined(typeof(daliDev), typeList[i]))
            {
              DaliInfo.DevInfo[addrInx].DevType = typeList[i];
              return;
            }
          }
        }
      }
      else
      {
        DaliInfo.DevInfo[addrInx].DevType = 0xFF; // default unknown device
      }
      return;
    }
  }

}
