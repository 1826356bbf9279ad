/*
 * Connects an ETS device configuration add-in to a KNX DALI gateway and gives it its WPF window,
 * tree data items and a few shared helpers. The host calls MyEtsApp through its add-in interfaces:
 * Initialize stores the project and configuration, GetDcaUi builds a MainWindow whose MainWindowVm
 * does the gateway work, and the lifecycle callback disposes that view model and the shared static
 * device management before saves, opens, downloads and new projects. DaliKnxEtsTransport reads and
 * writes DALI property frames through an ETS DeviceManagement, retrying each call once. DataItem
 * and CommissionDataItem are cloneable tree nodes, DragDropAdorner draws the element being dragged
 * at the cursor, Encrypt turns strings into Base64 ciphertext and back, and UIAction runs work on
 * the WPF dispatcher thread.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Knx.Ets.Sdk;
using Knx.Ets.Sdk.AddIns.AddInViews;
using Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.Network.Device;
using Knx.Ets.Sdk.Project;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk.AddIns.Common.Types;
using UInt16 = System.UInt16;
using DALI_KNX_Gateway_DcaApp.ViewModel;
using DALI_KNX_Gateway_DcaApp.View;
using System.Windows.Interop;
using System.Windows.Media;
using System.IO.DaliClient;
using System.AddIn;

// documentation 
// https://sdk.knx.org/wiki/Additional_Information#EtsApp
// https://sdk.knx.org/wiki/EtsApp

namespace System.IO.DaliClient
{
    //类DaliKnxEtsTransport继承自DaliKnxTransportBase类，DaliKnxTransportBase类是一个抽象类，它提供了DALI设备通信的基础功能
    //DaliKnxEtsTransport类负责通过KNX总线与DALI设备进行通信
    public class DaliKnxEtsTransport : DaliKnxTransportBase
    {
        //_deviceManagement是一个只读字段，存储的是DeviceManagement类的实例。DeviceManagement类用于管理KNX网络中设备的通信
        private readonly Knx.Ets.Sdk.Network.DeviceManagement _deviceManagement;

        //构造函数接受三个参数：
        //deviceManagement：一个DeviceManagement实例，用于与KNX总线进行通信。
        //timeout：一个可选参数，默认值为3000，表示通信超时时间（单位：毫秒）。
        //devNum：一个可选参数，默认值为64，表示设备编号
        public DaliKnxEtsTransport(Knx.Ets.Sdk.Network.DeviceManagement deviceManagement, int timeout = 3000, int devNum = 64)
        {
            // TimeOut and DeviceNum are base-class members; the constructor stores timeout and
            // devNum as given without range checks, and deviceManagement is not checked for null
            // here.
            _deviceManagement = deviceManagement;
            TimeOut = timeout;
            DeviceNum = devNum;
        }

        /// <summary>
        /// Two transports are equal when their DeviceManagement references compare equal with ==,
        /// so transports built over the same connection are treated as one.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is DaliKnxEtsTransport other && other._deviceManagement == _deviceManagement;
        }

        /// <summary>
        /// Hashes the same field Equals compares, keeping equal transports in the same hash bucket;
        /// it throws if the transport was built with a null DeviceManagement.
        /// </summary>
        public override int GetHashCode()
        {
            return _deviceManagement.GetHashCode();
        }

        public override string ToString()
        {
            return _deviceManagement.ToString();
        }

        /// <summary>
        /// Always reports success and opens nothing itself; the DeviceManagement handed to the
        /// constructor carries the connection.
        /// </summary>
        public override bool ConnectDevice()
        {
            return true;
        }

        /// <summary>
        /// Returns the bytes of one element of the DALI property, or null when both attempts gave
        /// null or failed with InvalidOperationException. For example, a first read that throws
        /// InvalidOperationException and a second that returns bytes yields those bytes.
        /// </summary>
        public override byte[] ReadProperty(byte propertyId, int index)
        {
            byte[] data = null;
            // The loop stops early only on a non-null read; a read made inside the general catch
            // does not end it, so the next pass reads again and overwrites data.
            for (int i = 0; i < 2; i++) // 2-times will allow reconection if reset the coupler
            {
                try
                {
                    data = _deviceManagement.ReadProperty(KnxDaliObjectId, propertyId, PropType.PdtGeneric10, (ushort)index, 1, 26u);
                    if (null != data)
                    {
                        break;
                    }
                }
                catch (InvalidOperationException ane)
                {
                    DALI_KNX_Gateway_DcaApp.WriteLog.WriteLogs(String.Format("ReadProperty InvalidOperation: {0}", data), ane.Message);
                }
                catch (Exception ex)
                {
                    // data is still null when the read itself threw, so the logged text carries no
                    // payload.
                    DALI_KNX_Gateway_DcaApp.WriteLog.WriteLogs(String.Format("ReadProperty data: {0}", data), ex.Message);
                    if (null == data)
                    {
                        // This repeat read is outside any try, so a second failure of any kind
                        // propagates to the caller instead of being logged.
                        data = _deviceManagement.ReadProperty(KnxDaliObjectId, propertyId, PropType.PdtGeneric10, (ushort)index, 1, 26u);
                    }
                }
            }

            return data;
        }


        /// <summary>
        /// Writes buffer as one element starting at KnxPropertyStartIndex of the DALI object. After
        /// two InvalidOperationExceptions the method returns with nothing written and no error
        /// reported to the caller.
        /// </summary>
        public override void WriteProperty(byte propertyId, byte[] buffer)
        {

            for (int i = 0; i < 2; i++) // 2-times will allow reconection if reset the coupler
            {
                try
                {
                    // A call that does not throw counts as success; no reply value is checked.
                    _deviceManagement.WriteProperty(KnxDaliObjectId, propertyId, PropType.PdtGeneric10, KnxPropertyStartIndex, 1, buffer, null, default(WriteOptions));
                    break;
                }
                catch (InvalidOperationException ane)
                {
                    // Logs with the read label and continues to the second pass.
                    DALI_KNX_Gateway_DcaApp.WriteLog.WriteLogs(String.Format("ReadProperty propertyId: {0}, buffer: {1}", propertyId, buffer), ane.Message);
                    continue;
                }
                catch (Exception ex)
                {
                    DALI_KNX_Gateway_DcaApp.WriteLog.WriteLogs(String.Format("WriteProperty propertyId: {0}, buffer: {1}", propertyId, buffer), ex.Message);
                    // For any other exception the write is repeated once with no handler, so a
                    // second failure reaches the caller and the loop ends either way.
                    _deviceManagement.WriteProperty(KnxDaliObjectId, propertyId, PropType.PdtGeneric10, KnxPropertyStartIndex, 1, buffer, null, default(WriteOptions));
                    break;
                }
            }
        }

    }
}

namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// WPF requires the UI thread to be a single-threaded apartment, so Main must carry this
        /// attribute.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // The startup URI is relative to the application, so MainWindow.xaml is loaded from
            // the View folder; Run blocks until the application shuts down.
            Application application = new Application { StartupUri = new Uri("View/MainWindow.xaml", UriKind.Relative) };
            application.Run();
        }
    }
}

namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// Encrypts and decrypts strings with Rijndael using one fixed Key and IV built into the class,
    /// so every call with the same text yields the same Base64 output.
    /// </summary>
    public class Encrypt
    {
        /// <summary>
        /// The 32-byte Key selects 256-bit Rijndael, and the 16-byte IV matches the default 128-bit
        /// block size.
        /// </summary>
        private static readonly byte[] Key = {
                0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00
            };
        private static readonly byte[] IV = {
                0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,0x00,
                0x00,0x00,0x00,0x00,0x00,0x00
            };

        /// <summary>
        /// Null or empty input returns null rather than ciphertext. The text is written as UTF-8
        /// and padded to whole 16-byte blocks, so for example "hi" becomes 2 bytes, then one block,
        /// then 24 Base64 characters.
        /// </summary>
        public static string EncryptString(string plainText)
        {
            if (plainText == null || plainText.Length <= 0) return null;
            byte[] encrypted;

            using (RijndaelManaged cipher = new RijndaelManaged())
            {
                cipher.Key = Key;
                cipher.IV = IV;

                ICryptoTransform cryptoTransform = cipher.CreateEncryptor(cipher.Key, cipher.IV);

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Write))
                    {
                        // Disposing the writer closes the CryptoStream, which flushes the final
                        // padded block into ms; reading ms before this point would miss that
                        // block.
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(cryptoStream))
                        {
                            sw.Write(plainText);
                        }
                        // MemoryStream.ToArray still works once the stream is closed, so calling
                        // it after the writer has closed the chain is valid.
                        encrypted = ms.ToArray();
                    }
                }
            }
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Reverses EncryptString with the same Key and IV; null or empty input returns null, text
        /// that is not Base64 throws FormatException, and ciphertext with bad padding raises a
        /// CryptographicException.
        /// </summary>
        public static string DecryptString(string cipherText)
        {
            if (cipherText == null || cipherText.Length <= 0) return null;
            string result = null;

            using (RijndaelManaged cipher = new RijndaelManaged())
            {
                cipher.Key = Key;
                cipher.IV = IV;

                ICryptoTransform cryptoTransform = cipher.CreateDecryptor(cipher.Key, cipher.IV);

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(ms, cryptoTransform, CryptoStreamMode.Read))
                    {
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(cryptoStream))
                        {
                            // ReadToEnd drains the CryptoStream, which removes the padding, then
                            // decodes the bytes as UTF-8.
                            result = sr.ReadToEnd();
                        }
                    }
                }
            }
            return result;
        }
    }
}

namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// Tree node for a DALI unit, with nested children in Items. Only Header raises
    /// PropertyChanged, so a bound view refreshes on a header change but not when the other
    /// properties are set.
    /// </summary>
    public class DataItem : ICloneable, System.ComponentModel.INotifyPropertyChanged
    {
        private string mHeader = string.Empty;
        /// <summary>
        /// These defaults are always replaced, because the only constructor assigns every field.
        /// </summary>
        private byte mShortAddr = 0xFF;
        private int mDevType = 0xFF;
        private int mArtNum = 0;
        private byte mDeviceNum = 0xFF;
        private string mLocation = string.Empty;
        private bool mDraggable = true;
        private bool mExpandable = false;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<DataItem> mItems = null;

        /// <summary>
        /// checkNeedVisible is accepted for the callers that pass it (false for the units loaded only
        /// from the backup file) and not kept: nothing reads it.
        /// </summary>
        public DataItem(string header, byte shortAddr, int devType, int artNum, byte deviceNum, string location, bool isDraggable = true, bool isExpandable = false, bool checkNeedVisible = true)
        {
            mHeader = header;
            mShortAddr = shortAddr;
            mDevType = devType;
            mArtNum = artNum;
            mDeviceNum = deviceNum;
            mLocation = location;
            mDraggable = isDraggable;
            mExpandable = isExpandable;
        }

        public Object Clone()
        {
            // Clone copies the scalar fields and then clones each child recursively, so the copy
            // shares no child nodes with the original; PropertyChanged subscribers are not carried
            // over.
            DataItem clone = new DataItem(mHeader, mShortAddr, mDevType, mArtNum, mDeviceNum, mLocation, mDraggable, mExpandable);

            foreach (DataItem item in Items)
                clone.Items.Add((DataItem)item.Clone());

            return clone;
        }

        public string Header
        {
            get
            {
                return mHeader;
            }
            set
            {
                // The event is raised only when the value really changes, so assigning the same
                // header again notifies no one.
                if (mHeader != value)
                {
                    mHeader = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Header"));
                }
            }
        }

        public byte ShortAddr
        {
            get
            {
                return mShortAddr;

            }
            set
            {
                // Unlike Header, this setter and the ones below store the value without any
                // notification.
                mShortAddr = value;
            }
        }

        public string Location
        {
            get
            {
                return mLocation;

            }
            set
            {
                mLocation = value;
            }
        }

        public byte DeviceNumber
        {
            get
            {
                return mDeviceNum;

            }
            set
            {
                mDeviceNum = value;
            }
        }

        public int DevType
        {
            get
            {
                return mDevType;

            }
            set
            {
                mDevType = value;
            }
        }

        public int ArtNum
        {
            get
            {
                return mArtNum;

            }
            set
            {
                mArtNum = value;
            }
        }

        public bool IsDraggable
        {
            get
            {
                return mDraggable;

            }
            set
            {
                mDraggable = value;
            }
        }

        public bool IsExpandable
        {
            get
            {
                return mExpandable;

            }
            set
            {
                mExpandable = value;
            }
        }

        public ObservableCollection<DataItem> Items
        {
            get
            {
                // Items is created on first read, so it is never null for callers; Clone reading
                // it also creates an empty list on the source.
                if (mItems == null) mItems = new ObservableCollection<DataItem>();
                return mItems;
            }
        }
    }
}

namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// Same tree shape as DataItem for the commissioning view, without drag flags or change
    /// notification; Clone copies the children recursively in the same way.
    /// </summary>
    public class CommissionDataItem : ICloneable
    {
        private string mHeader = string.Empty;
        private byte mShortAddr = 0xFF;
        private int mDevType = 0xFF;
        private byte mDevNum = 0xFF;
        private string mLocation = string.Empty;
        private ObservableCollection<CommissionDataItem> mItems = null;

        public CommissionDataItem(string header, byte shortAddr, int devType, byte deviceNum, string location)
        {
            mHeader = header;
            mShortAddr = shortAddr;
            mDevType = devType;
            mDevNum = deviceNum;
            mLocation = location;
        }

        /// <summary>
        /// Each child is cloned in turn, so the copied tree is independent of the source tree.
        /// </summary>
        public Object Clone()
        {
            CommissionDataItem clone = new CommissionDataItem(mHeader, mShortAddr, mDevType, mDevNum, mLocation);

            foreach (CommissionDataItem item in Items)
                clone.Items.Add((CommissionDataItem)item.Clone());

            return clone;
        }

        public string Header
        {
            get
            {
                return mHeader;
            }
            set
            {
                mHeader = value;
            }
        }

        public byte ShortAddr
        {
            get
            {
                return mShortAddr;

            }
            set
            {
                mShortAddr = value;
            }
        }

        public int DevType
        {
            get
            {
                return mDevType;

            }
            set
            {
                mDevType = value;
            }
        }

        public byte DevNum
        {
            get
            {
                return mDevNum;

            }
            set
            {
                mDevNum = value;
            }
        }

        public string Location
        {
            get
            {
                return mLocation;

            }
            set
            {
                mLocation = value;
            }
        }

        public ObservableCollection<CommissionDataItem> Items
        {
            get
            {
                if (mItems == null) mItems = new ObservableCollection<CommissionDataItem>();
                return mItems;
            }
        }
    }
}

namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// The drag/drop function requires an adorner that is displayed as the draggable UI element
    /// </summary>
    public class DragDropAdorner : Adorner
    {
        private FrameworkElement mDraggedElement = null;

        /// <summary>
        /// The adorned element doubles as the image to draw; if it is not a FrameworkElement,
        /// mDraggedElement stays null and OnRender draws nothing.
        /// </summary>
        public DragDropAdorner(UIElement parent)
            : base(parent)
        {
            // With hit testing off, the mouse reaches the drop targets under the adorner instead
            // of the adorner itself.
            IsHitTestVisible = false;
            mDraggedElement = parent as FrameworkElement;
        }

        /// <summary>
        /// Draws a copy of the dragged element with its top-left corner at the mouse position. The
        /// drawing follows the cursor only when the adorner is rendered again.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (mDraggedElement != null)
            {
                Win32.POINT cursor = new Win32.POINT();

                // If the cursor position cannot be read, nothing is drawn for this frame.
                if (Win32.GetCursorPos(ref cursor))
                {
                    // PointFromScreen turns the screen cursor position into this adorner's
                    // coordinates, and the rectangle keeps the element's current rendered size.
                    Point relativeLocation = this.PointFromScreen(new Point(cursor.X, cursor.Y));
                    Rect rectangle = new Rect(relativeLocation.X, relativeLocation.Y, mDraggedElement.ActualWidth, mDraggedElement.ActualHeight);

                    drawingContext.PushOpacity(1.0);  

                    // overlay the adorner with transparent background color (to get a better rendering)
                    Brush brush = mDraggedElement.TryFindResource(System.Windows.SystemColors.HighlightBrushKey) as Brush;

                    // Without a highlight brush in scope, only the visual copy is drawn. The order
                    // matters: the highlight goes down first so the VisualBrush is painted over
                    // it.
                    if (brush != null)
                        drawingContext.DrawRectangle(brush, new Pen(Brushes.Transparent, 0), rectangle);

                    // overlay the adorner with the visual brush
                    drawingContext.DrawRectangle(new VisualBrush(mDraggedElement), new Pen(Brushes.Transparent, 0), rectangle);
                    // Pop undoes the PushOpacity above; every push must be matched so later
                    // drawing is not affected.
                    drawingContext.Pop();
                }
            }
        }
    }
}

namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// Registers the class with the ETS add-in loader; the host finds and calls it through the two
    /// interfaces it implements.
    /// </summary>
    [AddIn("93302", Version = "1.6.0.0", Publisher = "Sample Vendor")]
    public class MyEtsApp : IDeviceConfigurationAddIn, IDeviceConfigurationLifeCycleEvent
    {
        private Knx.Ets.Sdk.Logger _logger = new Knx.Ets.Sdk.Logger(typeof (MyEtsApp));

        private XmlDocument _configuration;
        private XmlDocument _userConfiguration;
        private Project _project;
        private IEnumerable<Device> _devices = null;
        private IHostNotification _hostNotification;

        private MainWindow mDialog = null;

        public MyEtsApp()
        {
            Title = "Sample Vendor Knx Dali Gateway App";
        }

        /// <summary>
        /// Disposes the current view model on the UI thread; mDialog is kept, so GetDcaUi can
        /// dispose that same view model again later.
        /// </summary>
        public void Dispose()
        {
            if (null != mDialog)
            {
                UIAction.DoInvoke(() =>
                {
                    (mDialog.DataContext as MainWindowVm).Dispose();
                });
            }
        }

        /// <summary>
        /// Id is also the name of the root element of every configuration document, and SetTitle
        /// finds the title by that name.
        /// </summary>
        public static string Id { get { return "M00C8-A0103"; } }

        public static string ProjectNotesId
        {
            get { return "ProjectNotes"; }
        }

        public string AppId
        {
            get { return Id; }
        }


        public XmlDocument Configuration
        {
            // Builds an empty document with only the root element when the host has not supplied
            // one.
            get { return (_configuration = _configuration ?? CreateDoc()); }
        }


        /// <summary>
        /// When no user configuration exists, it creates one and stores the current Title under
        /// AppTitle, so SetTitle can then read the title back from it.
        /// </summary>
        public XmlDocument UserConfiguration
        {
            get
            {
                if (_userConfiguration == null)
                {
                    _userConfiguration = CreateDoc();
                    XmlNode node = _userConfiguration.SelectSingleNode(string.Format("//{0}", AppId));

                    if (node != null)
                    {
                        XmlElement titleNode = _userConfiguration.CreateElement(string.Empty, "AppTitle", string.Empty);
                        titleNode.InnerText = Title;

                        node.AppendChild(titleNode);
                    }
                }

                return _userConfiguration;
            }
        }

        /// <summary>
        /// Creates a document holding a UTF-8 declaration and an empty root element named AppId.
        /// </summary>
        private XmlDocument CreateDoc()
        {
            XmlDocument doc = new XmlDocument();

            XmlDeclaration docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlElement root = doc.DocumentElement;
            // The document is still empty, so DocumentElement is null and InsertBefore adds the
            // declaration at the end, which is the first position.
            doc.InsertBefore(docNode, root);

            XmlElement rootNode = doc.CreateElement(string.Empty, AppId, string.Empty);
            doc.AppendChild(rootNode);

            return doc;
        }

        private string Title { get; set; }

        /// <summary>
        /// Replaces Title with the stored AppTitle text when it exists; otherwise the value set in
        /// the constructor stays.
        /// </summary>
        private void SetTitle()
        {
            XmlNode node = UserConfiguration.SelectSingleNode("//" + AppId + "/AppTitle");

            if (node != null)
            {
                Title = node.InnerText;
            }
        }

        public FrameworkElement GetAddInUI()
        {
            return null;
        }

        public void Ets4SelectionChanged(IEnumerable<DomObject> selectedObjects)
        {
        }

        public void ToolbarItemClick(string itemIdentifier)
        {
        }

        public void ShowAppHelp()
        {
            // Throws if called before Initialize, because _hostNotification is set only there.
            _hostNotification.ShowAppHelp();
        }

        /// <summary>
        /// Stores the host's context objects; this must run before ShowAppHelp or GetDcaUi need the
        /// project and the host.
        /// </summary>
        public void Initialize(IInitializationContext initializationContext)
        {
            _configuration = initializationContext.Configuration;
            _userConfiguration = initializationContext.UserConfiguration;
            _project = initializationContext.Project;
            _hostNotification = initializationContext.HostNotification;

            // Runs after the user configuration is stored, so a title saved there overrides the
            // constructor's title.
            SetTitle();

            // Adds an empty ProjectNotes entry only when the project has no add-in data at all;
            // any existing entry, even under another key, prevents it.
            if (!initializationContext.Project.AddinData.Any())
            {
                initializationContext.Project.AddinData.Add(ProjectNotesId, new byte[0]);
            }
        }

        public FrameworkElement GetSidebarControl(IEnumerable<object> selectedObjects)
        {
            return null;
        }

        public bool ShowConfigurationDialog(XmlDocument configuration, XmlDocument userConfiguration)
        {
            _configuration = configuration;
            _userConfiguration = userConfiguration;

            SetTitle();
            
            return true;
        }

        public FrameworkElement GetSidebarProperties(IEnumerable<object> selectedObjects)
        {
            return null;
        }

        /// <summary>
        /// Gives each device's Comment its own value, so the text does not change but the setter
        /// runs once for every affected device.
        /// </summary>
        private void EnforceWriteAccess(IEnumerable<Device> devices)
        {
            foreach (Device device in devices)
            {
                device.Comment = device.Comment;
            }
        }

        /// <summary>
        /// Builds a new window for the devices each time, after disposing the previous view model
        /// on the UI thread. A null device list returns null and leaves the earlier dialog
        /// untouched.
        /// </summary>
        public FrameworkElement GetDcaUi(IEnumerable<Device> devices)
        {
            if (null == devices) return null;
            _devices = devices;

            if (mDialog != null)
            {
                UIAction.DoInvoke(() =>
                {
                    (mDialog.DataContext as MainWindowVm).Dispose();
                });
                mDialog = null;
            }
            // The title is handed over as a delegate, and the view model gets the project stored
            // by Initialize.
            mDialog = new MainWindow() { DataContext = new MainWindowVm(devices, () => "KNX DALI Gateway", _project) };
            return mDialog;
        }

        public void OnProjectOpened(Project openedProject)
        {
        }

        public void OnProjectClosing(Project closingProject, bool changesSinceProjectOpened)
        {
        }

        /// <summary>
        /// Runs before ETS changes the devices. Every reason except DownloadToInterface touches the
        /// devices first, and then the reason decides how much gateway state is torn down.
        /// </summary>
        public void OnDeviceAffectingOperationIsStarting(DcaLifeCycleEventReasons reason, IEnumerable<Device> affectedDevices)
        {
            if (DcaLifeCycleEventReasons.DownloadToInterface != reason)
            {
                EnforceWriteAccess(affectedDevices);
            }

            // On a new project, a visible dialog loses its view model and the shared static device
            // management, while a hidden one only gets a fresh shared ContentBinding.
            if (DcaLifeCycleEventReasons.NewProjectCreated == reason)
            {
                if (null != mDialog && true == mDialog.IsVisible)
                {
                    Dispose();
                    if (null != MainWindowVm._deviceManagement) { MainWindowVm._deviceManagement.Dispose(); MainWindowVm._deviceManagement = null; }
                }
                else if(null != mDialog && false == mDialog.IsVisible) 
                {
                    MainWindowVm._contentBinding = new ContentBinding();
                }
            }
            else if (DcaLifeCycleEventReasons.SaveAsDcaDocument == reason || DcaLifeCycleEventReasons.ProjectSaved == reason || DcaLifeCycleEventReasons.ProjectOpened == reason || DcaLifeCycleEventReasons.DownloadToInterface == reason)
            {
                // Saving, opening or downloading always disposes the view model and clears the
                // static device management, so the next access must create a new connection.
                Dispose();
                if (null != MainWindowVm._deviceManagement) { MainWindowVm._deviceManagement.Dispose(); MainWindowVm._deviceManagement = null; }
            }
        }
    }
}

namespace DALI_KNX_Gateway_DcaApp
{
    /// <summary>
    /// Runs delegates on the WPF application's dispatcher thread, which is required for any work
    /// that touches UI objects.
    /// </summary>
    internal static class UIAction
    {
        public static void DoInvoke(Action action)
        {
            var dispatcher = Application.Current.Dispatcher;

            // The action runs at once on the calling thread when it already owns the dispatcher,
            // or when there is no dispatcher; this also keeps Invoke from waiting on its own
            // thread.
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Invoke blocks the caller until the UI thread has run the action, and an
                // exception thrown by the action comes back to the caller.
                dispatcher.Invoke(action);
            }
        }

        public static void DoBeginInvoke(Action action)
        {
            var dispatcher = Application.Current.Dispatcher;

            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // BeginInvoke only queues the action and returns, so the caller may continue
                // before the action has run.
                dispatcher.BeginInvoke(action);
            }
        }
    }
}
