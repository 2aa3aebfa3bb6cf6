/*
 * Registers the add-in's ribbon tab when Revit starts and closes its modeless dialogs when Revit
 * exits. OnStartup skips all setup for the Structure and MEP product types. Otherwise it
 * constructs RevitApp from the Revit version number, switches the current thread's cultures to the
 * name held by m_settingsRef, and only then calls CreateRibbonSamplePanel, so the resource strings
 * for tab, panel and button labels are read in that culture. CreateRibbonSamplePanel builds five
 * panels whose buttons point Revit at command classes by assembly path and full type name, with
 * icons loaded from RevitApp.m_imagePath. OnShutdown closes any open dialog instances and then
 * opens an inquiry address.
 */
using System;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using WPF;
using AtRevitGuiWrapper;
using System.Globalization;
using System.Threading;

namespace AtRevitCommands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    public class RevitRibbon : IExternalApplication
    {
        /// <summary>
        /// Supplies the culture name applied in OnStartup; it is created with the instance, before
        /// OnStartup runs.
        /// </summary>
        CSettingsRef m_settingsRef = new CSettingsRef();

        /// <summary>
        /// Initialize autoturn settings
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnStartup(UIControlledApplication application)
        {
            // Any exception from the steps below, including a culture name CultureInfo does not
            // recognise, is caught and reported to Revit as Failed, so the ribbon may be partly
            // built or absent.
            try
            {
                // For Structure and MEP products startup reports success without building
                // anything, so the tab appears only in the other Revit product types.
                if (application.ControlledApplication.Product == ProductType.Structure ||
                    application.ControlledApplication.Product == ProductType.MEP)
                {
                    return Result.Succeeded;
                }

                string revitvers = application.ControlledApplication.VersionNumber.ToString();

                // Constructed before the ribbon is built; the ribbon code reads RevitApp's static
                // m_assemblyPath, m_wpfAssemblyPath and m_imagePath fields, and this instance is
                // not kept.
                RevitApp revitApp = new RevitApp(revitvers);

                // set command culture
                CultureInfo cci = new CultureInfo(m_settingsRef.CultureInfo());
                // Both the UI culture, which resource lookups follow, and the formatting culture
                // are set, and only on the thread running OnStartup.
                Thread.CurrentThread.CurrentUICulture = cci;
                Thread.CurrentThread.CurrentCulture = cci;

                // Must run after the culture change so the localized labels come from the chosen
                // culture.
                CreateRibbonSamplePanel(application);
            }
            catch (Exception e)
            {
                // The message stays in a local; Revit receives only the Failed result.
                string s = e.Message;
                return Result.Failed;
            }


            return Result.Succeeded;
        }

        /// <summary>
        /// Shutdown auotturn dialogs upon exit
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnShutdown(UIControlledApplication application)
        {
            // Each dialog is reached through its static Instance and is asked to exit only if one
            // exists.
            if (WPF.VehicleDialog.Instance != null)
            {
                WPF.VehicleDialog.Instance.ExitDialog();
            }

            if (WPF.SettingsDialog.Instance != null)
            {
                WPF.SettingsDialog.Instance.ExitDialog();
            }

            // The address comes from the GUI wrapper and is handed to Process.Start on every
            // shutdown, after the dialogs close, including when OnStartup skipped setup for
            // Structure or MEP.
            CAtRevitGuiViewRef viewRef = new CAtRevitGuiViewRef();
            string websiteUrl = viewRef.GetDemoInquiryUrl("ATR");

            // Promp for Inquiry url
            System.Diagnostics.Process.Start(websiteUrl);
            return Result.Succeeded;
        }


        /// <summary>
        /// Create the AutoTURN Demo RibbonTab and Buttons
        /// </summary>
        /// <param name="application"></param>
        private void CreateRibbonSamplePanel(UIControlledApplication application)
        {
            // Get the names for the tab and panels
            String tabName = TS.Properties.Resources.AT_DEMO;
            // Panels are created below in the order Configure, Place, Edit, Report and Support,
            // which is the order they appear on the tab.
            String panelNameConfigure = TS.Properties.Resources.CONFIGURE;
            String panelNamePlace = TS.Properties.Resources.PLACE;
            String panelNameEdit = TS.Properties.Resources.EDIT;
            String panelNameReport = TS.Properties.Resources.REPORT;
            String panelNameHelp = TS.Properties.Resources.SUPPORT;

            // create the tab for revit
            application.CreateRibbonTab(tabName);

            //Panel
            RibbonPanel ribbonPanelConfigure = application.CreateRibbonPanel(tabName, panelNameConfigure);

            //push button settings
            PushButtonData pushButtondat_SETTINGS = new PushButtonData("Settings", TS.Properties.Resources.SETTINGS, RevitApp.m_assemblyPath, "AtRevitCommands.Settings");
            // The first PushButtonData argument is the internal button name and the second the
            // visible label; the assembly path and full class name tell Revit which command type
            // to load and run on click.
            PushButton pushButton_SETTINGS = ribbonPanelConfigure.AddItem(pushButtondat_SETTINGS) as PushButton;
            pushButton_SETTINGS.ToolTip = TS.Properties.Resources.SETTINGS_HELP;
            // Image paths are plain concatenations, so m_imagePath must end with a directory
            // separator.
            pushButton_SETTINGS.LargeImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "Settng32.png", UriKind.RelativeOrAbsolute));

            //push button VEHICLES
            PushButtonData PushButtondat_VEHICLES = new PushButtonData("Vehicles", TS.Properties.Resources.VEHICLES, RevitApp.m_assemblyPath, "AtRevitCommands.Vehicles");
            PushButton PushButton_VEHICLES = ribbonPanelConfigure.AddItem(PushButtondat_VEHICLES) as PushButton;
            PushButton_VEHICLES.ToolTip = TS.Properties.Resources.VEHICLES_HELP;
            PushButton_VEHICLES.LargeImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "Vehicle32.ico", UriKind.RelativeOrAbsolute));

            //Panel
            RibbonPanel ribbonPanelPlace = application.CreateRibbonPanel(tabName, panelNamePlace);

            //push button PLACE FORWARD
            PushButtonData pushButtondat_PLACEFORWARD = new PushButtonData("PathFollowForward", TS.Properties.Resources.PLACE_FORWARD_SIM, RevitApp.m_wpfAssemblyPath, "AtRevitCommands.PathFollowForward");
            // Both Place buttons load their command classes from m_wpfAssemblyPath, while the
            // other buttons use m_assemblyPath.
            PushButton pushButton_PLACEFORWARD = ribbonPanelPlace.AddItem(pushButtondat_PLACEFORWARD) as PushButton;
            pushButton_PLACEFORWARD.ToolTip = TS.Properties.Resources.PLACE_FORWARD_SIM_HELP;
            // ToolTipImage appears in the expanded tooltip; only the two Place buttons and Insert
            // Profile set one.
            pushButton_PLACEFORWARD.ToolTipImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "ForwardToolTip.bmp", UriKind.RelativeOrAbsolute));
            pushButton_PLACEFORWARD.LargeImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "PlaceForwardSim32.ico", UriKind.RelativeOrAbsolute));

            //push button PLACE ReVERSE
            PushButtonData pushButtondat_PLACEREVERSE = new PushButtonData("PathFollowReverse", TS.Properties.Resources.PLACE_REVERSE_SIM, RevitApp.m_wpfAssemblyPath, "AtRevitCommands.PathFollowReverse");
            PushButton pushButton_PLACEREVERSE = ribbonPanelPlace.AddItem(pushButtondat_PLACEREVERSE) as PushButton;
            pushButton_PLACEREVERSE.ToolTip = TS.Properties.Resources.PLACE_REVERSE_SIM_HELP;
            pushButton_PLACEREVERSE.ToolTipImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "ReverseToolTip.bmp", UriKind.RelativeOrAbsolute));
            pushButton_PLACEREVERSE.LargeImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "PlaceReverseSim32.ico", UriKind.RelativeOrAbsolute));

            //Panel
            RibbonPanel ribbonPanelEdit = application.CreateRibbonPanel(tabName, panelNameEdit);

            //push button REGENERATE
            PushButtonData pushButtondat_REGENERATE = new PushButtonData("Regenerate", TS.Properties.Resources.REGENERATE_SIMULATION, RevitApp.m_assemblyPath, "AtRevitCommands.RegenerateDialog");
            PushButton pushButton_REGENERATE = ribbonPanelEdit.AddItem(pushButtondat_REGENERATE) as PushButton;
            pushButton_REGENERATE.ToolTip = TS.Properties.Resources.REGENERATE_HELP;
            pushButton_REGENERATE.LargeImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "Regenerate32.ico", UriKind.RelativeOrAbsolute));

            //Panel
            RibbonPanel ribbonPanelReport = application.CreateRibbonPanel(tabName, panelNameReport);

            //push button INSERT PROFILE
            PushButtonData pushButtondat_INSERTPROFILE = new PushButtonData("InsertProfile", TS.Properties.Resources.INSERT_PROFILE, RevitApp.m_assemblyPath, "AtRevitCommands.InsertProfile");
            PushButton pushButton_INSERTPROFILE = ribbonPanelReport.AddItem(pushButtondat_INSERTPROFILE) as PushButton;
            pushButton_INSERTPROFILE.ToolTip = TS.Properties.Resources.INSERT_PROFILE_HELP;
            pushButton_INSERTPROFILE.ToolTipImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "PlaproTooltip.bmp", UriKind.RelativeOrAbsolute));
            pushButton_INSERTPROFILE.LargeImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "InsertProfile32.ico", UriKind.RelativeOrAbsolute));

            //Panel
            RibbonPanel ribbonPanelHelp = application.CreateRibbonPanel(tabName, panelNameHelp);

            //push button HELP
            PushButtonData pushButtondat_HELP = new PushButtonData("Help", TS.Properties.Resources.HELP, RevitApp.m_assemblyPath, "AtRevitCommands.Help");
            PushButton pushButton_HELP = ribbonPanelHelp.AddItem(pushButtondat_HELP) as PushButton;
            pushButton_HELP.ToolTip = TS.Properties.Resources.HELP_HELP;
            pushButton_HELP.LargeImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "Help32.ico", UriKind.RelativeOrAbsolute));

            //push button TS ONLINE
            PushButtonData pushButtondat_TSONLINE = new PushButtonData("TsOnline", TS.Properties.Resources.EVVAVIO_ONLINE, RevitApp.m_assemblyPath, "AtRevitCommands.TsOnline");
            PushButton pushButton_TSONLINE = ribbonPanelHelp.AddItem(pushButtondat_TSONLINE) as PushButton;
            pushButton_TSONLINE.ToolTip = TS.Properties.Resources.EVVAVIO_ONLINE_HELP;
            pushButton_TSONLINE.LargeImage = new BitmapImage(new Uri(RevitApp.m_imagePath + "Evvavio32.png", UriKind.RelativeOrAbsolute));
        }
    }
}
