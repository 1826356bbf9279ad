using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using DALI_KNX_Gateway_DcaApp.View;
using System.Windows.Data;
using System.Xaml;
using System.Windows.Media.Animation;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using System.Text.RegularExpressions;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
    public partial class ContentVm : INotifyPropertyChanged
    {

        /// <summary>
        /// Only the reconnection is awaited; every WriteToCGStandard and WriteToCDDevice call below
        /// is synchronous and runs in order. A device-type mismatch returns early, before the list
        /// box, either table or the bus is touched. Apart from that early return, every path that
        /// passes the opening check ends by rewriting the target tree item and saving both files.
        /// </summary>
        public async Task ReplaceDevice()
        {
            // Variable declaration & initialization 
            //  Previous device
            byte previousDevMajorVersion = 0;
            // Identity of the device being moved, read from DevInfo at replaceFromAddr in the
            // occupied-target path and written over the destination entry near the end. The
            // previousRandomAddr bytes instead hold the random address of the device that may be
            // displaced from the target's address.
            byte previousDevMinorVersion = 0;
            int previousArticleNumber = 0;
            uint previousDevSerialNum0 = 0;
            uint previousDevSerialNum1 = 0;
            byte previousRandomAddrL = 0;
            byte previousRandomAddrM = 0;
            byte previousRandomAddrH = 0;
            //  Current device
            byte currentDevType = 0;
            // Data of the device that already sits at the destination address. In both
            // cross-replacement paths this data is written onto DevInfo at replaceFromAddr once
            // that device has been re-programmed there.
            byte currentDevMajorVersion = 0;
            byte currentDevMinorVersion = 0;
            int currentArticleNumber = 0;
            uint currentDevSerialNum0 = 0;
            uint currentDevSerialNum1 = 0;
            byte currentRandomAddrL = 0;
            byte currentRandomAddrM = 0;
            byte currentRandomAddrH = 0;
            //
            byte replaceFromAddr = 0xFF;                           //eg, 4  --> replace from address
            byte replaceToAddr = 0xFF;                             //eg, 3 , or 6 , or 10  --> replace to address
            // Address parsed from the device already shown under the target tree item. After the
            // free-address search, comparing replaceToAddr with this value tells whether a spare
            // address was found.
            byte replaceToAddrSelected = 0xFF;
            // Set in both cross paths but acted on only in the occupied-target block. The list-box
            // cross path re-programs the displaced device inline and never reaches the block that
            // reads this flag.
            bool backToReplaceFirstAddr = false;                   //when the 'Replace button is pressed, but the 'replace to address' is the already existed short address in the comb box.   --> true
            DataItem dataItemBackToReplaceFirstAddr = null;        //when the 'Replace button is pressed, but the 'replace to address' is the already existed short address in the comb box.  --> device information
            // Addresses whose DevInfoBackUp entry has a short address and a non-zero device
            // number, that is, addresses already bound to a tree item. The list is only filled
            // when a list-box device is dropped on an empty tree item.
            List<byte> occupiedShortAddrList = new List<byte>();
            string treeViewItemHeaderString = "";
            // Number parsed from the target tree header plus one. It is stored as DevNum and on
            // the new DataItem, and devCountPlusOne minus one serves as the target's index into
            // TreeViewItems.
            int devCountPlusOne = 0;

            // if the 'Replace button is not disabled
            if ((BindingSelectItem != null || SelectedDeviceItem.IsDraggable == true) && !(_selectedTreeViewItem.Items.Count != 0 && (MessageBox.Show("Replacement! \nAll parameters will be restored, click 'OK' to continue.", "Replace Confirmation", MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)))
            // the  data on the Treeview item is empty -OR-  (the TreeView item not empty , and the dialog box result is MessageBoxResult.OK ) ,  
            {
                //Initialization
                replaceFromAddr = 0xFF;
                // Work proceeds only with a list-box selection or a draggable tree selection.
                // Because of the && short-circuit, the confirmation box appears only when the
                // target item already holds a device, and Cancel there leaves everything
                // untouched.
                replaceToAddr = 0xFF;
                replaceToAddrSelected = 0xFF;
                backToReplaceFirstAddr = false;
                dataItemBackToReplaceFirstAddr = null;
                string[] address;
                treeViewItemHeaderString = "";
                // Once a device is attached, a header has the form base + " - " + location.
                // Splitting on '-' and dropping the last character of the first part removes the
                // location and the space before the dash, so "Device 5 - Hall" gives "Device 5".
                if (_selectedTreeViewItem.Header.Contains("-"))
                {
                    address = _selectedTreeViewItem.Header.Split('-');
                    treeViewItemHeaderString = address[0].Substring(0, address[0].Length - 1);
                    address = null;
                }
                else
                {
                    treeViewItemHeaderString = _selectedTreeViewItem.Header;
                }
                // Every digit left in the base header is concatenated and parsed. "Device 5"
                // therefore gives 5 and devCountPlusOne 6, and the digits of a stripped location
                // never get in.
                devCountPlusOne = int.Parse(Regex.Replace(treeViewItemHeaderString, "[^0-9]+", "")) + 1;  // device number from the TreeView item header, plus one

                // if the binding is not null, which means that the data need to be dragged from the left side list box.
                if (BindingSelectItem != null)
                {
                    MainWindowVm.Log.WritingLog("ReplaceDevice", "Drag from listbox to treeview");
                    // Takes the two characters at index 1 and 2 of the list-box header and keeps
                    // only digits and dots. "@12 ..." yields 12, and the "@♣1 " example in the
                    // comment yields 1.
                    replaceFromAddr = byte.Parse(Regex.Replace(BindingSelectItem.Header.Substring(1, 2), @"[^\d.\d]", ""));          //The source device's short address (e.g. "@♣1 ")    --> replace from [the source device address]
                    MainWindowVm.Log.WritingLog("ReplaceDevice", $"replaceFromAddr{replaceFromAddr}");
                    // A non-empty target tree item must keep its device type. The check uses the
                    // source's scanned DevInfo, and returning here leaves DeviceTypeList and both
                    // tables as they were.
                    if (_selectedTreeViewItem.Items.Count != 0 && _selectedTreeViewItem.Items[0].DevType != DaliInfo.DevInfo[replaceFromAddr].DevType)
                    {
                        MessageBox.Show("Device type different!");
                        return;
                    }
                    // The dragged entry leaves the list box before any bus work. On the cross path
                    // the displaced device is later added back as a new entry.
                    DeviceTypeList.Remove(BindingSelectItem);

                    // if the treeview item list is EMPTY
                    if (_selectedTreeViewItem.Items.Count == 0)
                    {
                        //initialize the list
                        occupiedShortAddrList = new List<byte>();
                        // Gathers every address already bound to a tree item, so the source
                        // address can be checked for a clash with configured entries.
                        for (byte i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                        {
                            // DevInfoBackUp[i].ShortAddr != 255 === Not empty
                            if ((DaliInfo.DevInfoBackUp[i].ShortAddr != 255 && DaliInfo.DevInfoBackUp[i].DevNum != 0))
                            {
                                //retrieve the data in the listBox, which is containing the avaliable short address number.
                                occupiedShortAddrList.Add(i);
                            }
                        }
                        // If no tree item claims the source address, the device keeps its short
                        // address and no bus command is sent; only DevNum and the tree display
                        // change.
                        if (!(occupiedShortAddrList).Contains(replaceFromAddr))
                        {
                            replaceToAddr = replaceFromAddr;
                            DaliInfo.DevInfo[replaceToAddr].DevNum = (byte)devCountPlusOne;
                            // Runs before the DataItem is built, and the DataItem reads its
                            // display fields from DevInfoBackUp at this same index.
                            BackUpDevInfoDeepCopy(replaceToAddr, replaceToAddr);
                            // write data to the treeView
                            dataItemBackToReplaceFirstAddr = new DataItem(
                            //Display -- short address
                            CreateShortAddrDisplayString(replaceToAddr, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) "))
                             //Display -- device type
                                          + GetDaliDeviceTypeString(DaliInfo.DevInfoBackUp[replaceToAddr].DevType, DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum)
                            //Display -- version      
                            + CreateVersionDisplay(DaliInfo.DevInfoBackUp[replaceToAddr].DevMajorVersion, DaliInfo.DevInfoBackUp[replaceToAddr].DevMinorVersion)
                            , 
                            //DaliInfo.DEV_INFO data structure,
                            DaliInfo.DevInfoBackUp[replaceToAddr].ShortAddr
                            //... DALI type
                            , DaliInfo.DevInfoBackUp[replaceToAddr].DevType
                            //... DALI number
                            , DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum
                            //... device number 
                            , (byte)devCountPlusOne
                            //... location
                            , DaliInfo.DevInfoBackUp[replaceToAddr].Location
                            // if TreeView item is draggable
                            , true
                            // if TreeView item is Expandable 
                            , false);
                        }
                        else    // to main address -OR- from other single address,     e.g, from item 6 to item 12,     here is single to single
                        {
                            // Perform time consuming actions on background thread, like Quiescent mode, to avoid application not responding.
                            this.ProgressIndeterminate = true;   // open the Processing indicator

                            // look for a free short address
                            for (byte i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                            {
                                // The source address is already bound to another tree item, so the
                                // device must move. It takes the first address that has neither a
                                // tree binding nor a scanned device (ShortAddr 0xFF). Example: 0
                                // and 1 bound, 2 scanned but unbound, 3 empty gives 3.
                                if (!(occupiedShortAddrList).Contains(i) && DaliInfo.DevInfo[i].ShortAddr == 0xFF)
                                {
                                    replaceToAddr = i;
                                    // break keeps the lowest such address.
                                    break;
                                }
                            }
                            // no avaliable address
                            if (replaceToAddr == 0xFF)
                            {
                                // No address is free on both counts, so the cross replacement
                                // runs. The source device takes an unbound address that a scanned
                                // device still uses, and that scanned device is then sent to the
                                // source address.
                                MainWindowVm.Log.WritingLog($"replaceFromAddr{replaceFromAddr}: ReplaceDevice交叉替换", $"RandomAddress{DaliInfo.DevInfo[replaceFromAddr].RandomAddrL};{DaliInfo.DevInfo[replaceFromAddr].RandomAddrM};{DaliInfo.DevInfo[replaceFromAddr].RandomAddrH}");
                                backToReplaceFirstAddr = true;
                                // from the available address - full
                                for (byte i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                                {
                                    // There is no break here, so the highest unbound address below
                                    // CONST_DALI_MAX_ECG_NUM is what ends up in replaceToAddr.
                                    if (!(occupiedShortAddrList).Contains(i))
                                    {
                                        replaceToAddr = i;
                                    }
                                }
                                // Removes the list-box entry of the device that currently owns
                                // that address, since it is about to be displaced. break ends the
                                // enumeration right after Remove, so the loop never continues over
                                // a changed collection.
                                foreach (DataItem data in DeviceTypeList)
                                {
                                    if (data.ShortAddr == replaceToAddr)
                                    {
                                        DeviceTypeList.Remove(data);
                                        break;
                                    }
                                }

                                //swap
                                BackUpDevInfoDeepCopy(replaceToAddr, replaceFromAddr);

                                // Identity of the source device. The current values that follow
                                // describe the device now at replaceToAddr, and its stored random
                                // address serves only as a fallback for the bus queries below.
                                previousDevMajorVersion = DaliInfo.DevInfo[replaceFromAddr].DevMajorVersion;
                                previousDevMinorVersion = DaliInfo.DevInfo[replaceFromAddr].DevMinorVersion;
                                previousArticleNumber = DaliInfo.DevInfo[replaceFromAddr].ArticleNum;
                                previousDevSerialNum0 = DaliInfo.DevInfo[replaceFromAddr].DevSerialNum0;
                                previousDevSerialNum1 = DaliInfo.DevInfo[replaceFromAddr].DevSerialNum1;
                                currentRandomAddrL = DaliInfo.DevInfo[replaceToAddr].RandomAddrL;
                                currentRandomAddrM = DaliInfo.DevInfo[replaceToAddr].RandomAddrM;
                                currentRandomAddrH = DaliInfo.DevInfo[replaceToAddr].RandomAddrH;
                                currentDevType = (byte)DaliInfo.DevInfo[replaceToAddr].DevType;
                                currentDevMajorVersion = DaliInfo.DevInfo[replaceToAddr].DevMajorVersion;
                                currentDevMinorVersion = DaliInfo.DevInfo[replaceToAddr].DevMinorVersion;
                                currentArticleNumber = DaliInfo.DevInfo[replaceToAddr].ArticleNum;
                                currentDevSerialNum0 = DaliInfo.DevInfo[replaceToAddr].DevSerialNum0;
                                currentDevSerialNum1 = DaliInfo.DevInfo[replaceToAddr].DevSerialNum1;
                                // Reconnects when the device manager, the connection or its status
                                // check is missing or down. The connection is created through
                                // Task.Run on the thread pool and awaited, so the awaiting code
                                // does not block on it.
                                if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                                {
                                    //Open the Connection
                                    await Task.Run(() => CreateKnxConnection());
                                }
                                // Each StartQuiescent in this method is matched by a StopQuiescent
                                // once that group of bus commands has been sent.
                                StartQuiescent();
                                //Query currentAddr RandomAddr
                                DaliAnswer answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceToAddr, CDDevCmd.QueryRandomAddrL, 0, 0);
                                // With no connection, ConnectedComm?. leaves answer null and the
                                // stored random byte is kept. Only a normal answer replaces it,
                                // and the M and H queries below follow the same rule.
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrL", $"AnswerType: {answer?.AnswerType}");
                                if (answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                                {
                                    currentRandomAddrL = answer.AnswerData[0];
                                    MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrL", $"AnswerData: {answer.AnswerData[0]}");
                                }
                                answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceToAddr, CDDevCmd.QueryRandomAddrM, 0, 0);
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrM", $"AnswerType: {answer?.AnswerType}");
                                if (answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                                {
                                    currentRandomAddrM = answer.AnswerData[0];
                                    MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrM", $"AnswerData: {answer.AnswerData[0]}");
                                }
                                answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceToAddr, CDDevCmd.QueryRandomAddrH, 0, 0);
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrH", $"AnswerType: {answer?.AnswerType}");
                                if (answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                                {
                                    currentRandomAddrH = answer.AnswerData[0];
                                    MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrH", $"AnswerData: {answer.AnswerData[0]}");
                                }

                                //deleting the original address,and replacing it with the new address
                                if (DaliInfo.DevInfo[replaceToAddr].DevType < 100 || DaliInfo.DevInfo[replaceToAddr].DevType == (byte)DEV_TYPE.ControlDevice_inputDevice_cmbd)     //e.g, 1 <= x <= 99  -OR-  254
                                {
                                    // Clears the short address of the device at replaceToAddr so
                                    // the source device can take that address. Types below 100 and
                                    // the combined input type use the CG standard command and all
                                    // others the CD device command, here and in every such branch.
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)replaceToAddr, CGStdCmd.StoreDtrAsShortAddr, 0xFF);
                                }
                                else
                                {
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceToAddr, CDDevCmd.StoreDtrAsShortAddr, 0xFF, 0);
                                }
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_StoreDtrAsShortAddr","success");
                                if (DaliInfo.DevInfo[replaceFromAddr].DevType < 100 || DaliInfo.DevInfo[replaceFromAddr].DevType == (byte)DEV_TYPE.ControlDevice_inputDevice_cmbd)     //e.g, 1 <= x <= 99  -OR-  254
                                {
                                    // The CG path sends the address as (address << 1) | 1, so
                                    // replaceToAddr 5 becomes 11 (0x0B).
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)replaceFromAddr, CGStdCmd.StoreDtrAsShortAddr, (byte)((replaceToAddr << 1) | 1));
                                }
                                else
                                {
                                    // The CD path passes the plain address, so 5 stays 5.
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceFromAddr, CDDevCmd.StoreDtrAsShortAddr, replaceToAddr, 0);
                                }
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}, replaceFromAddr{replaceFromAddr}: ReplaceDevice_StoreDtrAsShortAddr", "success");

                                //reassigning the short address by random address
                                if (currentDevType < 100 || currentDevType == (byte)DEV_TYPE.ControlDevice_inputDevice_cmbd)      //e.g, 1 <= x <= 99  -OR-  254
                                {
                                    // The displaced device now has no short address, so it is
                                    // found again by its 24-bit random address. Terminate ends any
                                    // earlier addressing session, Initialize opens one, and the
                                    // three SetSearchAddress bytes select the device.
                                    // ProgramShortAddress then gives it replaceFromAddr, which the
                                    // source device has just vacated.
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.Terminate, 0);
                                    // In DALI the Initialize argument 0xFF for gear limits the
                                    // session to devices without a short address, which is why the
                                    // address was cleared before this step.
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.Initialize, 0xFF);
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.SetSearchAddressL, currentRandomAddrL);
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.SetSearchAddressM, currentRandomAddrM);
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.SetSearchAddressH, currentRandomAddrH);
                                    // Uses the same (address << 1) | 1 form: replaceFromAddr 4 is
                                    // sent as 9.
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.ProgramShortAddress, (byte)((replaceFromAddr << 1) | 1));
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.Terminate, 0);   // Torn down communication line
                                }
                                else
                                {
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.Terminate, 0, 0);
                                    // The CD path opens the session with 0x7F and passes
                                    // replaceFromAddr to ProgramShortAddress without the shift.
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.Initialize, 0x7F, 0);
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.SetSearchAddressL, currentRandomAddrL, 0);
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.SetSearchAddressM, currentRandomAddrM, 0);
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.SetSearchAddressH, currentRandomAddrH, 0);
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.ProgramShortAddress, replaceFromAddr, 0);
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.Terminate, 0, 0);   // Torn down communication line
                                }
                                // After this log and StopQuiescent only the tables change. DevInfo
                                // at replaceFromAddr takes the displaced device's data, that
                                // device goes back to the list box, and the source device's entry
                                // is built at replaceToAddr.
                                MainWindowVm.Log.WritingLog($"replaceFromAddr{replaceFromAddr}: ReplaceDevice_ProgramShortAddress", "success");
                                //if Quiescent is enabled
                                StopQuiescent();
                                //Update current addr and prev addr DALI Info after replacement has been completed.
                                //replaceFromAddr                  
                                DaliInfo.DevInfo[replaceFromAddr].DevType = currentDevType;
                                DaliInfo.DevInfo[replaceFromAddr].DevMajorVersion = currentDevMajorVersion;
                                DaliInfo.DevInfo[replaceFromAddr].DevMinorVersion = currentDevMinorVersion;
                                DaliInfo.DevInfo[replaceFromAddr].ArticleNum = currentArticleNumber;
                                DaliInfo.DevInfo[replaceFromAddr].DevSerialNum0 = currentDevSerialNum0;
                                DaliInfo.DevInfo[replaceFromAddr].DevSerialNum1 = currentDevSerialNum1;
                                DaliInfo.DevInfo[replaceFromAddr].RandomAddrL = currentRandomAddrL;
                                DaliInfo.DevInfo[replaceFromAddr].RandomAddrM = currentRandomAddrM;
                                DaliInfo.DevInfo[replaceFromAddr].RandomAddrH = currentRandomAddrH;
                                // Device number 0 marks the displaced device as not bound to any
                                // tree item. It is the entry added back into DeviceTypeList below.
                                dataItemBackToReplaceFirstAddr = new DataItem(
                                //Display -- short address   
                                CreateShortAddrDisplayString(replaceFromAddr, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) "))
                                //Display -- device type
                                                              + GetDaliDeviceTypeString(DaliInfo.DevInfo[replaceFromAddr].DevType, DaliInfo.DevInfo[replaceFromAddr].ArticleNum)
                                //Display -- version
                                  + CreateVersionDisplay(DaliInfo.DevInfo[replaceFromAddr].DevMajorVersion, DaliInfo.DevInfo[replaceFromAddr].DevMinorVersion)
                                , 
                                //DaliInfo.DEV_INFO data structure,   
                                replaceFromAddr
                                //... DALI type
                                , DaliInfo.DevInfo[replaceFromAddr].DevType
                                //... DALI number
                                , DaliInfo.DevInfo[replaceFromAddr].ArticleNum
                                //... device number 
                                , 0
                                //... location
                                , DaliInfo.DevInfo[replaceFromAddr].Location
                                // if TreeView item is draggable
                                , true
                                // if TreeView item is Expandable 
                                , false);
                                DeviceTypeList.Add(dataItemBackToReplaceFirstAddr);
                                //replaceToAddr
                                DaliInfo.DevInfoBackUp[replaceToAddr].DevNum = (byte)devCountPlusOne;
                                // Binds the backup entry at replaceToAddr to this tree item before
                                // DevInfoDeepCopy runs at that index and before the tree DataItem
                                // reads the backup.
                                DaliInfo.DevInfoBackUp[replaceToAddr].ShortAddr = replaceToAddr;
                                DevInfoDeepCopy(replaceToAddr, replaceToAddr);
                                // write data to the treeView
                                dataItemBackToReplaceFirstAddr = new DataItem(
                                //Display -- short address
                                CreateShortAddrDisplayString(replaceToAddr, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) "))
                                 //Display -- device type
                                              + GetDaliDeviceTypeString(DaliInfo.DevInfoBackUp[replaceToAddr].DevType, DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum)
                                //Display -- version      
                                + CreateVersionDisplay(DaliInfo.DevInfoBackUp[replaceToAddr].DevMajorVersion, DaliInfo.DevInfoBackUp[replaceToAddr].DevMinorVersion)
                                , 
                                //DaliInfo.DEV_INFO data structure,
                                DaliInfo.DevInfoBackUp[replaceToAddr].ShortAddr
                                //... DALI type
                                , DaliInfo.DevInfoBackUp[replaceToAddr].DevType
                                //... DALI number
                                , DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum
                                //... device number 
                                , (byte)devCountPlusOne
                                //... location
                                , DaliInfo.DevInfoBackUp[replaceToAddr].Location
                                // if TreeView item is draggable
                                , true
                                // if TreeView item is Expandable 
                                , false);
                                MainWindowVm.Log.WritingLog($"replaceFromAddr{replaceFromAddr}: ReplaceDevice交叉替换", "Finish");
                            }
                            else      // No conflicts occurred
                            {
                                // A free address exists, so only the source device moves. Its data
                                // goes into the backup slot at replaceToAddr first, and then
                                // StoreDtrAsShortAddr re-addresses it on the bus.
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}, replaceFromAddr{replaceFromAddr}: ReplaceDevice_非交叉替换", "Start");
                                BackUpDevInfoDeepCopy(replaceToAddr, replaceFromAddr);

                                if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                                {
                                    //Open the Connection
                                    await Task.Run(() => CreateKnxConnection());
                                }
                                StartQuiescent();
                                //replaceFromAddress
                                if (DaliInfo.DevInfo[replaceFromAddr].DevType < 100 || DaliInfo.DevInfo[replaceFromAddr].DevType == (byte)DEV_TYPE.ControlDevice_inputDevice_cmbd)     //e.g, 1 <= x <= 99  -OR-  254
                                {
                                    // CG form: replaceToAddr 3 is sent as (3 << 1) | 1 = 7.
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)replaceFromAddr, CGStdCmd.StoreDtrAsShortAddr, (byte)((replaceToAddr << 1) | 1));
                                }
                                else
                                {
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceFromAddr, CDDevCmd.StoreDtrAsShortAddr, replaceToAddr, 0);
                                }
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}, replaceFromAddr{replaceFromAddr}: ReplaceDevice_非交叉替换", "storeDtrAsShortAddr");
                                //if Quiescent is enabled
                                StopQuiescent();
                                //replaceToAddr
                                DaliInfo.DevInfoBackUp[replaceToAddr].DevNum = (byte)devCountPlusOne;
                                DaliInfo.DevInfoBackUp[replaceToAddr].ShortAddr = replaceToAddr;
                                // The device no longer answers at replaceFromAddr, so its scanned
                                // entry is reset. The backup entry at replaceToAddr, set just
                                // above, carries its data.
                                DaliInfo.DevInfo[replaceFromAddr] = new DEV_INFO();
                                DevInfoDeepCopy(replaceToAddr, replaceToAddr);
                                // write data to the treeView
                                dataItemBackToReplaceFirstAddr = new DataItem(
                                //Display -- short address
                                CreateShortAddrDisplayString(replaceToAddr, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) "))
                                 //Display -- device type
                                              + GetDaliDeviceTypeString(DaliInfo.DevInfoBackUp[replaceToAddr].DevType, DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum)
                                //Display -- version      
                                + CreateVersionDisplay(DaliInfo.DevInfoBackUp[replaceToAddr].DevMajorVersion, DaliInfo.DevInfoBackUp[replaceToAddr].DevMinorVersion)
                                , 

                                //DaliInfo.DEV_INFO data structure,
                                DaliInfo.DevInfoBackUp[replaceToAddr].ShortAddr
                                //... DALI type
                                , DaliInfo.DevInfoBackUp[replaceToAddr].DevType
                                //... DALI number
                                , DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum
                                //... device number 
                                , (byte)devCountPlusOne
                                //... location
                                , DaliInfo.DevInfoBackUp[replaceToAddr].Location
                                // if TreeView item is draggable
                                , true
                                // if TreeView item is Expandable 
                                , false);
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}, replaceFromAddr{replaceFromAddr}: ReplaceDevice_非交叉替换", "Start");

                            }
                            // When WriteDeviceInfo(true) runs, SelectedDevicesList holds
                            // replaceToAddr and nothing else, and both tables already hold their
                            // final values for this path.
                            SelectedDeviceAddr = replaceToAddr;
                            // clear the Selected Devices, and 再次添加新的进入到 addr list.  
                            SelectedDevicesList.Clear();
                            SelectedDevicesList.Add(SelectedDeviceAddr);
                            WriteDeviceInfo(true);
                            MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}, replaceFromAddr{replaceFromAddr}: ReplaceDevice_Drag from listbox to treeview", "WriteDeviceInfo Finish");
                        }
                    }
                    // if the treeview item list is not empty
                } else
                {
                    //  from the tree view to the tree view
                
                    MainWindowVm.Log.WritingLog("ReplaceDevice", "Drag from treeview to treeview");
                    // The source is another tree item's device, and its header is parsed the same
                    // way as in the list-box path.
                    replaceFromAddr = byte.Parse(Regex.Replace(SelectedDeviceItem.Header.Substring(1, 2), @"[^\d.\d]", ""));          //The source device's short address,   (e.g., "@♣1 ")   --> replace from [the source device address]
                    MainWindowVm.Log.WritingLog("ReplaceDevice_treeToTree", $"replaceFromAddr{replaceFromAddr}");
                    // Here the source type comes from DevInfoBackUp, the configured entry, not
                    // from the scanned DevInfo used in the list-box path.
                    if (_selectedTreeViewItem.Items.Count != 0 && _selectedTreeViewItem.Items[0].DevType != DaliInfo.DevInfoBackUp[replaceFromAddr].DevType)
                    {
                        MessageBox.Show("Device type different!");
                        return;
                    }

                    // Detaches the source device from the tree item that held it before. The first
                    // other item whose first child has replaceFromAddr loses its children and its
                    // location suffix, while both tables keep the address data.
                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        // devCountPlusOne - 1 is the number from the target header, used as the
                        // target's index so the target itself is skipped. A header number of 5
                        // skips TreeViewItems[5].
                        int targetItemIndex = devCountPlusOne - 1;

                        //如果这个设备对应的TreeView的item存在
                        if (TreeViewItems[i].Items.Count != 0 && i != targetItemIndex)
                        {
                            //如果这个TreeView的设备名，符合那个被替换的旧设备的短地址，对应的TreeView移除
                            //但是数组信息还在
                            if (TreeViewItems[i].Items[0].ShortAddr == replaceFromAddr)
                            {
                                // Uses the same location stripping as for the selected header.
                                if (TreeViewItems[i].Header.Contains("-"))
                                {
                                    address = TreeViewItems[i].Header.Split('-');
                                    TreeViewItems[i].Header = address[0].Substring(0, address[0].Length - 1);
                                    address = null;
                                }
                                TreeViewItems[i].Items.Clear();
                                // Marks the old item as empty again, the reverse of the false set
                                // on the target at the end.
                                TreeViewItems[i].IsExpandable = true;
                                break;
                            }
                        }
                    }
                    // For an empty target the device keeps its address: a device at 1 dropped on
                    // an empty item stays at 1. Only its device number changes, and no bus command
                    // is sent.
                    if (_selectedTreeViewItem.Items.Count == 0)                 // no associated address      e.g, when from 1 to 1
                    {
                        replaceToAddr = replaceFromAddr;                       // e.g, when from 1 to 1   -->    use the same as from address
                        // DevNum is written to both tables so the scanned and configured entries
                        // agree on the binding.
                        DaliInfo.DevInfo[replaceToAddr].DevNum = (byte)devCountPlusOne;
                        DaliInfo.DevInfoBackUp[replaceToAddr].DevNum = (byte)devCountPlusOne;
                        dataItemBackToReplaceFirstAddr = new DataItem(
                            //Display -- short address
                            CreateShortAddrDisplayString(replaceToAddr, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) "))
                            //Display -- device type
                            + GetDaliDeviceTypeString(DaliInfo.DevInfoBackUp[replaceToAddr].DevType, DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum)
                            //Display -- version
                            + CreateVersionDisplay(DaliInfo.DevInfoBackUp[replaceToAddr].DevMajorVersion, DaliInfo.DevInfoBackUp[replaceToAddr].DevMinorVersion)
                            , 
                            //DaliInfo.DEV_INFO data structure,
                            DaliInfo.DevInfoBackUp[replaceToAddr].ShortAddr
                            //... DALI type
                            , DaliInfo.DevInfoBackUp[replaceToAddr].DevType
                            //... DALI number
                            , DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum
                            //... device number 
                            , (byte)devCountPlusOne       
                            //... location
                            , DaliInfo.DevInfoBackUp[replaceToAddr].Location
                            // if TreeView item is draggable
                            , true
                            // if TreeView item is Expandable 
                            , false);
                    }
                    MainWindowVm.Log.WritingLog("ReplaceDevice_treeToTree", "finish");
                }       // end of ((to -OR- from) Drag)

                // Reached from either drag source whenever the target already holds a device. The
                // list-box path leaves this case entirely to this block, and in the tree path the
                // detaching loop has already run.
                if (_selectedTreeViewItem.Items.Count != 0)      // has associated address
                                                                 //selectedTreeViewItem is the device to be replaced
                {
                    //Perform time consuming actions on background thread, like Quiescent mode, to avoid application not responding.
                    ProgressIndeterminate = true;   // open the Processing indicator

                    // Captured before Items.Clear, since the type and address of the replaced
                    // device are read from the child that is about to be removed.
                    byte replacedDevType = (byte)_selectedTreeViewItem.Items[0].DevType;

                    MainWindowVm.Log.WritingLog("ReplaceDevice_selectedTreeViewItem != 0", $"replaceFromAddr{replaceFromAddr}"); 
                    replaceToAddrSelected = byte.Parse(Regex.Replace(_selectedTreeViewItem.Items[0].Header.Substring(1, 2), @"[^\d.\d]", ""));

                    // Starts equal to replaceToAddrSelected and changes only if the free-address
                    // search below succeeds.
                    replaceToAddr = byte.Parse(Regex.Replace(_selectedTreeViewItem.Items[0].Header.Substring(1, 2), @"[^\d.\d]", "")); 
                    MainWindowVm.Log.WritingLog("ReplaceDevice_selectedTreeViewItem != 0", $"replaceToAddr{replaceToAddr}, replaceToAddrSelected{replaceToAddrSelected}");
                    // The target's child is rebuilt from the tables and added again at the very
                    // end.
                    _selectedTreeViewItem.Items.Clear();

                    // Update version from view to new device
                    previousDevMajorVersion = DaliInfo.DevInfo[replaceFromAddr].DevMajorVersion;
                    previousDevMinorVersion = DaliInfo.DevInfo[replaceFromAddr].DevMinorVersion;
                    previousArticleNumber = DaliInfo.DevInfo[replaceFromAddr].ArticleNum;
                    previousDevSerialNum0 = DaliInfo.DevInfo[replaceFromAddr].DevSerialNum0;
                    previousDevSerialNum1 = DaliInfo.DevInfo[replaceFromAddr].DevSerialNum1;
                    // These reads, and the ones just above, take the source device's identity and
                    // random address from the scanned DevInfo. They are written over the
                    // destination after the move, so the tree item keeps its configuration while
                    // showing the new device's identity.
                    byte movedRandomAddrL = DaliInfo.DevInfo[replaceFromAddr].RandomAddrL;
                    byte movedRandomAddrM = DaliInfo.DevInfo[replaceFromAddr].RandomAddrM;
                    byte movedRandomAddrH = DaliInfo.DevInfo[replaceFromAddr].RandomAddrH;
                    //
                    previousRandomAddrL = DaliInfo.DevInfoBackUp[replaceToAddrSelected].RandomAddrL;
                    // Stored random address of the device at the target's address. It is used only
                    // if a cross replacement re-programs that device, and a successful bus query
                    // overwrites it.
                    previousRandomAddrM = DaliInfo.DevInfoBackUp[replaceToAddrSelected].RandomAddrM;
                    previousRandomAddrH = DaliInfo.DevInfoBackUp[replaceToAddrSelected].RandomAddrH;
                    //
                    currentDevType = replacedDevType;
                    //
                    currentDevMajorVersion = DaliInfo.DevInfoBackUp[replaceToAddr].DevMajorVersion;
                    // Stored data of the replaced device, restored onto replaceFromAddr if that
                    // device is displaced there.
                    currentDevMinorVersion = DaliInfo.DevInfoBackUp[replaceToAddr].DevMinorVersion;
                    currentArticleNumber = DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum;
                    currentDevSerialNum0 = DaliInfo.DevInfoBackUp[replaceToAddr].DevSerialNum0;
                    currentDevSerialNum1 = DaliInfo.DevInfoBackUp[replaceToAddr].DevSerialNum1;


                    // When a device is dropped on the item that already shows its own address, no
                    // move is needed. The identity update below still runs.
                    if (replaceFromAddr != replaceToAddrSelected)                                        // if the replaceFromAddr's short address is equal to the replaceToAddrSelected   -->  (e.g, when choose from 2, and put in the position of 2) --> so no need to replace
                    {
                        // A scanned device still answers at the target's address, so the source
                        // cannot simply take it, and a free address is searched first.
                        if (DaliInfo.DevInfo[replaceToAddrSelected].ShortAddr != 255)     // Device_Info address is not empty === address is {NOT} available
                        {
                            //The address is occupied
                            for (byte i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)                                             // confirm to use the replaceToAddr
                            {
                                // An address counts as free only when it is empty in both tables,
                                // and break takes the lowest one.
                                if (DaliInfo.DevInfo[i].ShortAddr == 255 && DaliInfo.DevInfoBackUp[i].ShortAddr == 255)                //get available address when both devInfo and devInfoBackup is empty
                                {
                                    replaceToAddr = i;
                                    break;
                                }
                            }
                            // The selected address fails the DevInfo test itself, so replaceToAddr
                            // equals replaceToAddrSelected only when the search found nothing. In
                            // that case the cross replacement follows.
                            if (replaceToAddr == replaceToAddrSelected)     //the available address == replaceToAddrSelected
                            {
                                MainWindowVm.Log.WritingLog("ReplaceDevice_selectedTreeViewItem != 0", "交叉替换");
                                backToReplaceFirstAddr = true;
                                // Found and removed
                                foreach (DataItem data in DeviceTypeList)
                                {
                                    // The device at the target's address is about to be displaced,
                                    // so its list-box entry is removed. break ends the enumeration
                                    // right after Remove.
                                    if (data.ShortAddr == replaceToAddr)
                                    {
                                        DeviceTypeList.Remove(data);
                                        break;
                                    }
                                }

                                //Perform time consuming actions on background thread, like Quiescent mode, to avoid application not responding.
                                if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                                {
                                    //Open the Connection
                                    await Task.Run(() => CreateKnxConnection());
                                }
                                StartQuiescent();

                                //Query currentAddr RandomAddr
                                DaliAnswer answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceToAddr, CDDevCmd.QueryRandomAddrL, 0, 0);
                                // The queried bytes go into the previous random-address values
                                // that later select this device for re-programming. When a query
                                // fails, the stored backup byte stays.
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrL", $"AnswerType: {answer?.AnswerType}");
                                if (answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                                {
                                    MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrL", $"AnswerData: {answer.AnswerData[0]}");
                                    previousRandomAddrL = answer.AnswerData[0];
                                }
                                answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceToAddr, CDDevCmd.QueryRandomAddrM, 0, 0);
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrM", $"AnswerType: {answer?.AnswerType}");
                                if (answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                                {
                                    MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrM", $"AnswerData: {answer.AnswerData[0]}");
                                    previousRandomAddrM = answer.AnswerData[0];
                                }
                                answer = Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceToAddr, CDDevCmd.QueryRandomAddrH, 0, 0);
                                MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrH", $"AnswerType: {answer?.AnswerType}");
                                if (answer?.AnswerType == DaliAnswerType.Answer_Received_Normal)
                                {
                                    MainWindowVm.Log.WritingLog($"replaceToAddr{replaceToAddr}: ReplaceDevice_QueryRandomAddrH", $"AnswerData: {answer.AnswerData[0]}");
                                    previousRandomAddrH = answer.AnswerData[0];
                                }

                                //deleting the original address
                                if (DaliInfo.DevInfo[replaceToAddr].DevType < 100 || DaliInfo.DevInfo[replaceToAddr].DevType == (byte)DEV_TYPE.ControlDevice_inputDevice_cmbd)     //e.g, 1 <= x <= 99  -OR-  254
                                {
                                    // Clears the displaced device's short address so the source
                                    // device can take it. The displaced device is re-addressed
                                    // near the end, under backToReplaceFirstAddr.
                                    Comm.ConnectedComm?.WriteToCGStandard((CGAddr)replaceToAddr, CGStdCmd.StoreDtrAsShortAddr, 0xFF);
                                }
                                else
                                {
                                    Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceToAddr, CDDevCmd.StoreDtrAsShortAddr, 0xFF, 0);
                                }
                                MainWindowVm.Log.WritingLog($"ReplaceDevice_selectedTreeViewItem != 0_交叉替换", $"删除replaceToAddr");
                                //if Quiescent is enabled
                                StopQuiescent();
                            }
                            else        //  if the replaceToAddr != replaceToAddrSelected     -->    NORMAL REPLACEMENT
                            {
                                /******        move replaceToAddrSelected to replaceToAddr &&  keep order  ******/
                                ResolveEventHandler assemblyResolveHandler = new ResolveEventHandler(CurrentDomain_AssemblyResolveEventHandler);
                                // A free address exists, so the target's stored configuration
                                // moves from replaceToAddrSelected to replaceToAddr, keeping
                                // device number and location, and the old slot is reset. No bus
                                // command is sent for this move.
                                try
                                {
                                    // The resolve handler is attached only for this block and
                                    // detached in finally on every path, including after a logged
                                    // exception.
                                    AppDomain.CurrentDomain.AssemblyResolve += assemblyResolveHandler;
                                    byte selectedDevType = replacedDevType;
                                    byte selectedDevMajorVersion = DaliInfo.DevInfoBackUp[replaceToAddrSelected].DevMajorVersion;
                                    byte selectedDevMinorVersion = DaliInfo.DevInfoBackUp[replaceToAddrSelected].DevMinorVersion;
                                    int selectedArticleNumber = DaliInfo.DevInfoBackUp[replaceToAddrSelected].ArticleNum;
                                    uint selectedDevSerialNum0 = DaliInfo.DevInfoBackUp[replaceToAddrSelected].DevSerialNum0;
                                    uint selectedDevSerialNum1 = DaliInfo.DevInfoBackUp[replaceToAddrSelected].DevSerialNum1;
                                    byte selectedDevNum = DaliInfo.DevInfoBackUp[replaceToAddrSelected].DevNum;
                                    var selectedLocation = DaliInfo.DevInfoBackUp[replaceToAddrSelected].Location;
                                    // DeepCopy builds the new entry. The saved type, identity,
                                    // device number and location are then written over it, and
                                    // ShortAddr is set to the new index.
                                    DaliInfo.DevInfoBackUp[replaceToAddr] = DaliInfo.DevInfoBackUp[replaceToAddrSelected].DeepCopy(DaliInfo.DevInfo[replaceToAddrSelected]);
                                    DaliInfo.DevInfoBackUp[replaceToAddr].ShortAddr = replaceToAddr;
                                    DaliInfo.DevInfoBackUp[replaceToAddr].DevType = selectedDevType;
                                    DaliInfo.DevInfoBackUp[replaceToAddr].DevMajorVersion = selectedDevMajorVersion;
                                    DaliInfo.DevInfoBackUp[replaceToAddr].DevMinorVersion = selectedDevMinorVersion;
                                    DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum = selectedArticleNumber;
                                    DaliInfo.DevInfoBackUp[replaceToAddr].DevSerialNum0 = selectedDevSerialNum0;
                                    DaliInfo.DevInfoBackUp[replaceToAddr].DevSerialNum1 = selectedDevSerialNum1;
                                    DaliInfo.DevInfoBackUp[replaceToAddr].DevNum = selectedDevNum;
                                    DaliInfo.DevInfoBackUp[replaceToAddr].Location = selectedLocation;
                                    // Resets the old slot, so the configuration exists only at
                                    // replaceToAddr.
                                    DaliInfo.DevInfoBackUp[replaceToAddrSelected] = new DEV_INFO();
                                }
                                catch (Exception ex)
                                {
                                    // An exception is only logged, and the bus move below still
                                    // runs.
                                    MainWindowVm.Log.WritingLog($"ReplaceDevice_selectedTreeViewItem != 0", ex.Message);
                                }
                                finally
                                {
                                    AppDomain.CurrentDomain.AssemblyResolve -= assemblyResolveHandler;
                                }
                            }
                        }

                        // Moves the source device on the bus to replaceToAddr. That is the
                        // target's address (unused, or cleared in the cross path) or the free
                        // address found above.
                        if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                        {
                            //Open the Connection
                            await Task.Run(() => CreateKnxConnection());
                        }
                        StartQuiescent();

                        if (DaliInfo.DevInfo[replaceFromAddr].DevType < 100 || DaliInfo.DevInfo[replaceFromAddr].DevType == (byte)DEV_TYPE.ControlDevice_inputDevice_cmbd)     //e.g, 1 <= x <= 99  -OR-  254
                        {
                            //  storeDtrAsShortAddress( replaceFromAddr --> replaceToAddr )
                            Comm.ConnectedComm?.WriteToCGStandard((CGAddr)replaceFromAddr, CGStdCmd.StoreDtrAsShortAddr, (byte)((replaceToAddr << 1) | 1));
                        }
                        else
                        {
                            // The CD path passes the plain address; the CG branch above uses
                            // (address << 1) | 1.
                            Comm.ConnectedComm?.WriteToCDDevice((CDAddr)replaceFromAddr, CDDevCmd.StoreDtrAsShortAddr, replaceToAddr, 0);
                        }
                        MainWindowVm.Log.WritingLog("ReplaceDevice_selectedTreeViewItem != 0", $"replaceFromAddr{replaceFromAddr}, replaceToAddr{replaceToAddr}, storeDtrAsShortAddress");
                        //if Quiescent is enabled
                        StopQuiescent();

                        //clear replaceFromAddr content
                        DaliInfo.DevInfo[replaceFromAddr] = new DEV_INFO();
                        // The source address is now empty in both tables. In the cross case it is
                        // filled again below with the displaced device.
                        DaliInfo.DevInfoBackUp[replaceFromAddr] = new DEV_INFO();
                    }

                    //Update Current addr and prev addr DALI Info after replacement has been completed.
                    DevInfoDeepCopy(replaceToAddr, replaceToAddr);
                    // DevInfoDeepCopy runs first, then the moved device's identity overwrites the
                    // destination in DevInfo. DevType stays the replaced device's type, so the
                    // tree item keeps its configuration under the new hardware.
                    DaliInfo.DevInfo[replaceToAddr].DevMajorVersion = previousDevMajorVersion;     // Update version,if the replaceToAddress's device has the different version
                    DaliInfo.DevInfo[replaceToAddr].DevMinorVersion = previousDevMinorVersion;     // Update version,if the replaceToAddress's device has the different version                                               
                    DaliInfo.DevInfo[replaceToAddr].ArticleNum = previousArticleNumber;            // Update version,if the replaceToAddress's device has the different version
                    DaliInfo.DevInfo[replaceToAddr].DevType = currentDevType;
                    DaliInfo.DevInfo[replaceToAddr].DevSerialNum0 = previousDevSerialNum0;         // Update version,if the replaceToAddress's device has the different version
                    DaliInfo.DevInfo[replaceToAddr].DevSerialNum1 = previousDevSerialNum1;         // Update version,if the replaceToAddress's device has the different version
                    DaliInfo.DevInfo[replaceToAddr].RandomAddrL = movedRandomAddrL;
                    DaliInfo.DevInfo[replaceToAddr].RandomAddrM = movedRandomAddrM;
                    DaliInfo.DevInfo[replaceToAddr].RandomAddrH = movedRandomAddrH;
                    // The backup entry gets the same identity and random address, so both tables
                    // agree on the destination.
                    DaliInfo.DevInfoBackUp[replaceToAddr].DevMajorVersion = previousDevMajorVersion;
                    DaliInfo.DevInfoBackUp[replaceToAddr].DevMinorVersion = previousDevMinorVersion;
                    DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum = previousArticleNumber;
                    DaliInfo.DevInfoBackUp[replaceToAddr].DevType = currentDevType;
                    DaliInfo.DevInfoBackUp[replaceToAddr].DevSerialNum0 = previousDevSerialNum0;
                    DaliInfo.DevInfoBackUp[replaceToAddr].DevSerialNum1 = previousDevSerialNum1;
                    DaliInfo.DevInfoBackUp[replaceToAddr].RandomAddrL = movedRandomAddrL;
                    DaliInfo.DevInfoBackUp[replaceToAddr].RandomAddrM = movedRandomAddrM;
                    DaliInfo.DevInfoBackUp[replaceToAddr].RandomAddrH = movedRandomAddrH;

                    SelectedDeviceAddr = replaceToAddr;


                    // write data to the treeView
                    dataItemBackToReplaceFirstAddr = new DataItem(
                    //Display -- short address
                    CreateShortAddrDisplayString(replaceToAddr, LanguageSwitch.XmlLangDictionary.Get("Replace", " (Replace) "))
                     //Display -- device type
                    + GetDaliDeviceTypeString(DaliInfo.DevInfoBackUp[replaceToAddr].DevType, DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum)
                    //Display -- version      
                    + CreateVersionDisplay(DaliInfo.DevInfoBackUp[replaceToAddr].DevMajorVersion, DaliInfo.DevInfoBackUp[replaceToAddr].DevMinorVersion)
                    ,
                    //DaliInfo.DEV_INFO data structure,
                    replaceToAddr
                    //... DALI type
                    , DaliInfo.DevInfoBackUp[replaceToAddr].DevType
                    //... DALI number
                    , DaliInfo.DevInfoBackUp[replaceToAddr].ArticleNum
                    //... device number 
                    , (byte)devCountPlusOne
                    //... location
                    , DaliInfo.DevInfoBackUp[replaceToAddr].Location
                    // if TreeView item is draggable
                    , true
                    // if TreeView item is Expandable 
                    , false);
                    // DevNum is set in both tables after the DataItem, which already received
                    // devCountPlusOne directly.
                    DaliInfo.DevInfo[replaceToAddr].DevNum = (byte)devCountPlusOne;
                    DaliInfo.DevInfoBackUp[replaceToAddr].DevNum = (byte)devCountPlusOne;
                    // At this point only the occupied-target cross path can have set the flag. The
                    // displaced device has no short address and is now given replaceFromAddr.
                    if (backToReplaceFirstAddr == true)
                    {

                        //Perform time consuming actions on background thread, like Quiescent mode, to avoid application not responding.
                        if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                        {
                            //Open the Connection
                            await Task.Run(() => CreateKnxConnection());
                        }
                        StartQuiescent();

                        //reassigning back the short address
                        if (replacedDevType < 100 || replacedDevType == (byte)DEV_TYPE.ControlDevice_inputDevice_cmbd)      //e.g, 1 <= x <= 99  -OR-  254
                        {
                            Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.Terminate, 0);
                            Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.Initialize, 0xFF);
                            // These bytes are the ones queried before the address was cleared, or
                            // the stored backup bytes if a query failed.
                            Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.SetSearchAddressL, previousRandomAddrL);
                            Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.SetSearchAddressM, previousRandomAddrM);
                            Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.SetSearchAddressH, previousRandomAddrH);
                            // replaceFromAddr is free because the source device moved off it. In
                            // CG form 4 becomes (4 << 1) | 1 = 9.
                            Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.ProgramShortAddress, (byte)((replaceFromAddr << 1) | 1));
                            Comm.ConnectedComm?.WriteToCGStandard((CGAddr)0x00, CGStdCmd.Terminate, 0);   // Torn down communication line
                        }
                        else
                        {
                            Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.Terminate, 0x00, 0);
                            Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.Initialize, 0x7F, 0);
                            Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.SetSearchAddressL, previousRandomAddrL, 0);
                            Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.SetSearchAddressM, previousRandomAddrM, 0);
                            Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.SetSearchAddressH, previousRandomAddrH, 0);
                            Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.ProgramShortAddress, replaceFromAddr, 0);
                            Comm.ConnectedComm?.WriteToCDDevice((CDAddr)0x00, CDDevCmd.Terminate, 0x00, 0);   // Torn down communication line
                        }
                        MainWindowVm.Log.WritingLog("ReplaceDevice_selectedTreeViewItem != 0", $"replaceFromAddr{replaceFromAddr}, programShortAddress");
                        //if Quiescent is enabled
                        StopQuiescent();

                        //Update DaliInfo.CurrentAddr
                        DaliInfo.DevInfo[replaceFromAddr].ShortAddr = replaceFromAddr;
                        // DevInfo at replaceFromAddr was reset above, so the displaced device's
                        // type, identity and queried random address are written in. Location keeps
                        // the value of a fresh DEV_INFO.
                        DaliInfo.DevInfo[replaceFromAddr].DevType = replacedDevType;
                        DaliInfo.DevInfo[replaceFromAddr].DevMajorVersion = currentDevMajorVersion;
                        DaliInfo.DevInfo[replaceFromAddr].DevMinorVersion = currentDevMinorVersion;
                        DaliInfo.DevInfo[replaceFromAddr].ArticleNum = currentArticleNumber;
                        DaliInfo.DevInfo[replaceFromAddr].DevSerialNum0 = currentDevSerialNum0;
                        DaliInfo.DevInfo[replaceFromAddr].DevSerialNum1 = currentDevSerialNum1;
                        DaliInfo.DevInfo[replaceFromAddr].RandomAddrL = previousRandomAddrL;
                        DaliInfo.DevInfo[replaceFromAddr].RandomAddrM = previousRandomAddrM;
                        DaliInfo.DevInfo[replaceFromAddr].RandomAddrH = previousRandomAddrH;

                        // write data to the treeView
                        DataItem displacedDataItem = new DataItem(
                        //Display -- short address
                        CreateShortAddrDisplayString(replaceFromAddr, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) "))
                         //Display -- device type
                        + GetDaliDeviceTypeString(DaliInfo.DevInfo[replaceFromAddr].DevType, DaliInfo.DevInfo[replaceFromAddr].ArticleNum)
                        //Display -- version      
                        + CreateVersionDisplay(DaliInfo.DevInfo[replaceFromAddr].DevMajorVersion, DaliInfo.DevInfo[replaceFromAddr].DevMinorVersion)
                        ,
                        //DaliInfo.DEV_INFO data structure,
                        replaceFromAddr
                        //... DALI type
                        , DaliInfo.DevInfo[replaceFromAddr].DevType
                        //... DALI number
                        , DaliInfo.DevInfo[replaceFromAddr].ArticleNum
                        //... device number 
                        , 0
                        //... location
                        , DaliInfo.DevInfo[replaceFromAddr].Location
                        // if TreeView item is draggable
                        , true
                        // if TreeView item is Expandable 
                        , false);
                        // The displaced device returns to the list box as an unbound entry with
                        // device number 0.
                        DeviceTypeList.Add(displacedDataItem);
                    }//结束交叉判断

                    // clear the Selected Devices, and 再次添加新的进入到 addr list.
                    SelectedDeviceAddr = replaceToAddr;
                    // Only replaceToAddr is in SelectedDevicesList when WriteDeviceInfo(true)
                    // runs.
                    SelectedDevicesList.Clear();
                    SelectedDevicesList.Add(SelectedDeviceAddr);
                    WriteDeviceInfo(true);
                    MainWindowVm.Log.WritingLog("ReplaceDevice_selectedTreeViewItem != 0", "writeDeviceInfo finished");
                }

                //get the selected item
                SelectedDeviceAddr = replaceToAddr;

                // write data to the treeView
                DeviceNum = Regex.Replace(_selectedTreeViewItem.Header, "[^0-9]+", "");
                // Every path reaching here has built dataItemBackToReplaceFirstAddr, and the item
                // becomes non-expandable once it holds a device. DeviceNum, set just above, keeps
                // every digit of the header as it stands then.
                _selectedTreeViewItem.Items.Add(dataItemBackToReplaceFirstAddr);
                _selectedTreeViewItem.IsExpandable = false;
                // Rebuilds the header as base + " - " + the selected device's location. "Device 5
                // - Hall" and "Device 5" both become "Device 5 - Kitchen" when the location is
                // Kitchen.
                if (_selectedTreeViewItem.Header.Contains("-"))
                {
                    address = _selectedTreeViewItem.Header.Split('-');
                    _selectedTreeViewItem.Header = address[0].Substring(0, address[0].Length - 1) + " - " + DaliInfo.DevInfo[SelectedDeviceAddr].Location;
                    address = null;
                }
                else
                {
                    _selectedTreeViewItem.Header += " - " + DaliInfo.DevInfo[SelectedDeviceAddr].Location;
                }

                // Snapshots every DevInfo entry into DevInfoWriteBackUp after the replacement,
                // before either file is saved.
                for (byte i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                {
                    DaliInfo.DevInfoWriteBackUp[i] = DaliInfo.DevInfo[i].DeepCopy(DaliInfo.DevInfo[i]);
                }

                // SaveFile runs before SaveBackUpFile, and both run after all table updates are
                // done.
                SaveFile();
                SaveBackUpFile();
            }       // determinated from if the Replace button is not disabled
        }           // ReplaceDevice
    }
}
