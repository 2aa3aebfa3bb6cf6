using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace AtRevitCommands
{
	/// <summary>
	/// Declared the same way as PathFollowForward, with manual transactions.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	[Regeneration((RegenerationOption)0)]
	public class PathFollowReverse : IExternalCommand
	{
		public PathFollowReverse()
		{
		}
	}
}
