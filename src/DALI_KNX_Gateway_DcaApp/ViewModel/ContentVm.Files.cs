/*
 * Saves the gateway's DALI device tables, DevInfo and DevInfoBackUp, as BinaryFormatter .bin files
 * and copies each file's bytes into the ETS device's BinaryDatas under a key built from the
 * device's individual address, so the project carries the data with it. LoadFile reverses this: it
 * writes the stored bytes back to the .bin paths, picks a branch from which current or old files
 * exist, deserializes them, repairs each entry and fills TreeViewItems and DeviceTypeList. The
 * three static arrays and the path fields are shared by every method here.
 * CreateDeviceLocationAndEcgNum later matches a scanned device against the backup table to restore
 * its location and number.
 */
using Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.DaliInfo;
using DaliInfo = System.IO.DaliInfo;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;


namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
    public partial class ContentVm :INotifyPropertyChanged
    {
        #region Save Binary File
        /// <summary>
        /// Builds the main path from DirectoryPath, the project Id and the device's individual
        /// address. If the path is empty or its file is gone, the path is rebuilt. If the path
        /// names another project or device, that file is deleted before the path is switched. The
        /// path is only replaced here, so a path that still exists and already holds this project
        /// and address is kept as it is.
        /// </summary>
        public static void SaveFile()
        {
            // Save DevInfo
            if (binFilePath == String.Empty || !File.Exists(binFilePath))
            {
                // Example: DirectoryPath "C:\Data", project Id "P-1" and address "1.1.5" give
                // "C:\Data\" plus the fixed prefix, then "_P-1_1.1.5.bin".
                binFilePath = MainWindowVm.DirectoryPath + "\\MelmeMex_" + MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString + ".bin";
            }
            else if (!binFilePath.Contains(MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString))
            {
                // The Contains test is a substring match on "<Id>_<address>", so any path that
                // holds that text counts as belonging to the current project and device.
                File.Delete(binFilePath);
                binFilePath = MainWindowVm.DirectoryPath + "\\MelmeMex_" + MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString + ".bin";
            }


            // LoadFile builds the same key text, so both sides must change together. Unlike the
            // file name, the key uses only the address and not the project Id.
            String key = "BranelixDaliKnxGateway_" + DeviceWrapper._device.IndividualAddressString;
            SaveInfos(binFilePath, key, DaliInfo.DaliInfo.DevInfo, "SaveFile");
        }

        /// <summary>
        /// Uses the same path rules as SaveFile, with a different prefix. When the backup path has
        /// to be created or switched, DevInfo is first copied slot for slot into DevInfoBackUp.
        /// When a backup file for this project and device already exists, DevInfoBackUp is saved as
        /// it stands and DevInfo is not consulted.
        /// </summary>
        public static void SaveBackUpFile()
        {
            // Save DevInfoBackUp
            if (binBackUpFilePath == String.Empty || !File.Exists(binBackUpFilePath))
            {
                binBackUpFilePath = MainWindowVm.DirectoryPath + "\\MelmeMex_BackUp_" + MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString + ".bin";
                // Covers indices 0 to CONST_DALI_MAX_ECG_NUM - 1 with a byte counter. Entries
                // whose ShortAddr is 0xff are skipped, so their backup slots keep whatever they
                // held before.
                for (byte i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                {
                    // Check If DevNum==0 will be wrong due to ghost device
                    if (DaliInfo.DaliInfo.DevInfo[i].ShortAddr != 0xff)
                    {
                        // Save DevNum to DevInfoBackUp
                        BackUpDevInfoDeepCopy(i, i);
                    }
                }
            }
            else if (!binBackUpFilePath.Contains(MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString))
            {
                File.Delete(binBackUpFilePath);
                binBackUpFilePath = MainWindowVm.DirectoryPath + "\\MelmeMex_BackUp_" + MainWindowVm._project.Id + "_" + DeviceWrapper._device.IndividualAddressString + ".bin";
                // Same copy as in the branch above, after the file of the previous project or
                // device has been deleted.
                for (byte i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    if (DaliInfo.DaliInfo.DevInfo[i].ShortAddr != 0xff)
                        BackUpDevInfoDeepCopy(i, i);
            }


            // A separate key keeps the backup bytes apart from the main table's bytes. LoadFile
            // reads both keys.
            String key = "BranelixDaliKnxGatewayBackUp_" + DeviceWrapper._device.IndividualAddressString;
            SaveInfos(binBackUpFilePath, key, DaliInfo.DaliInfo.DevInfoBackUp, "SaveBackUpFile");
        }

        /// <summary>
        /// Writes infos to path and keeps the file's bytes in the device's binary data under key,
        /// which LoadFile reads.
        /// </summary>
        private static void SaveInfos(string path, string key, DEV_INFO[] infos, string logTitle)
        {
            // The BinaryDatas indexer is wrapped in a try block, so an exception from a missing
            // key leaves macfile null, and the entry is then added below.
            DeviceBinaryData macfile = null;
            try
            {
                macfile = DeviceWrapper._device.BinaryDatas[key];
            }
            catch
            {

            }

            if (macfile == null)
            {
                // Creates the entry, so the first save for a device always has a target.
                macfile = DeviceWrapper._device.BinaryDatas.Add(key);
            }

            // Save File To .bin
            try
            {
                // The stream is closed by the using block before the file is read back below, so
                // ReadFile sees the fully written content.
                using (FileStream fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    IFormatter formatter = new BinaryFormatter();
                    // Serializes the whole array, including unused slots, so the file always holds
                    // CONST_DALI_MAX_ECG_NUM entries in index order.
                    formatter.Serialize(fileStream, infos);
                }

                // The project entry gets the bytes read back from disk rather than a second
                // serialization. If ReadFile fails it returns an empty array, and that empty array
                // becomes Data.
                macfile.Data = ReadFile(path);
            }
            catch (Exception e)
            {
                // Any failure is logged under the caller's title and the method returns normally.
                // If serialization threw, macfile.Data keeps its earlier bytes.
                MainWindowVm.Log.WritingLog(logTitle, e.Message);
            }
        }

        #endregion
        #region Load Binary File
        /// <summary>
        /// Returns the whole file as a byte array. Any failure, such as a missing file, yields an
        /// empty array instead of an exception, so callers must treat zero length as "nothing
        /// read".
        /// </summary>
        public static byte[] ReadFile(string fileName)
        {
            FileStream pFileStream = null;
            try
            {
                pFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader r = new BinaryReader(pFileStream);
                r.BaseStream.Seek(0, SeekOrigin.Begin);
                return r.ReadBytes((int)r.BaseStream.Length);
            }
            catch
            {
                return new byte[0];
            }
            finally
            {
                // Runs on both the success and the failure path. Closing the stream also ends the
                // BinaryReader's use of it, and the null check covers a constructor that threw.
                pFileStream?.Close();
            }
        }
        /// <summary>
        /// Writes the bytes at the start of the file, creating it if needed. Every exception,
        /// including one from an empty or invalid fileName, is swallowed, so the caller only sees
        /// the effect through File.Exists or the file's content later.
        /// </summary>
        public static void WriteFile(byte[] pReadByte, string fileName)
        {
            FileStream pFileStream = null;
            try
            {
                pFileStream = new FileStream(fileName, System.IO.FileMode.OpenOrCreate);
                pFileStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
            }
            finally
            {
                pFileStream?.Close();
            }
        }

        /// <summary>
        /// Order matters. The resolver must be attached before any Deserialize call and is detached
        /// in finally. The stored project bytes are written to binFilePath and binBackUpFilePath
        /// first, and only then does File.Exists pick a branch, so data kept in the project wins
        /// over a missing local file.
        /// </summary>
        private void LoadFile()
        {
            ResolveEventHandler resolveHandler = new ResolveEventHandler(CurrentDomain_AssemblyResolveEventHandler);
            // While attached, the handler lets the formatter find types whose assembly identity in
            // the stream differs from the loaded one, by matching only the simple name.
            AppDomain.CurrentDomain.AssemblyResolve += resolveHandler;

            // Read Data from .bin and refresh DevInfo
            try
            {
                // Must equal the key SaveFile writes.
                String key = "BranelixDaliKnxGateway_" + DeviceWrapper._device.IndividualAddressString;
                DeviceBinaryData macfile = null;
                try
                {
                    macfile = DeviceWrapper._device.BinaryDatas[key];
                }
                catch (Exception)
                {

                }

                // Null both when the key is absent and when the entry has no data. Either case
                // resets DevInfo in the else branch.
                byte[] BytesRead = macfile?.Data;
                if (BytesRead != null)
                {
                    MainWindowVm.Log.WritingLog("Load Binary File", "BranelixDaliKnxGateway_" + DeviceWrapper._device.IndividualAddressString);
                    // binFilePath must already be set by the caller. With an empty path, WriteFile
                    // swallows the error and the file checks below decide the branch.
                    WriteFile(BytesRead, binFilePath);
                }
                else
                {
                    // InitDevInfo
                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                        DaliInfo.DaliInfo.DevInfo[i] = new DEV_INFO();
                }

                // Load BackUp Data
                key = "BranelixDaliKnxGatewayBackUp_" + DeviceWrapper._device.IndividualAddressString;
                // The backup table follows the same restore pattern as the main table, with its
                // own key.
                DeviceBinaryData macfileBackUp = null;
                try
                {
                    macfileBackUp = DeviceWrapper._device.BinaryDatas[key];
                }
                catch (Exception)
                {

                }

                // Null when the backup key is absent, which resets DevInfoBackUp.
                byte[] BytesReadBackUp = macfileBackUp?.Data;
                if (BytesReadBackUp != null)
                {
                    MainWindowVm.Log.WritingLog("Load Binary File", "BranelixDaliKnxGateway_" + DeviceWrapper._device.IndividualAddressString);
                    // Restores the backup .bin from the project so the branch tests below see it.
                    WriteFile(BytesReadBackUp, binBackUpFilePath);
                }
                else
                {
                    // InitDevInfoBackUp
                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                        DaliInfo.DaliInfo.DevInfoBackUp[i] = new DEV_INFO();
                }

                // Read File and save it in DevInfo
                if (binFilePath != String.Empty && File.Exists(binFilePath) &&
                    (binBackUpFilePath == String.Empty || !File.Exists(binBackUpFilePath)))
                {
                    // Branch for when only the main file exists. DevInfo is loaded and listed,
                    // DevInfoBackUp keeps its reset or earlier state, and SaveBackUpFile then
                    // builds the backup from the loaded table.
                    using (FileStream fileStream = new FileStream(binFilePath, FileMode.Open, FileAccess.Read))
                    {
                        IFormatter formatter = new BinaryFormatter();
                        // The binder is assigned before Deserialize so every type name in the
                        // stream goes through it.
                        formatter.Binder = new PreMergeToMergedDeserializationBinder();
                        // The "as" cast yields null for any other root type. The loop below then
                        // throws, and the outer catch logs that failure.
                        DaliInfo.DaliInfo.DevInfo = (formatter.Deserialize(fileStream)) as DEV_INFO[];
                    }

                    // List TreeView
                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        // A slot is listed only when DevType is not 0xff and the localized type
                        // text differs from the localized "Unknown". Both sides use the same
                        // dictionary lookup, so the test holds in any language.
                        string type = GetDaliDeviceTypeString(DaliInfo.DaliInfo.DevInfo[i].DevType, DaliInfo.DaliInfo.DevInfo[i].ArticleNum);
                        if (DaliInfo.DaliInfo.DevInfo[i].DevType != 0xff && type != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))   //This ECG not exist
                        {
                            // Entries read from disk are repaired by FixCompatibility and marked
                            // with NeedCheckSerialNum before they are shown.
                            DaliInfo.DaliInfo.DevInfo[i].FixCompatibility();
                            DaliInfo.DaliInfo.DevInfo[i].NeedCheckSerialNum = true;    //If Load From Bin, Set Need To Check
                            // Label example: i = 5, major 1, minor 2 with the default texts gives
                            // "A05 (Existed) " + type + " (V1.2)". The last argument true differs
                            // from the backup items, which pass checkNeedVisible false.
                            DataItem DI = new DataItem(ContentVm.CreateShortAddrDisplayString((byte)i, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + type + ContentVm.CreateVersionDisplay(DaliInfo.DaliInfo.DevInfo[i].DevMajorVersion, DaliInfo.DaliInfo.DevInfo[i].DevMinorVersion), DaliInfo.DaliInfo.DevInfo[i].ShortAddr, DaliInfo.DaliInfo.DevInfo[i].DevType, DaliInfo.DaliInfo.DevInfo[i].ArticleNum, DaliInfo.DaliInfo.DevInfo[i].DevNum, DaliInfo.DaliInfo.DevInfo[i].Location, true);
                            // DevNum is 1-based, so DevNum 3 goes under TreeViewItems[2]. A DevNum
                            // of 0 means no number yet, and such devices go to DeviceTypeList
                            // instead.
                            if (DaliInfo.DaliInfo.DevInfo[i].DevNum != 0x00)
                            {
                                TreeViewItems[DaliInfo.DaliInfo.DevInfo[i].DevNum - 1].Items.Add(DI);
                                // Nodes filled from the main table are marked not expandable. Only
                                // nodes filled from the backup table in the both-files branches
                                // are set expandable.
                                TreeViewItems[DaliInfo.DaliInfo.DevInfo[i].DevNum - 1].IsExpandable = false;
                            }
                            else
                                DeviceTypeList.Add(DI);
                        }
                    }
                    // No backup file exists at this point, so SaveBackUpFile takes its create path
                    // and copies the freshly loaded DevInfo into DevInfoBackUp before writing it.
                    SaveBackUpFile();

                }
                else if (binBackUpFilePath != String.Empty && File.Exists(binBackUpFilePath) &&
                    (binFilePath == String.Empty || !File.Exists(binFilePath)))
                {
                    // Branch for when only the backup file exists. Only DevInfoBackUp is loaded,
                    // and DevInfo keeps whatever the restore step left. Backup entries with DevNum
                    // 0 are not listed anywhere.
                    using (FileStream fileStream = new FileStream(binBackUpFilePath, FileMode.Open, FileAccess.Read))
                    {
                        IFormatter formatter = new BinaryFormatter();
                        formatter.Binder = new PreMergeToMergedDeserializationBinder();
                        DaliInfo.DaliInfo.DevInfoBackUp = (formatter.Deserialize(fileStream)) as DEV_INFO[];
                    }

                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        string type = GetDaliDeviceTypeString(DaliInfo.DaliInfo.DevInfoBackUp[i].DevType, DaliInfo.DaliInfo.DevInfoBackUp[i].ArticleNum);
                        if (DaliInfo.DaliInfo.DevInfoBackUp[i].DevType != 0xff && type != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))   //This ECG not exist
                        {
                            DaliInfo.DaliInfo.DevInfoBackUp[i].FixCompatibility();
                            DaliInfo.DaliInfo.DevInfoBackUp[i].NeedCheckSerialNum = true;    //If Load From Bin, Set Need To Check
                            if (DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum != 0x00)
                            {
                                DataItem DJ = new DataItem(ContentVm.CreateShortAddrDisplayString((byte)i, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + type + ContentVm.CreateVersionDisplay(DaliInfo.DaliInfo.DevInfoBackUp[i].DevMajorVersion, DaliInfo.DaliInfo.DevInfoBackUp[i].DevMinorVersion), DaliInfo.DaliInfo.DevInfoBackUp[i].ShortAddr, DaliInfo.DaliInfo.DevInfoBackUp[i].DevType, DaliInfo.DaliInfo.DevInfoBackUp[i].ArticleNum, DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum, DaliInfo.DaliInfo.DevInfoBackUp[i].Location, checkNeedVisible: false);
                                // Overwritten on each listed entry, so after the loop it holds the
                                // highest listed index.
                                SelectedDeviceAddr = (byte)i;
                                TreeViewItems[DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum - 1].Items.Add(DJ);
                            }
                        }
                    }
                }
                else if (binBackUpFilePath != String.Empty && File.Exists(binBackUpFilePath) &&
                    (binFilePath != String.Empty && File.Exists(binFilePath)))
                {
                    // Branch for when both current files exist. Both tables are loaded and the
                    // main entries are listed first. A backup entry is added only to a numbered
                    // node that is still empty, so the main table wins wherever both place a
                    // device under the same number.
                    using (FileStream fileStream = new FileStream(binFilePath, FileMode.Open, FileAccess.Read))
                    {
                        IFormatter formatter = new BinaryFormatter();
                        formatter.Binder = new PreMergeToMergedDeserializationBinder();
                        DaliInfo.DaliInfo.DevInfo = (formatter.Deserialize(fileStream)) as DEV_INFO[];
                    }

                    using (FileStream fileStreamBackUp = new FileStream(binBackUpFilePath, FileMode.Open, FileAccess.Read))
                    {
                        IFormatter formatterBackUp = new BinaryFormatter();
                        formatterBackUp.Binder = new PreMergeToMergedDeserializationBinder();
                        DaliInfo.DaliInfo.DevInfoBackUp = (formatterBackUp.Deserialize(fileStreamBackUp)) as DEV_INFO[];
                    }

                    // List TreeView
                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        // Both type strings are computed for every slot, because the main and
                        // backup entries of one index are judged independently.
                        string type = GetDaliDeviceTypeString(DaliInfo.DaliInfo.DevInfo[i].DevType, DaliInfo.DaliInfo.DevInfo[i].ArticleNum);
                        string typeBackUp = GetDaliDeviceTypeString(DaliInfo.DaliInfo.DevInfoBackUp[i].DevType, DaliInfo.DaliInfo.DevInfoBackUp[i].ArticleNum);
                        if (DaliInfo.DaliInfo.DevInfo[i].DevType != 0xff && type != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))   //This ECG not exist
                        {
                            DaliInfo.DaliInfo.DevInfo[i].FixCompatibility();
                            DaliInfo.DaliInfo.DevInfo[i].NeedCheckSerialNum = true;    //If Load From Bin, Set Need To Check
                            DataItem DI = new DataItem(ContentVm.CreateShortAddrDisplayString((byte)i, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + type + ContentVm.CreateVersionDisplay(DaliInfo.DaliInfo.DevInfo[i].DevMajorVersion, DaliInfo.DaliInfo.DevInfo[i].DevMinorVersion), DaliInfo.DaliInfo.DevInfo[i].ShortAddr, DaliInfo.DaliInfo.DevInfo[i].DevType, DaliInfo.DaliInfo.DevInfo[i].ArticleNum, DaliInfo.DaliInfo.DevInfo[i].DevNum, DaliInfo.DaliInfo.DevInfo[i].Location, true);
                            if (DaliInfo.DaliInfo.DevInfo[i].DevNum != 0x00)
                            {
                                TreeViewItems[DaliInfo.DaliInfo.DevInfo[i].DevNum - 1].Items.Add(DI);
                                TreeViewItems[DaliInfo.DaliInfo.DevInfo[i].DevNum - 1].IsExpandable = false;
                            }
                            else
                                DeviceTypeList.Add(DI);
                        }
                        if (DaliInfo.DaliInfo.DevInfoBackUp[i].DevType != 0xff && typeBackUp != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))   //This ECG not exist
                        {
                            DaliInfo.DaliInfo.DevInfoBackUp[i].FixCompatibility();
                            DaliInfo.DaliInfo.DevInfoBackUp[i].NeedCheckSerialNum = true;    //If Load From Bin, Set Need To Check
                            // The Items.Count test runs after the main entries of this and all
                            // lower indices have been added. A main entry at a higher index can
                            // still join a node that a backup entry already filled.
                            if (DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum != 0x00 && TreeViewItems[DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum - 1].Items.Count == 0)
                            {
                                DataItem DJ = new DataItem(ContentVm.CreateShortAddrDisplayString((byte)i, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + typeBackUp + ContentVm.CreateVersionDisplay(DaliInfo.DaliInfo.DevInfoBackUp[i].DevMajorVersion, DaliInfo.DaliInfo.DevInfoBackUp[i].DevMinorVersion), DaliInfo.DaliInfo.DevInfoBackUp[i].ShortAddr, DaliInfo.DaliInfo.DevInfoBackUp[i].DevType, DaliInfo.DaliInfo.DevInfoBackUp[i].ArticleNum, DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum, DaliInfo.DaliInfo.DevInfoBackUp[i].Location, checkNeedVisible: false);
                                TreeViewItems[DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum - 1].Items.Add(DJ);
                                // Backup-only nodes are marked expandable, unlike nodes holding
                                // main entries.
                                TreeViewItems[DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum - 1].IsExpandable = true;
                            }
                        }
                    }
                }
                else if (binFilePathOld != String.Empty && File.Exists(binFilePathOld) &&
                    (binBackUpFilePathOld == String.Empty || !File.Exists(binBackUpFilePathOld)))
                {
                    // Fallback to the old path pair, reached only when neither current file
                    // exists, because the three branches above cover every case where at least one
                    // does. It mirrors the main-only branch but reads binFilePathOld.
                    using (FileStream fileStream = new FileStream(binFilePathOld, FileMode.Open, FileAccess.Read))
                    {
                        IFormatter formatter = new BinaryFormatter();
                        formatter.Binder = new PreMergeToMergedDeserializationBinder();
                        DaliInfo.DaliInfo.DevInfo = (formatter.Deserialize(fileStream)) as DEV_INFO[];
                    }

                    // List TreeView
                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        string type = GetDaliDeviceTypeString(DaliInfo.DaliInfo.DevInfo[i].DevType, DaliInfo.DaliInfo.DevInfo[i].ArticleNum);
                        if (DaliInfo.DaliInfo.DevInfo[i].DevType != 0xff && type != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))   //This ECG not exist
                        {
                            DaliInfo.DaliInfo.DevInfo[i].FixCompatibility();
                            DaliInfo.DaliInfo.DevInfo[i].NeedCheckSerialNum = true;    //If Load From Bin, Set Need To Check
                            DataItem DI = new DataItem(ContentVm.CreateShortAddrDisplayString((byte)i, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + type + ContentVm.CreateVersionDisplay(DaliInfo.DaliInfo.DevInfo[i].DevMajorVersion, DaliInfo.DaliInfo.DevInfo[i].DevMinorVersion), DaliInfo.DaliInfo.DevInfo[i].ShortAddr, DaliInfo.DaliInfo.DevInfo[i].DevType, DaliInfo.DaliInfo.DevInfo[i].ArticleNum, DaliInfo.DaliInfo.DevInfo[i].DevNum, DaliInfo.DaliInfo.DevInfo[i].Location, true);
                            if (DaliInfo.DaliInfo.DevInfo[i].DevNum != 0x00)
                            {
                                TreeViewItems[DaliInfo.DaliInfo.DevInfo[i].DevNum - 1].Items.Add(DI);
                                TreeViewItems[DaliInfo.DaliInfo.DevInfo[i].DevNum - 1].IsExpandable = false;
                            }
                            else
                                DeviceTypeList.Add(DI);
                        }
                    }

                    // Neither current file exists here, so SaveBackUpFile always builds a fresh
                    // current backup path and copies DevInfo into DevInfoBackUp. The data from the
                    // old file moves to the current naming.
                    SaveBackUpFile();
                }
                else if (binBackUpFilePathOld != String.Empty && File.Exists(binBackUpFilePathOld) &&
                    (binFilePathOld == String.Empty || !File.Exists(binFilePathOld)))
                {
                    // Old-path version of the backup-only branch. DevInfo is not loaded, and
                    // nothing is written to the current paths.
                    using (FileStream fileStreamBackUp = new FileStream(binBackUpFilePathOld, FileMode.Open, FileAccess.Read))
                    {
                        IFormatter formatterBackUp = new BinaryFormatter();
                        formatterBackUp.Binder = new PreMergeToMergedDeserializationBinder();
                        DaliInfo.DaliInfo.DevInfoBackUp = (formatterBackUp.Deserialize(fileStreamBackUp)) as DEV_INFO[];
                    }

                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        string type = GetDaliDeviceTypeString(DaliInfo.DaliInfo.DevInfoBackUp[i].DevType, DaliInfo.DaliInfo.DevInfoBackUp[i].ArticleNum);
                        if (DaliInfo.DaliInfo.DevInfoBackUp[i].DevType != 0xff && type != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))   //This ECG not exist
                        {
                            DaliInfo.DaliInfo.DevInfoBackUp[i].FixCompatibility();
                            DaliInfo.DaliInfo.DevInfoBackUp[i].NeedCheckSerialNum = true;    //If Load From Bin, Set Need To Check
                            if (DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum != 0x00)
                            {
                                DataItem DJ = new DataItem(ContentVm.CreateShortAddrDisplayString((byte)i, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + type + ContentVm.CreateVersionDisplay(DaliInfo.DaliInfo.DevInfoBackUp[i].DevMajorVersion, DaliInfo.DaliInfo.DevInfoBackUp[i].DevMinorVersion), DaliInfo.DaliInfo.DevInfoBackUp[i].ShortAddr, DaliInfo.DaliInfo.DevInfoBackUp[i].DevType, DaliInfo.DaliInfo.DevInfoBackUp[i].ArticleNum, DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum, DaliInfo.DaliInfo.DevInfoBackUp[i].Location, checkNeedVisible: false);
                                // As in the current-path branch, this ends on the highest listed
                                // index.
                                SelectedDeviceAddr = (byte)i;
                                TreeViewItems[DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum - 1].Items.Add(DJ);
                            }
                        }
                    }
                }
                else if (binBackUpFilePathOld != String.Empty && File.Exists(binBackUpFilePathOld) &&
                    (binFilePathOld != String.Empty && File.Exists(binFilePathOld)))
                {
                    // Old-path version of the both-files branch, with the same rule that backup
                    // entries fill only empty numbered nodes.
                    using (FileStream fileStream = new FileStream(binFilePathOld, FileMode.Open, FileAccess.Read))
                    {
                        IFormatter formatter = new BinaryFormatter();
                        formatter.Binder = new PreMergeToMergedDeserializationBinder();
                        DaliInfo.DaliInfo.DevInfo = (formatter.Deserialize(fileStream)) as DEV_INFO[];
                    }

                    using (FileStream fileStreamBackUp = new FileStream(binBackUpFilePathOld, FileMode.Open, FileAccess.Read))
                    {
                        IFormatter formatterBackUp = new BinaryFormatter();
                        formatterBackUp.Binder = new PreMergeToMergedDeserializationBinder();
                        DaliInfo.DaliInfo.DevInfoBackUp = (formatterBackUp.Deserialize(fileStreamBackUp)) as DEV_INFO[];
                    }

                    // List TreeView
                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        string type = GetDaliDeviceTypeString(DaliInfo.DaliInfo.DevInfo[i].DevType, DaliInfo.DaliInfo.DevInfo[i].ArticleNum);
                        string typeBackUp = GetDaliDeviceTypeString(DaliInfo.DaliInfo.DevInfoBackUp[i].DevType, DaliInfo.DaliInfo.DevInfoBackUp[i].ArticleNum);
                        if (DaliInfo.DaliInfo.DevInfo[i].DevType != 0xff && type != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))   //This ECG not exist
                        {
                            DaliInfo.DaliInfo.DevInfo[i].FixCompatibility();
                            DaliInfo.DaliInfo.DevInfo[i].NeedCheckSerialNum = true;    //If Load From Bin, Set Need To Check
                            DataItem DI = new DataItem(ContentVm.CreateShortAddrDisplayString((byte)i, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + type + ContentVm.CreateVersionDisplay(DaliInfo.DaliInfo.DevInfo[i].DevMajorVersion, DaliInfo.DaliInfo.DevInfo[i].DevMinorVersion), DaliInfo.DaliInfo.DevInfo[i].ShortAddr, DaliInfo.DaliInfo.DevInfo[i].DevType, DaliInfo.DaliInfo.DevInfo[i].ArticleNum, DaliInfo.DaliInfo.DevInfo[i].DevNum, DaliInfo.DaliInfo.DevInfo[i].Location, true);
                            if (DaliInfo.DaliInfo.DevInfo[i].DevNum != 0x00)
                            {
                                TreeViewItems[DaliInfo.DaliInfo.DevInfo[i].DevNum - 1].Items.Add(DI);
                                TreeViewItems[DaliInfo.DaliInfo.DevInfo[i].DevNum - 1].IsExpandable = false;
                            }
                            else
                                DeviceTypeList.Add(DI);
                        }
                        if (DaliInfo.DaliInfo.DevInfoBackUp[i].DevType != 0xff && typeBackUp != LanguageSwitch.XmlLangDictionary.Get("Unknown", "Unknown"))   //This ECG not exist
                        {
                            DaliInfo.DaliInfo.DevInfoBackUp[i].FixCompatibility();
                            DaliInfo.DaliInfo.DevInfoBackUp[i].NeedCheckSerialNum = true;    //If Load From Bin, Set Need To Check
                            // Same ordering rule as the current-path branch: the node check sees
                            // only the main entries added so far.
                            if (DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum != 0x00 && TreeViewItems[DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum - 1].Items.Count == 0)
                            {
                                DataItem DJ = new DataItem(ContentVm.CreateShortAddrDisplayString((byte)i, LanguageSwitch.XmlLangDictionary.Get("Existed", " (Existed) ")) + typeBackUp + ContentVm.CreateVersionDisplay(DaliInfo.DaliInfo.DevInfoBackUp[i].DevMajorVersion, DaliInfo.DaliInfo.DevInfoBackUp[i].DevMinorVersion), DaliInfo.DaliInfo.DevInfoBackUp[i].ShortAddr, DaliInfo.DaliInfo.DevInfoBackUp[i].DevType, DaliInfo.DaliInfo.DevInfoBackUp[i].ArticleNum, DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum, DaliInfo.DaliInfo.DevInfoBackUp[i].Location, checkNeedVisible: false);
                                TreeViewItems[DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum - 1].Items.Add(DJ);
                                TreeViewItems[DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum - 1].IsExpandable = true;
                            }
                        }
                    }
                }
                else
                {
                    // InitDevInfoBackUp
                    for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                    {
                        // No usable file in any location, so both tables start empty and the tree
                        // gets no device entries.
                        DaliInfo.DaliInfo.DevInfo[i] = new DEV_INFO();
                        DaliInfo.DaliInfo.DevInfoBackUp[i] = new DEV_INFO();
                    }
                }

                // DevInfoWriteBackUp <= DevInfo
                for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                {
                    // Runs after every branch. DevInfoWriteBackUp receives deep copies, so later
                    // edits to DevInfo do not change this snapshot. A failed cast above throws
                    // here and is logged.
                    DaliInfo.DaliInfo.DevInfoWriteBackUp[i] = DaliInfo.DaliInfo.DevInfo[i].DeepCopy(DaliInfo.DaliInfo.DevInfo[i]);
                    // TreeViewItems is indexed with the same range as the device tables. A node's
                    // header suffix comes from the backup table's Location of its first child's
                    // ShortAddr, not from the main table.
                    if (TreeViewItems[i].Items.Count != 0)
                    {
                        DataItem newDataItem = TreeViewItems[i].Items[0];
                        if (TreeViewItems[i].Header.Contains("-"))
                        {
                            // Example: the header "Group 3 - Hall" splits into "Group 3 " and "
                            // Hall". Dropping the last character gives "Group 3", then " - " and
                            // the new location are appended. Text after a second hyphen is
                            // discarded.
                            String[] tmp = TreeViewItems[i].Header.Split('-');
                            TreeViewItems[i].Header = tmp[0].Substring(0, tmp[0].Length - 1) + " - " + DaliInfo.DaliInfo.DevInfoBackUp[newDataItem.ShortAddr].Location;
                        }
                        else
                            TreeViewItems[i].Header += " - " + DaliInfo.DaliInfo.DevInfoBackUp[newDataItem.ShortAddr].Location;
                    }
                    else
                    {
                        if (TreeViewItems[i].Header.Contains("-"))
                        {
                            String[] tmp = TreeViewItems[i].Header.Split('-');
                            // Empty nodes lose any location suffix, so "Group 3 - Hall" becomes
                            // "Group 3".
                            TreeViewItems[i].Header = tmp[0].Substring(0, tmp[0].Length - 1);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Any exception ends the load with the tables and tree only partly filled, and the
                // message is logged.
                MainWindowVm.Log.WritingLog("LoadFile", e.Message);
            }
            finally
            {
                // Detaching in finally keeps the handler from staying on the AppDomain after a
                // failed load.
                AppDomain.CurrentDomain.AssemblyResolve -= resolveHandler;
            }
        }

        public static Assembly CurrentDomain_AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            Assembly MyAssembly;

            string DLLName = args.Name.Split(',')[0];

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            MyAssembly = null;

            foreach (Assembly assembly in assemblies)
            {
                if (DLLName == assembly.FullName.Split(',')[0])
                {
                    MyAssembly = assembly;
                    break;
                }
            }

            return MyAssembly;
        }

        /// <summary>
        /// Pads to two digits: 7 gives "07" and 12 gives "12". Values of 100 or more keep all their
        /// digits.
        /// </summary>
        private static string CreateNumDisplayString(int num)
        {
            if (num < 10)
                return "0" + num.ToString();
            else
                return num.ToString();

        }
        /// <summary>
        /// The short address becomes "A" plus two digits, followed by the status text. For example,
        /// 5 with " (Existed) " gives "A05 (Existed) " and 42 gives "A42 (Existed) ".
        /// </summary>
        public static String CreateShortAddrDisplayString(byte shortAddr, string status)
        {
            if (shortAddr < 10)
                return "A0" + shortAddr.ToString() + status;
            else
                return "A" + shortAddr.ToString() + status;
        }
        /// <summary>
        /// Example: (1, 2) gives " (V1.2)". The leading space lets it be appended directly after
        /// the type text.
        /// </summary>
        public static String CreateVersionDisplay(byte majorVersion, byte minorVersion)
        {
            return String.Format(" (V{0}.{1})", majorVersion, minorVersion);
        }

        #endregion
        #region Comparability
        /// <summary>
        /// Runs only while the backup file exists on disk. It looks for the first backup entry
        /// whose ShortAddr, DevType and both serial-number parts equal those of DevInfo[shortAddr],
        /// then restores Location and DevNum from it. With no match, nothing changes.
        /// </summary>
        public void CreateDeviceLocationAndEcgNum(byte shortAddr)
        {
            if (File.Exists(binBackUpFilePath))
            {
                for (int i = 0; i < Constant.CONST_DALI_MAX_ECG_NUM; i++)
                {
                    // The match requires equal ShortAddr, so newIndex below always equals
                    // DevInfo[shortAddr].ShortAddr.
                    if (DaliInfo.DaliInfo.DevInfoBackUp[i].ShortAddr == DaliInfo.DaliInfo.DevInfo[shortAddr].ShortAddr &&
                        DaliInfo.DaliInfo.DevInfoBackUp[i].DevType == DaliInfo.DaliInfo.DevInfo[shortAddr].DevType &&
                        DaliInfo.DaliInfo.DevInfoBackUp[i].DevSerialNum0 == DaliInfo.DaliInfo.DevInfo[shortAddr].DevSerialNum0 &&
                        DaliInfo.DaliInfo.DevInfoBackUp[i].DevSerialNum1 == DaliInfo.DaliInfo.DevInfo[shortAddr].DevSerialNum1)
                    {

                        // Get Info From DevInfoBackUp
                        int newIndex = DaliInfo.DaliInfo.DevInfoBackUp[i].ShortAddr;
                        // Copies both fields into the main table, so the next SaveFile keeps the
                        // restored values.
                        DaliInfo.DaliInfo.DevInfo[newIndex].Location = DaliInfo.DaliInfo.DevInfoBackUp[i].Location;
                        DaliInfo.DaliInfo.DevInfo[newIndex].DevNum = DaliInfo.DaliInfo.DevInfoBackUp[i].DevNum;

                        // Set Device Num Location
                        Location = DaliInfo.DaliInfo.DevInfo[newIndex].Location;
                        // Shows the device number 0-based: DevNum 3 is displayed as "2", and
                        // DevNum 0 as "?".
                        DeviceNum = DaliInfo.DaliInfo.DevInfo[newIndex].DevNum == 0x00 ? "?" : (DaliInfo.DaliInfo.DevInfo[newIndex].DevNum - 1).ToString();
                        // Update DevInfoWriteBackUp
                        DevInfoDeepCopy(newIndex, i);
                        // Stops at the first matching backup entry, so a later duplicate match is
                        // never applied.
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
