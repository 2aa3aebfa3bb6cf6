using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Ts;

namespace AtRevitCommands
{
    /// <summary>
    /// Shows the settings dialog, modeless; while it is open the command brings it to the front.
    /// RevitRibbon.OnShutdown closes it.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    public class Settings : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // If initialisation returns Failed, the command fails before the dialog is shown.
            if (CCommandInit.RunInit(commandData.Application) == Result.Failed)
            {
                return Result.Failed;
            }

            if (WPF.SettingsDialog.Instance == null)
            {
                WPF.SettingsDialog.GetInstance();
                WPF.SettingsDialog.Instance.Show();
            }
            else
            {
                WPF.SettingsDialog.Instance.Activate();
            }
            return Result.Succeeded;
        }
    }
}
