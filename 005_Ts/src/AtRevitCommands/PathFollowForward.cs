using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace AtRevitCommands
{
	/// <summary>
	/// Manual transaction mode means the command has to open its own transactions.
	/// </summary>
	[Regeneration((RegenerationOption)0)]
	[Transaction(TransactionMode.Manual)]
	public class PathFollowForward : IExternalCommand
	{
		public PathFollowForward()
		{
		}
	}
}
