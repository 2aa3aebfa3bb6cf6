/*
 * Runs as a host external command that opens the address HelpProvider gives for the OnlineUrl
 * setting, without reading the command data or any document.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using WPF;

namespace AtRevitCommands
{
    /// <summary>
    /// Opens the online page (the setting OnlineUrl).
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    public class TsOnline : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HelpProvider.Open(HelpProvider.Address("OnlineUrl"));
            // Succeeded is returned unless Open throws.
            return Result.Succeeded;
        }
    }
}
