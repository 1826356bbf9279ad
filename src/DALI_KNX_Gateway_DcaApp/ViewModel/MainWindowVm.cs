/*
 * View model for the main window over a set of devices. It wraps each device, sets the UI language
 * from the current thread culture, builds three views that share one ContentVm, starts a fresh log
 * file, and stores project notes as UTF-8 bytes in the project's add-in data. Dispose ends any
 * running addressing search on the shared DaliClient connection, saves the data files, releases
 * the connection and disposes every device wrapper. Much of its state is static and shared with
 * Comm, ContentVm and DeviceWrapper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using DALI_KNX_Gateway_DcaApp.View;
using Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.Project;
using LanguageSwitch;
using System.Windows;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	public class MainWindowVm : ViewModelBase, INotifyPropertyChanged
	{
		#region field
		private readonly Func<string> _getTitle;
		private readonly IEnumerable<DeviceWrapper> _devices;

		public static DeviceManagement _deviceManagement;
		public static Project _project;

		private ICommand _clear;
		private UserControl _currentView;
		private string _deviceName;
		#endregion
		public MainWindowVm(IEnumerable<Knx.Ets.Sdk.Project.Device> devices, Func<string> getTitle, Project project)
		{
			_getTitle = getTitle;
			_project = project;
			// ToList creates the wrappers once here, so each device is subscribed once and these
			// same wrappers are the ones disposed later.
			_devices = devices.Select(device => new DeviceWrapper(device)).ToList();
			var factory = new Func<CultureInfo, LanguageDictionary>(XmlLangDictionary.LoadDictionary);
			var lc = LanguageContext.Instance;
			/** Set the language dictionary after factory. */
			lc.SetFactory(factory).Culture = Thread.CurrentThread.CurrentUICulture;

			// All three views get the same ContentVm, so state set in one view shows in the
			// others. The static view fields are replaced by these new instances.
			ContentVm contentVm = new ContentVm();
			_contentBinding = new ContentBinding();
			_tabItemInfo = new TabItemInfo();
			_selectMultiDevices = new SelectMultiDevices();

			_contentBinding.DataContext = contentVm;
			_tabItemInfo.DataContext = contentVm;
			_selectMultiDevices.DataContext = contentVm;
			CurrentView = _contentBinding;  

			#region Generate Device Info
			string logFilePath;
			System.IO.DaliInfo.DEV_INFO.InfoGenerateString();
			String baseDirectory = AppDomain.CurrentDomain.BaseDirectory;

			if (!String.IsNullOrEmpty(baseDirectory))
			{
				// Path is "<assembly dir>\MelmeMex_<projectId>_<individual address>_log\Log.txt";
				// the existing log is deleted so each open starts a fresh file.
				logFilePath = DirectoryPath + "\\" + "MelmeMex_" + project.Id + "_" + DeviceWrapper._device.IndividualAddressString + "_log";

				logFilePath += "\\Log.txt";
				if (File.Exists(logFilePath))
				{
					File.Delete(logFilePath);
				}
			}
			// DeviceWrapper._device is the last device wrapped above, so its address is the one
			// logged.
			Log.WritingLog("Open DCA", "projId: " + project.Id + ", phyAddress: " + DeviceWrapper._device.IndividualAddressString);
			#endregion
		}

		#region Command
		public ICommand Clear
		{
			get
			{
				return _clear ??
					   (_clear = new RelayCommand(o =>
					   {
						   var pj = _project;
						   try
						   {
							   // Any failure in the lookup or the delete is only logged; the
							   // finally block still raises ProjectNotes so that bound views
							   // re-read the notes.
							   var item = pj.AddinData[MyEtsApp.ProjectNotesId];
							   pj.AddinData.Delete(item);
						   }
						   catch (Exception e)
						   {
                               Log.WritingLog("MainWindow-Clear", e.Message);
						   }
						   finally
						   {
							   OnPropertyChanged("ProjectNotes");
						   }
					   }
						   ));
			}
		}
		#endregion

		#region ToolBar
		public string ProjectNotes
		{
			get
			{
				try
				{
					// Null data gives an empty string, while a failed lookup is logged and returns
					// null.
					var data = _project.AddinData[MyEtsApp.ProjectNotesId].Data;
					return data != null ? Encoding.UTF8.GetString(_project.AddinData[MyEtsApp.ProjectNotesId].Data) : string.Empty;
				}
				catch (Exception e)
				{
					Log.WritingLog("ProjectNotes", e.Message);
					return null;
				}

			}
			set
			{
				// The new value is compared with the stored text first, so setting the same notes
				// writes nothing and raises no change.
				if (!string.Equals(ProjectNotes, value))
				{
					var pj = _project;
					try
					{
						var item = pj.AddinData[MyEtsApp.ProjectNotesId];
						pj.AddinData.Delete(item);
					}
					catch (Exception e)
					{
						Log.WritingLog("ProjectNotes", e.Message);
					}
					finally
					{
						// In finally so the new notes are added even when the lookup or the delete
						// throws, as it does for a project without notes yet.
						pj.AddinData.Add(MyEtsApp.ProjectNotesId, Encoding.UTF8.GetBytes(value));
						OnPropertyChanged("ProjectNotes");
					}
				}
			}
		}
		#endregion
		public static readonly string DirectoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		public static WriteLog Log = new WriteLog();
		// A search runs from its start until ContentVm sets its addressing state back to idle.
		public static bool IsSearching => ContentVm.AddressingState != ContentVm.addressing_state.AddressingIdle;

		#region UserControl
		public static ContentBinding _contentBinding = new ContentBinding();
		public static TabItemInfo _tabItemInfo = new TabItemInfo();
		public static SelectMultiDevices _selectMultiDevices = new SelectMultiDevices();
		#endregion
		#region Myevnts

		public UserControl CurrentView
		{
			get => _currentView;
			set
			{
				_currentView = value;
				RaisePropertyChanged(nameof(CurrentView));
			}
		}

		public override void Dispose()
		{
			//Communication
			if (Comm.ConnectedComm != null && IsSearching)
			{
				// Addressing is stopped on the device, then Terminate is broadcast, before the
				// local quiescent and addressing states are reset and the connection is closed.
				// The user is then warned that the operation was interrupted.
				Comm.ConnectedComm.WriteToControl(
							  System.IO.DaliClient.ControlCmd.Address_Stop, 
							  0);
				Comm.ConnectedComm.WriteToCGStandard(
							   System.IO.DaliClient.CGAddr.Broadcast, 
							   System.IO.DaliClient.CGStdCmd.Terminate, 
							   0);

				ContentVm.StopQuiescent();
				ContentVm.AddressingState = ContentVm.addressing_state.AddressingIdle;

				Comm.DestroyConnection();

				MessageBox.Show(XmlLangDictionary.Get("SwitchKNXDeviceWarning", "Switching to another KNX device will interrupt the current operation!"),
					"Warning", MessageBoxButton.OK, MessageBoxImage.Warning);

			}
			//DaliClient
			ContentVm.IsConnection = false;

			//timerIdentify - Clear
			ContentBinding.timerIdentify_Stop();

			// The rest of Dispose runs whether or not a search was stopped: the data and backup
			// files are saved, the connection is released, and each device wrapper detaches its
			// handlers.
			Log.WritingLog("Dispose", "physicalAddress " + DeviceWrapper._device.IndividualAddressString + " saved");
			ContentVm.SaveFile();
			ContentVm.SaveBackUpFile();

			Comm.DestroyConnection();

			foreach (var device in _devices)
			{
				device.Dispose();
			}
		}
		#endregion
	}
}
