// Stand-in for the ETS SDK (the KNX engineering tool's add-in interface), which cannot be had
// here: the logger, the access level and the enumerations the add-in calls.
using System;

namespace Knx.Ets.Sdk
{
    public class Logger
    {
        public Logger(Type type)
        {
        }
    }

    public enum DeviceAccessLevel
    {
        None,
        ReadChanges
    }
}

namespace Knx.Ets.Sdk.AddIns.Common.Types
{
    public enum DcaLifeCycleEventReasons
    {
        DownloadToInterface,
        NewProjectCreated,
        SaveAsDcaDocument,
        ProjectSaved,
        ProjectOpened
    }
}

namespace Knx.Ets.Common.Types.Enumerations
{
    public enum CompletionStatus
    {
        Undefined
    }
}
