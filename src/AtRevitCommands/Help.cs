using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace AtRevitCommands
{
	/// <summary>
	/// Uses manual transaction mode like the other public commands.
	/// </summary>
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class Help : IExternalCommand
	{
		public Help()
		{
		}

		/// <summary>
		/// Opens the help file at its first page.
		/// </summary>
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			WPF.HelpProvider.ShowHelp();
			return Result.Succeeded;
		}
	}
}
