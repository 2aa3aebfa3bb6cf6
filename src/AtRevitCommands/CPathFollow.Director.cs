using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace AtRevitCommands
{
	public unsafe partial class CPathFollow
	{
		private const string PathPrompt = "Select the path: detail lines and arcs, end to end";

		/// <summary>
		/// The reverse command as its director runs it: the platform runs the director (CreatePathFollowReverse) as
		/// its command while the path is picked and the run is drawn; disposed, the director hands the command manager
		/// its number back.
		/// </summary>
		internal static Result RunDirected(UIDocument uiDoc, Ts.Engine.CAssembly* vehicle, SimulationData data, ref string message)
		{
			CDirectorPathFollowReverse* director = Module1.CreatePathFollowReverse();
			CTsRevitCommandPlatform* platform = (CTsRevitCommandPlatform*)Module1.GetCommandPlatform();
			*(int*)((byte*)platform + 20) = (int)director;
			// The host's platform's run step: the host itself runs the command, so it has nothing to do.
			Module1.RunPlatformCommand(platform, (CTsDirectorBase*)director);
			try
			{
				return Run(uiDoc, vehicle, data, ref message);
			}
			finally
			{
				*(int*)((byte*)platform + 20) = 0;
				Module1.DisposeDirectorBase((CTsDirectorBase*)director);
				Module1.delete(director);
			}
		}

		/// <summary>The director's pick of the path: an event with its pick prompt, whose handler asks the user.</summary>
		private static IList<Reference> PickEvent(UIDocument uiDoc)
		{
			CTsEvent* pick = (CTsEvent*)Module1.@new(408);
			std.StdString* prompt = Module1.NewStdString(PathPrompt);
			Module1.SetEventPickPrompt(pick, prompt);
			Module1.DeleteStdString(prompt);
			IList<Reference> picks = null;
			TsEventFunction pickPath = e =>
			{
				picks = uiDoc.Selection.PickObjects(ObjectType.Element, new string((char*)*(int*)((byte*)e + 144)));
				return 0;
			};
			*(int*)((byte*)pick + 312) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(pickPath));
			Module1.MarkEventStateActive(pick);
			Module1.ProcessEvent(pick);
			Module1.DestroyTsEvent(pick);
			AtlStringData.Release((char*)*(int*)((byte*)pick + 144));
			Module1.delete(pick);
			return picks;
		}
	}
}
