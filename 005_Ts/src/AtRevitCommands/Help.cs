using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace AtRevitCommands
{
	/// <summary>
	/// Uses manual transaction mode like the other public commands.
	/// </summary>
	[Regeneration((RegenerationOption)0)]
	[Transaction(TransactionMode.Manual)]
	public class Help : IExternalCommand
	{
		public Help()
		{
		}
	}
}
