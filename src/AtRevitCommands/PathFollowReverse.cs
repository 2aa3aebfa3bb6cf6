using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace AtRevitCommands
{
	/// <summary>
	/// Declared the same way as PathFollowForward, with manual transactions.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public class PathFollowReverse : IExternalCommand
	{
		public PathFollowReverse()
		{
		}

		/// <summary>
		/// The current vehicle reverses along the path the user picks, the rear of the vehicle led along it, within
		/// the settings' steering lock and articulation limit; its swept path is drawn as one group.
		/// </summary>
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return CPathFollow.Execute(commandData, ref message, true);
		}
	}
}
