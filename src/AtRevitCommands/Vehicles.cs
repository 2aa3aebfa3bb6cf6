using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Ts;

namespace AtRevitCommands
{
    /// <summary>
    /// Opens the vehicle library dialog. It stays open beside the host (Show, not ShowDialog), so OnShutdown
    /// can still close it through VehicleDialog.Instance.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    public class Vehicles : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The dialog reads the active document's unit, so the application is initialised first.
            if (CCommandInit.RunInit(commandData.Application) == Result.Failed)
            {
                return Result.Failed;
            }

            // GetInstance must run first so that Instance is set before Show is called on it.
            WPF.VehicleDialog.GetInstance();
            WPF.VehicleDialog.Instance.Show();
            return Result.Succeeded;
        }
    }
}
