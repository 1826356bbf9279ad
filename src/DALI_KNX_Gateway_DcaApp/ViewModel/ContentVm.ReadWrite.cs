/*
 * Writes and reads the DALI parameters of the selected gateway devices through the UI panels
 * registered for each device type, and keeps three per-address copies of device info in step.
 * WriteDeviceInfo and ReadDeviceInfo both rebuild the connection on a worker task when the link is
 * down, check the address, then run the panels of the device's type between StartQuiescent and
 * StopQuiescent off the UI thread. After a write, DevInfo is rebuilt from DevInfoBackUp; after a
 * read, DevInfoBackUp is rebuilt from DevInfo. In both cases DevInfoWriteBackUp becomes a deep
 * copy of the resulting DevInfo.
 */
using LanguageSwitch;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Threading;
using Task = System.Threading.Tasks.Task;
using Knx.Ets.Sdk.Network;
using System.IO.DaliClient;
using System.IO.DaliInfo;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using static DALI_KNX_Gateway_DcaApp.UserControls.SceneColorSetWin;

namespace DALI_KNX_Gateway_DcaApp.ViewModel {
    public partial class ContentVm : INotifyPropertyChanged {

        /// <summary>
        /// 0xFF means no device is selected, and both address checks below refuse it.
        /// WriteDeviceInfo overwrites this field with each address it writes, so it ends on the
        /// last selected address, and a following ReadDeviceInfo reads that device.
        /// </summary>
        public static byte SelectedDeviceAddr = 0xFF;
        public static string binFilePath = string.Empty;
        public static string binBackUpFilePath = string.Empty;
        public static string binFilePathOld = string.Empty;
        public static string binBackUpFilePathOld = string.Empty;

        /// <summary>
        /// Addresses to write, each cast to byte when used; only the first entry is validated
        /// before the write loop.
        /// </summary>
        public static List<int> SelectedDevicesList = new List<int>();
        public static bool IsConnection = false;
        public static NetworkManagement networkManagement = null;

        /// <summary>
        /// Panels keyed by device type. Lookups use the DevType of DevInfoBackUp, not DevInfo, and
        /// a type with no entry or an empty list is skipped.
        /// </summary>
        public static Dictionary<int, List<UserControl>> MPanelList = new Dictionary<int, List<UserControl>>();

        /// <summary>
        /// Define the data file path
        /// </summary>
        public static readonly string DataFilePath = $@"{MainWindowVm.DirectoryPath}\DaliDeviceTypeName.csv";

        /// <summary>
        /// Reads and writes go ahead only while this is AddressingIdle.
        /// </summary>
        public static addressing_state AddressingState = addressing_state.AddressingIdle;

        private static int ArticleNumBase = 0x57AC40;

        /// <summary>
        /// Resolves a type by its name in the executing assembly and ignores the assembly name
        /// recorded in the stream. This lets data serialized under another assembly identity still
        /// bind to the types here. Besides them only the List&lt;byte&gt; that the device infos hold
        /// is bound: any other type in a file is refused with a SerializationException, so a file
        /// cannot make the formatter build objects of other types.
        /// </summary>
        private sealed class PreMergeToMergedDeserializationBinder : SerializationBinder {
            public override Type BindToType(string assemblyName, string typeName) {
                var assemblyExecutable = Assembly.GetExecutingAssembly();
                // List<byte> lives in the core library, so the lookup in the executing assembly
                // below would return null for it; it is therefore matched first by its full name.
                if (typeName == typeof(List<byte>).FullName)
                    return typeof(List<byte>);
                return assemblyExecutable.GetType(typeName) ?? throw new SerializationException("Unexpected type: " + typeName);
            }
        }

