// Stands in for ETS, the host of the add-in: it does what ETS does with it. It builds a project
// with one DALI-KNX gateway device (the gateway stand-in of Knx.Ets.Sdk.StandIn, with a few DALI
// units), creates MyEtsApp, calls Initialize and GetDcaUi, shows the returned element in a
// window and, when the window closes, tells the add-in the project is being saved and ends.
// WPF: it runs on Windows only (dotnet run --project stubs/EtsHost).
using System;
using System.Windows;
using System.Xml;
using DALI_KNX_Gateway_DcaApp;
using Knx.Ets.Sdk.AddIns.AddInViews;
using Knx.Ets.Sdk.AddIns.Common.Types;
using Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.StandIn;

namespace EtsHost
{
    internal class InitializationContext : IInitializationContext, IHostNotification
    {
        public InitializationContext(Project project)
        {
            Project = project;
        }

        // Nothing stored yet: the add-in builds its own documents.
        public XmlDocument Configuration => null;

        public XmlDocument UserConfiguration => null;

        public Project Project { get; }

        public IHostNotification HostNotification => this;

        public void ShowAppHelp()
        {
            MessageBox.Show("No help here.", "EtsHost");
        }
    }

    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            const ushort address = 0x1101; // 1.1.1

            var gateway = new GatewayDevice();
            gateway.Units.Add(new DaliUnit { ShortAddress = 0, DeviceType = 6, MajorVersion = 1, RandomAddress = 0x100001, SerialNumber = new byte[] { 1, 0, 0, 0, 0, 0, 0, 1 } });
            gateway.Units.Add(new DaliUnit { ShortAddress = 1, DeviceType = 1, MajorVersion = 1, RandomAddress = 0x100002, SerialNumber = new byte[] { 1, 0, 0, 0, 0, 0, 0, 2 } });
            gateway.Units.Add(new DaliUnit { ShortAddress = 2, DeviceType = 0, MajorVersion = 1, RandomAddress = 0x100003, SerialNumber = new byte[] { 1, 0, 0, 0, 0, 0, 0, 3 } });
            gateway.Units.Add(new DaliUnit { ShortAddress = 3, DeviceType = 101, MajorVersion = 1, IsControlDevice = true, ArticleNumber = 93068, RandomAddress = 0x100004, SerialNumber = new byte[] { 1, 0, 0, 0, 0, 0, 0, 4 } });

            var project = new Project("P-0001");
            project.Root.Gateways[address] = gateway;
            var devices = new[] { new Device(project, address) };

            var application = new Application();
            var addIn = new MyEtsApp();
            addIn.Initialize(new InitializationContext(project));
            var window = new Window
            {
                Title = "EtsHost - " + devices[0].IndividualAddressString,
                Width = 1280,
                Height = 800,
                Content = addIn.GetDcaUi(devices)
            };
            window.Closed += (sender, e) =>
            {
                addIn.OnDeviceAffectingOperationIsStarting(DcaLifeCycleEventReasons.ProjectSaved, devices);
                // The add-in's hidden windows would keep the application running.
                application.Shutdown();
            };
            application.Run(window);
        }
    }
}
