// Stand-in for the ETS SDK: the project, its devices and the project data the add-in uses. The
// project root maps an individual address to a gateway stand-in, so CreateDeviceManagement
// reaches it as ETS would reach the device.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Knx.Ets.Common.Types.Enumerations;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.StandIn;

namespace Knx.Ets.Sdk.Project
{
    public class Project
    {
        public Project(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public ProjectRoot Root { get; } = new ProjectRoot();

        public ProjectAddinDataCollection AddinData { get; } = new ProjectAddinDataCollection();
    }

    public class ProjectRoot
    {
        /// <summary>
        /// The gateway stand-in found at each individual address.
        /// </summary>
        public Dictionary<ushort, GatewayDevice> Gateways { get; } = new Dictionary<ushort, GatewayDevice>();

        public KnxMasterData KnxMasterData { get; } = new KnxMasterData();

        public DeviceManagement CreateDeviceManagement(ushort address, uint timeout, bool exclusive)
        {
            return new DeviceManagement(Gateways[address]);
        }
    }

    public class ProjectAddinData
    {
        public ProjectAddinData(string id, byte[] data)
        {
            Id = id;
            Data = data;
        }

        public string Id { get; }

        public byte[] Data { get; set; }
    }

    public class ProjectAddinDataCollection : IEnumerable<ProjectAddinData>
    {
        private readonly List<ProjectAddinData> _items = new List<ProjectAddinData>();

        /// <summary>
        /// Throws KeyNotFoundException when no item has this id.
        /// </summary>
        public ProjectAddinData this[string id]
        {
            get { return _items.FirstOrDefault(item => item.Id == id) ?? throw new KeyNotFoundException(id); }
        }

        public ProjectAddinData Add(string id, byte[] data)
        {
            var item = new ProjectAddinData(id, data);
            _items.Add(item);
            return item;
        }

        public void Delete(ProjectAddinData item)
        {
            _items.Remove(item);
        }

        public IEnumerator<ProjectAddinData> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Device
    {
        private CompletionStatus _completionStatus;

        public Device(Project project, ushort? individualAddress)
        {
            Root = project.Root;
            IndividualAddress = individualAddress;
        }

        public ProjectRoot Root { get; }

        public ushort? IndividualAddress { get; set; }

        public bool HasIndividualAddress => IndividualAddress.HasValue;

        public bool IndividualAddressLoaded { get; set; } = true;

        /// <summary>
        /// Area.line.device, e.g. 0x1101 is "1.1.1"; empty without an address.
        /// </summary>
        public string IndividualAddressString
        {
            get
            {
                if (!IndividualAddress.HasValue)
                    return string.Empty;
                int address = IndividualAddress.Value;
                return $"{address >> 12}.{(address >> 8) & 0x0F}.{address & 0xFF}";
            }
        }

        public string Comment { get; set; } = string.Empty;

        public DeviceBinaryDataCollection BinaryDatas { get; } = new DeviceBinaryDataCollection();

        public CompletionStatus CompletionStatus
        {
            get { return _completionStatus; }
            set
            {
                _completionStatus = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CompletionStatus)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<ParameterInstanceRef> ParameterInstanceRefs { get; } = new List<ParameterInstanceRef>();

        public List<ComObjectInstanceRef> ActiveComObjectInstanceRefs { get; } = new List<ComObjectInstanceRef>();
    }

    public class DeviceBinaryData
    {
        public byte[] Data { get; set; }
    }

    public class DeviceBinaryDataCollection
    {
        private readonly Dictionary<string, DeviceBinaryData> _items = new Dictionary<string, DeviceBinaryData>();

        /// <summary>
        /// Null when nothing was added under this name.
        /// </summary>
        public DeviceBinaryData this[string name]
        {
            get { return _items.TryGetValue(name, out var item) ? item : null; }
        }

        public DeviceBinaryData Add(string name)
        {
            var item = new DeviceBinaryData();
            _items.Add(name, item);
            return item;
        }
    }

    public class DomObject
    {
    }

    public class ComObjectInstanceRef
    {
        public DatapointTypeCollection DatapointTypes { get; } = new DatapointTypeCollection();

        public int ObjectSize { get; set; }
    }

    public class ParameterInstanceRef
    {
        public bool IsActive { get; set; }
    }
}