        private async void WriteDeviceInfo(bool isWriteAll) {
            // If device management is missing, the comm link is absent or down, or its status
            // check fails, a connection is rebuilt on a worker thread. IsConnection then decides
            // whether anything further happens.
            if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                await Task.Run(() => {
                    CreateKnxConnection();
                });

            if (IsConnection) {
                if (SelectedDevicesList.Count == 0) {
                    return;
                }
                SelectedDeviceAddr = (byte)SelectedDevicesList[0];
                // The write is refused when the first selected address is unset, no longer matches
                // its DevInfo short address, addressing is running, or DevInfo shows no device
                // number while the backup still has one. Example: DevInfo[5].DevNum 0 with
                // DevInfoBackUp[5].DevNum 3 shows the error and writes nothing.
                if (SelectedDeviceAddr == 0xFF ||
                    !(DaliInfo.DevInfo[SelectedDeviceAddr].ShortAddr == SelectedDeviceAddr && AddressingState == addressing_state.AddressingIdle) ||
                    (DaliInfo.DevInfo[SelectedDeviceAddr].DevNum == 0 && DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevNum != 0)) {
                    MessageBox.Show(XmlLangDictionary.Get("ShortAddrNotExistError", "The current short address does not exist."));
                    return;
                }

                ProgressIndeterminate = true;
                // The loop runs on a worker thread. A panel exception ends the whole task, so
                // devices later in the list are not written. The await still returns, so the
                // progress flag below is cleared.
                await Task.Run(() => {
                    for (int i = 0; i < SelectedDevicesList.Count; i++) {
                        SelectedDeviceAddr = (byte)SelectedDevicesList[i];
                        if (!MPanelList.ContainsKey(DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevType))
                            continue;
                        var list = MPanelList[DaliInfo.DevInfoBackUp[SelectedDeviceAddr].DevType];
                        if (list == null || list.Count == 0)
                            continue;
                        // Quiescent mode is started for each device that has panels and stopped
                        // once after the loop, or at a panel failure.
                        StartQuiescent();
                        for (byte n = 0; n < list.Count; ++n) {
                            var card = list[n];
                            if (card is IPanelOperation panel) {
                                try {
                                    panel.DaliParaWrite(SelectedDeviceAddr, isWriteAll);
                                } catch (Exception ex) {
                                    StopQuiescent();
                                    PanelFailed($"WriteDeviceDaliParaWrite{SelectedDeviceAddr}", ex, "WriteFailedError", "Write parameters faild, please try again.");
                                    return;
                                }
                            }
                        }
                        // Once the panels have written, DevInfo for the address is rebuilt from
                        // DevInfoBackUp, and DevInfoWriteBackUp takes a deep copy of that result.
                        DevInfoDeepCopy(SelectedDeviceAddr, SelectedDeviceAddr);
                        DaliInfo.DevInfoWriteBackUp[SelectedDeviceAddr] = DaliInfo.DevInfo[SelectedDeviceAddr].DeepCopy(DaliInfo.DevInfo[SelectedDeviceAddr]);
                    }
                    StopQuiescent();
                });
                ProgressIndeterminate = false;
            }
        }

