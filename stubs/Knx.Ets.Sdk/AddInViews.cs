// Stand-in for the ETS SDK: the add-in views. The interfaces hold only what the host calls on
// the add-in (MyEtsApp) and what the add-in reads from the host.
using System.Collections.Generic;
using System.Windows;
using System.Xml;

namespace Knx.Ets.Sdk.AddIns.AddInViews
{
    public interface IDeviceConfigurationAddIn
    {
        void Initialize(IInitializationContext initializationContext);

        FrameworkElement GetDcaUi(IEnumerable<Knx.Ets.Sdk.Project.Device> devices);
    }

    public interface IDeviceConfigurationLifeCycleEvent
    {
        void OnDeviceAffectingOperationIsStarting(Knx.Ets.Sdk.AddIns.Common.Types.DcaLifeCycleEventReasons reason, IEnumerable<Knx.Ets.Sdk.Project.Device> affectedDevices);
    }

    public interface IHostNotification
    {
        void ShowAppHelp();
    }

    public interface IInitializationContext
    {
        XmlDocument Configuration { get; }

        XmlDocument UserConfiguration { get; }

        Knx.Ets.Sdk.Project.Project Project { get; }

        IHostNotification HostNotification { get; }
    }
}
