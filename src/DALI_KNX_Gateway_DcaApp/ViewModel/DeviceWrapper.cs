/*
 * Wraps one ETS project device for binding. It exposes the device's active parameter instances,
 * its active communication objects grouped by channel, and the datapoint types offered for the
 * selected object. Selecting another communication object rebuilds that datapoint list and
 * disposes the previous wrappers. Device completion status changes are forwarded as the wrapper's
 * own, and Dispose detaches the handlers the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Project;
using View = DALI_KNX_Gateway_DcaApp.View;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
	public class DeviceWrapper : ViewModelBase
	{
		/// <summary>
		/// This field is static, so each new wrapper overwrites it, and other classes read the most
		/// recently constructed device through it.
		/// </summary>
		public static Knx.Ets.Sdk.Project.Device _device;
		private readonly CollectionViewSource _parameterRefViewSource;
		private readonly CollectionViewSource _comObjectSource;
		private IEnumerable<DataPointWrapper> _dataPointTypes;
		public DeviceWrapper(Knx.Ets.Sdk.Project.Device device)
		{
			_device = device;
			_device.PropertyChanged += DeviceOnPropertyChanged;
			_parameterRefViewSource = new CollectionViewSource {Source = _device.ParameterInstanceRefs};
			_parameterRefViewSource.Filter += OnParameterRefViewSourceOnFilter;
			_comObjectSource = new CollectionViewSource {Source = _device.ActiveComObjectInstanceRefs};
			// Grouping by ChannelId and then sorting by Number means that objects 5, 1 and 3 of
			// one channel appear as 1, 3, 5 under that channel's group.
			_comObjectSource.GroupDescriptions.Add(new PropertyGroupDescription("ChannelId"));
			_comObjectSource.SortDescriptions.Add(new SortDescription("Number", ListSortDirection.Ascending));
			_comObjectSource.View.CurrentChanged += ActiveComObjectRefChanged;
			ActiveComObjectRefChanged(_comObjectSource.View, EventArgs.Empty); //Initialisierung von DatapointType.
		}

		private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName == "CompletionStatus")
			{
				OnPropertyChanged("CompletionStatus");
			}
		}

		private void ActiveComObjectRefChanged(object sender, EventArgs eventArgs)
		{
			// CurrentItem is null when nothing is selected; in that case the existing datapoint
			// list is kept unchanged.
			var coInstance = ActiveComObjects.CurrentItem as ComObjectInstanceRef;
			if (coInstance != null)
			{
				// Each datapoint type in the master data, and each of its subtypes, becomes one
				// wrapper bound to the selected object. The default view then hides wrappers whose
				// HasCorrectLength is false.
				DatapointTypes =
					_device.Root.KnxMasterData.DatapointTypes.SelectMany(GetDataPointTypes)
								 .Select(dpst => new DataPointWrapper(coInstance, dpst)).ToList();
				CollectionViewSource.GetDefaultView(DatapointTypes).Filter = o => ((DataPointWrapper)o).HasCorrectLength;
			}
		}

		private IEnumerable<DomObject> GetDataPointTypes(DatapointType dpt)
		{
			// The main type comes first and its subtypes follow, so a type with two subtypes
			// yields three items.
			yield return dpt;
			foreach (var dpst in dpt.DatapointSubtypes)
			{
				yield return dpst;
			}
		}
		public string DisplayName
		{
			get
			{
				return _device == null
							 ? string.Empty
							 : _device.ToString();
			}
		}
		public CompletionStatus CompletionStatus
		{
			get
			{
				// With no device, the status is the enum value 0.
				return (CompletionStatus)( _device == null ? 0 : (int)_device.CompletionStatus );
			}
		}

		private void OnParameterRefViewSourceOnFilter(object sender, FilterEventArgs args)
		{
			args.Accepted = ((ParameterInstanceRef)args.Item).IsActive;
		}

		public ICollectionView ParameterRef
		{
			get
			{
				return _parameterRefViewSource == null
							 ? null
							 : _parameterRefViewSource.View;
			}
		}

		public ICollectionView ActiveComObjects
		{
			get
			{
				return _comObjectSource == null
							 ? null
							 : _comObjectSource.View;
			}
		}
		public IEnumerable<DataPointWrapper> DatapointTypes
		{
			get { return _dataPointTypes; }
			set
			{
				// Assigning the same sequence again is ignored, so its wrappers are not disposed
				// while they are still bound.
				if (_dataPointTypes == value)
					return;

				//Dispose data-point types.
				if (_dataPointTypes != null)
				{
					foreach (var dpt in _dataPointTypes)
					{
						dpt.Dispose();
					}
				}
				_dataPointTypes = value;
				OnPropertyChanged("DatapointTypes");
			}
		}
		public override void Dispose()
		{
			_comObjectSource.View.CurrentChanged -= ActiveComObjectRefChanged;
			_parameterRefViewSource.Filter -= OnParameterRefViewSourceOnFilter;
			_device.PropertyChanged -= DeviceOnPropertyChanged;
			// Setting null goes through the property setter, which disposes the current datapoint
			// wrappers.
			DatapointTypes = null;
			base.Dispose();
		}
	}
}
