using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace AtRevitCommands
{
	/// <summary>
	/// Manual transaction mode means the command has to open its own transactions.
	/// </summary>
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class PathFollowForward : IExternalCommand
	{
		public PathFollowForward()
		{
		}

		/// <summary>
		/// The current vehicle drives forwards along the path the user picks, its front axle on the path, within the
		/// settings' steering lock and articulation limit; its swept path is drawn as one group.
		/// </summary>
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return CPathFollow.Execute(commandData, ref message, false);
		}
	}
}
