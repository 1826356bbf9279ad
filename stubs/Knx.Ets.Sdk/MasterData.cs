// Stand-in for the ETS SDK: the KNX master data's datapoint types, and the list of datapoint
// types a group object carries.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Knx.Ets.Sdk.Project;

namespace Knx.Ets.Sdk.MasterData
{
    public class KnxMasterData
    {
        public List<DatapointType> DatapointTypes { get; } = new List<DatapointType>();
    }

    public class DatapointType : DomObject
    {
        public List<DatapointSubtype> DatapointSubtypes { get; } = new List<DatapointSubtype>();

        public int ObjectSize { get; set; }
    }

    public class DatapointSubtype : DomObject
    {
        public DatapointSubtype(DatapointType parent)
        {
            Parent = parent;
        }

        public DatapointType Parent { get; }
    }

    public class DatapointTypeCollection : ObservableCollection<DomObject>
    {
        public void AddDatapointType(DatapointType datapointType)
        {
            Add(datapointType);
        }

        public void AddDatapointSubType(DatapointSubtype datapointSubtype)
        {
            Add(datapointSubtype);
        }

        public void RemoveDatapointTypes(IEnumerable<DatapointType> datapointTypes)
        {
            foreach (var datapointType in datapointTypes)
                Remove(datapointType);
        }

        public void RemoveDatapointSubtypes(IEnumerable<DatapointSubtype> datapointSubtypes)
        {
            foreach (var datapointSubtype in datapointSubtypes)
                Remove(datapointSubtype);
        }
    }
}
