/*
 * Starts the WinForms application. Start registers every document and view type with the shared
 * DocViewFactory, creates the Application document with a new project and its AppView, and
 * connects to an address when one is given on the command line. Main then runs the message loop on
 * that window and tears the factory down once the window closes.
 */
using System;
using Dratavia.BRABEVIO.DocView;

namespace Dratavia.BRABEVIO.Pelnerex
{
    /// <summary>
    /// The program's entry point: registers the documents and views, makes the root document and
    /// shows the main window.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread for features such as
        /// the clipboard and common dialogs.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Must run before any control is created to take effect.
            System.Windows.Forms.Application.EnableVisualStyles();
            AppView appView = Start(args);
            System.Windows.Forms.Application.Run(appView);
            // Runs after the main window closes and the message loop ends.
            DocViewFactory.Instance.Destroy();
        }

        /// <summary>
        /// Everything Main does before the message loop; returns the main window.
        /// </summary>
        public static AppView Start(string[] args)
        {
            DocViewFactory factory = DocViewFactory.Instance;
            RegisterTemplates(factory);
            // Works only after RegisterTemplates, because documents are created by their
            // registered name.
            Application application = (Application)factory.CreateDocument("Application", null);
            // The project is made before the view so the main window opens on one.
            application.NewProject();
            AppView appView = (AppView)factory.CreateView("AppView", application, null);
            // The first argument, when given, is an address to connect to at start; any further
            // arguments are ignored.
            if (args.Length > 0)
                application.ConnectToAddress(args[0]);
            return appView;
        }

        public static void RegisterTemplates(DocViewFactory factory)
        {
            factory.AddDocumentTemplate("Application", typeof(Application));
            factory.AddDocumentTemplate("Project", typeof(Project));
            factory.AddDocumentTemplate("DeviceChain", typeof(DeviceChain));
            factory.AddViewTemplate("AppView", typeof(AppView), "Application", ViewTemplateFlags.DefaultView);
            factory.AddViewTemplate("SystemMessagesView", typeof(SystemMessagesView), "Application");
            factory.AddViewTemplate("ApplicationOptionsView", typeof(ApplicationOptionsView), "Application");
            factory.AddViewTemplate("LogicView", typeof(LogicView), "DeviceChain", ViewTemplateFlags.SubView);
            factory.AddViewTemplate("VoipSettingsView", typeof(VoipSettingsView), "DeviceChain");
            factory.AddViewTemplate("AutomixerView", typeof(AutomixerView), "DeviceChain", ViewTemplateFlags.SubView);
            factory.AddViewTemplate("AMAddChannelView", typeof(AMAddChannelView), "DeviceChain");
            factory.AddViewTemplate("MatrixView", typeof(MatrixView), "DeviceChain", ViewTemplateFlags.SubView);
            factory.AddViewTemplate("GridEditView", typeof(GridEditView), "DeviceChain");
            factory.AddViewTemplate("SelectPresetView", typeof(SelectPresetView), "DeviceChain");
            factory.AddViewTemplate("PresetRecorderView", typeof(PresetRecorderView), "DeviceChain");
            factory.AddViewTemplate("NamePresetView", typeof(NamePresetView), "DeviceChain");
            factory.AddViewTemplate("ConnectView", typeof(ConnectView), "Application");
            factory.AddViewTemplate("InstantDesignerView", typeof(InstantDesigner.InstantDesignerView), "DeviceChain");
            factory.AddViewTemplate("ChannelEditView", typeof(ChannelEditView), "DeviceChain");
            factory.AddViewTemplate("GroupEditView", typeof(GroupEditView), "DeviceChain");
            factory.AddViewTemplate("ProjectConversionView", typeof(ProjectConversionView), "DeviceChain");
            factory.AddDocumentTemplate("RS232CommPort", typeof(RS232CommPort));
            factory.AddDocumentTemplate("NetworkCommPort", typeof(NetworkCommPort));
            // Both port document types get the same properties view, as their default, and the
            // same data console view.
            foreach (string commPort in new string[] { "RS232CommPort", "NetworkCommPort" })
            {
                factory.AddViewTemplate("CommPortPropertiesView", typeof(CommPortPropertiesView), commPort, ViewTemplateFlags.DefaultView);
                factory.AddViewTemplate("DataConsoleView", typeof(DataConsoleView), commPort);
            }
        }
    }
}