        /// <summary>
        /// Reads the selected device the way WriteDeviceInfo writes it: each panel of its type
        /// queries its fields into DevInfo, which then becomes the backup and written copies that
        /// the panels show.
        /// </summary>
        private async void ReadDeviceInfo() {
            if (MainWindowVm._deviceManagement == null || Comm.ConnectedComm == null || !Comm.ConnectedComm.IsConnected() || !Comm.CheckCommStatus())
                await Task.Run(() => {
                    CreateKnxConnection();
                });

            if (IsConnection) {
                // Copied once, so the worker and the panel refresh below use the same address even
                // if SelectedDeviceAddr changes during the await.
                var addr = SelectedDeviceAddr;
                // Same check as the write, but without the device number test.
                if (addr == 0xFF || !(DaliInfo.DevInfo[addr].ShortAddr == addr && AddressingState == addressing_state.AddressingIdle)) {
                    MessageBox.Show(XmlLangDictionary.Get("ShortAddrNotExistError", "The current short address does not exist."));
                    return;
                }
                // Without panels for the type, the read stops before the progress flag is set and
                // shows no message.
                if (!MPanelList.ContainsKey(DaliInfo.DevInfoBackUp[addr].DevType))
                    return;
                var list = MPanelList[DaliInfo.DevInfoBackUp[addr].DevType];

                ProgressIndeterminate = true;
                // The task returns false after a panel failure, which skips the backup copies and
                // the panel refresh.
                var read = await Task.Run(() => {
                    StartQuiescent();
                    foreach (var card in list) {
                        try {
                            (card as IPanelOperation)?.DaliInfoRead(addr);
                        } catch (Exception ex) {
                            // As in WriteDeviceInfo, a panel failure is logged and shown, and it
                            // ends the read.
                            StopQuiescent();
                            PanelFailed($"ReadDeviceDaliInfoRead{addr}", ex, "ReadFailedError", "Read parameters failed, please try again.");
                            return false;
                        }
                    }
                    StopQuiescent();
                    // DevInfo now holds the values just read; it is copied into DevInfoBackUp and
                    // DevInfoWriteBackUp so all three agree.
                    BackUpDevInfoDeepCopy(addr, addr);
                    DaliInfo.DevInfoWriteBackUp[addr] = DaliInfo.DevInfo[addr].DeepCopy(DaliInfo.DevInfo[addr]);
                    return true;
                });
                // Panels refresh their display only after the worker has finished, in the context
                // the await resumes on.
                if (read)
                    foreach (var card in list)
                        (card as IPanelOperation)?.update_details(addr);
                ProgressIndeterminate = false;
            }
        }

        /// <summary>
        /// Logs a panel's failure under logName and shows the message of key (text when the key
        /// has no translation); the caller then stops.
        /// </summary>
        private static void PanelFailed(string logName, Exception ex, string key, string text) {
            // Called from inside the caller's worker task, so the message box is shown from that
            // thread.
            MainWindowVm.Log.WritingLog(logName, ex.Message);
            MessageBox.Show(XmlLangDictionary.Get(key, text),
                XmlLangDictionary.Get("Error", "Error"),
                MessageBoxButton.OK,
                MessageBoxImage.Hand);
        }

