/*
 * Wraps one datapoint type or subtype as a selectable item for a single communication object
 * instance, with IsSelected mirroring whether that object's DatapointTypes collection contains it.
 * Writing IsSelected adds or removes the item in that collection. The CollectionChanged
 * subscription made in the constructor keeps the flag in step when the collection is edited
 * elsewhere. Dispose drops that subscription and clears both references.
 */
using System.Linq;
using Knx.Ets.Sdk;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Project;

namespace DALI_KNX_Gateway_DcaApp.ViewModel
{
    public class DataPointWrapper : ViewModelBase
    {
        public DataPointWrapper(ComObjectInstanceRef parentInstanceRef, DomObject datapoint)
        {
            ComObjectInstance = parentInstanceRef;
            DataPointType = datapoint;
            // The backing field is set directly so the initial state comes from the collection
            // without running the IsSelected setter, which would add or remove the item.
            _isSelected = parentInstanceRef.DatapointTypes.Contains(datapoint);
            // Through this handler the collection keeps a reference to the wrapper until Dispose
            // removes it.
            parentInstanceRef.DatapointTypes.CollectionChanged += DatapointTypesOnCollectionChanged;
        }
        
        /// <summary>
        /// Only the backing field is updated, not IsSelected, so an outside change is shown without
        /// writing back to the collection. A notification that does not involve this item leaves
        /// the flag unchanged.
        /// </summary>
        private void DatapointTypesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            if (args.NewItems != null && args.NewItems.Contains(DataPointType))
            {
                _isSelected = true;
                OnPropertyChanged(nameof(IsSelected));
            }
            else if ((args.OldItems != null && args.OldItems.Contains(DataPointType)) ||
                (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset && _isSelected && !ComObjectInstance.DatapointTypes.Contains(DataPointType)))
            {
                // A Reset carries no OldItems, so membership is checked directly. This branch can
                // only clear the flag, and only when it was set.
                _isSelected = false;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        
        private ComObjectInstanceRef ComObjectInstance { get; set; }
        private DomObject DataPointType { get; set; }
        
        public bool HasCorrectLength {
            get
            {
                // A base type's size is compared directly, and a subtype uses its parent type's
                // size. Any other object type, or a null datapoint, yields false.
                if (DataPointType is DatapointType datapointType)
                {
                    return datapointType.ObjectSize == ComObjectInstance.ObjectSize;
                }

                if (DataPointType is DatapointSubtype datapointSubType)
                {
                    return datapointSubType.Parent.ObjectSize == ComObjectInstance.ObjectSize;
                }

                return false;
            }
        }

        public string Text => DataPointType != null ? DataPointType.ToString() : string.Empty;

        public bool IsSubType => DataPointType != null && DataPointType is DatapointSubtype;
        
        private bool _isSelected = false;
        private bool _disposed = false;
        
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // An unchanged value does nothing, so assigning the current state never touches
                // the collection.
                if (_isSelected != value)
                {
                    // The flag changes before the collection is edited. IsSubType chooses which
                    // cast and which collection call are used.
                    _isSelected = value;
                    if (value)
                    {
                        if (IsSubType)
                        {
                            AddDatapointSubtypeToComObject((DatapointSubtype) DataPointType);
                        }
                        else
                        {
                            AddDatapointTypeToComObject((DatapointType) DataPointType);
                        }

                    }
                    else
                    {
                        if (IsSubType)
                        {
                            RemoveDatapointSubtypeFromComObject((DatapointSubtype) DataPointType);
                        }
                        else
                        {
                            RemoveDatapointTypeFromComObject((DatapointType) DataPointType);
                        }

                    }

                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        public void AddDatapointTypeToComObject(DatapointType dpt)
        {
            if (ComObjectInstance != null)
            {
                ComObjectInstance.DatapointTypes.AddDatapointType(dpt);
            }
        }

        public void AddDatapointSubtypeToComObject(DatapointSubtype dpt)
        {
            if (ComObjectInstance != null)
            {
                ComObjectInstance.DatapointTypes.AddDatapointSubType(dpt);
            }
        }
        
        public void RemoveDatapointTypeFromComObject(DatapointType dpt)
        {
            if (ComObjectInstance != null)
            {
                // The removal calls take a collection, so the single item is wrapped in a
                // one-element array.
                ComObjectInstance.DatapointTypes.RemoveDatapointTypes(new []{dpt});
            }
        }

        public void RemoveDatapointSubtypeFromComObject(DatapointSubtype dpt)
        {
            if (ComObjectInstance != null)
            {
                ComObjectInstance.DatapointTypes.RemoveDatapointSubtypes(new []{dpt});
            }
        }

        public override void Dispose()
        {
            // The flag turns a second Dispose into a no-op, which matters because
            // ComObjectInstance is null after the first call.
            if (!_disposed)
            {
                base.Dispose();
                ComObjectInstance.DatapointTypes.CollectionChanged -= DatapointTypesOnCollectionChanged;
                ComObjectInstance = null;
                DataPointType = null;
                _disposed = true;
            }
        }
    }
}