        /// <summary>
        /// Replaces DevInfoBackUp[backUpAddr] with a deep copy of DevInfo[addr]; the argument order
        /// is the reverse of DevInfoDeepCopy. The AssemblyResolve handler is attached only while
        /// copying and is removed in finally, even when the copy throws. Any exception is logged
        /// and swallowed, so callers carry on with whatever state the backup reached.
        /// </summary>
        private static void BackUpDevInfoDeepCopy(byte backUpAddr, byte addr) {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolveEventHandler;
            try {
                // Identity fields are read before the copy and written back afterwards, with
                // ShortAddr forced to backUpAddr; DevType passes through a byte cast.
                var devB = (byte)DaliInfo.DevInfo[addr].DevType;
                var majorVersionB = DaliInfo.DevInfo[addr].DevMajorVersion;
                var minorVersionB = DaliInfo.DevInfo[addr].DevMinorVersion;
                var articleNumB = DaliInfo.DevInfo[addr].ArticleNum;
                var serialNum0B = DaliInfo.DevInfo[addr].DevSerialNum0;
                var serialNum1B = DaliInfo.DevInfo[addr].DevSerialNum1;
                var devNumB = DaliInfo.DevInfo[addr].DevNum;
                var locationB = DaliInfo.DevInfo[addr].Location;

                DaliInfo.DevInfoBackUp[backUpAddr] = DaliInfo.DevInfo[addr].DeepCopy(DaliInfo.DevInfo[addr]);
                DaliInfo.DevInfoBackUp[backUpAddr].ShortAddr = backUpAddr;
                DaliInfo.DevInfoBackUp[backUpAddr].DevType = devB;
                DaliInfo.DevInfoBackUp[backUpAddr].DevMajorVersion = majorVersionB;
                DaliInfo.DevInfoBackUp[backUpAddr].DevMinorVersion = minorVersionB;
                DaliInfo.DevInfoBackUp[backUpAddr].ArticleNum = articleNumB;
                DaliInfo.DevInfoBackUp[backUpAddr].DevSerialNum0 = serialNum0B;
                DaliInfo.DevInfoBackUp[backUpAddr].DevSerialNum1 = serialNum1B;
                DaliInfo.DevInfoBackUp[backUpAddr].DevNum = devNumB;
                DaliInfo.DevInfoBackUp[backUpAddr].Location = locationB;

                // For CCT_RGB devices, the scene colors are assigned straight from DevInfo over
                // the deep-copied value.
                if (DaliInfo.DevInfo[addr].DevType == (byte)DaliDeviceType.CCT_RGB) {
                    DaliInfo.DevInfoBackUp[backUpAddr].CgCrLightInfo.SceneColorValues = DaliInfo.DevInfo[addr].CgCrLightInfo.SceneColorValues;
                }
            } catch (Exception e) {
                MainWindowVm.Log.WritingLog($"BackUpDevInfoDeepCopy, addr{addr}, backUpAddr{backUpAddr}", e.Message);
            } finally {
                AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolveEventHandler;
            }
        }
        /// <summary>
        /// Mirror of BackUpDevInfoDeepCopy: DevInfo[addr] becomes a deep copy of
        /// DevInfoBackUp[backUpAddr], with its identity fields restored from the backup and
        /// ShortAddr set to addr. Scene colors get no special step here, and failures are logged
        /// and swallowed in the same way.
        /// </summary>
        private static void DevInfoDeepCopy(int addr, int backUpAddr) {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolveEventHandler;
            try {
                var devB = (byte)DaliInfo.DevInfoBackUp[backUpAddr].DevType;
                var majorVersionB = DaliInfo.DevInfoBackUp[backUpAddr].DevMajorVersion;
                var minorVersionB = DaliInfo.DevInfoBackUp[backUpAddr].DevMinorVersion;
                var articleNumB = DaliInfo.DevInfoBackUp[backUpAddr].ArticleNum;
                var serialNum0B = DaliInfo.DevInfoBackUp[backUpAddr].DevSerialNum0;
                var serialNum1B = DaliInfo.DevInfoBackUp[backUpAddr].DevSerialNum1;
                var devNumB = DaliInfo.DevInfoBackUp[backUpAddr].DevNum;
                var locationB = DaliInfo.DevInfoBackUp[backUpAddr].Location;

                DaliInfo.DevInfo[addr] = DaliInfo.DevInfoBackUp[backUpAddr].DeepCopy(DaliInfo.DevInfoBackUp[backUpAddr]);
                // addr is an int here and is narrowed to byte; the callers in this file pass a
                // byte address, so no value is lost.
                DaliInfo.DevInfo[addr].ShortAddr = (byte)addr;
                DaliInfo.DevInfo[addr].DevType = devB;
                DaliInfo.DevInfo[addr].DevMajorVersion = majorVersionB;
                DaliInfo.DevInfo[addr].DevMinorVersion = minorVersionB;
                DaliInfo.DevInfo[addr].ArticleNum = articleNumB;
                DaliInfo.DevInfo[addr].DevSerialNum0 = serialNum0B;
                DaliInfo.DevInfo[addr].DevSerialNum1 = serialNum1B;
                DaliInfo.DevInfo[addr].DevNum = devNumB;
                DaliInfo.DevInfo[addr].Location = locationB;
            } catch (Exception e) {
                MainWindowVm.Log.WritingLog($"DevInfoCopy, addr{addr}, backUpAddr{backUpAddr}", e.Message);
            } finally {
                AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolveEventHandler;
            }
        }
    }
}
