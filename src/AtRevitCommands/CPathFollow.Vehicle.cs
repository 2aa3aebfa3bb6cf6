using AtRevitGuiWrapper;
using Autodesk.Revit.UI;
using Ts;

namespace AtRevitCommands
{
	public unsafe partial class CPathFollow
	{
		/// <summary>
		/// A path command, as the other commands start: the native application first, then the current vehicle and
		/// the settings' steering lock and articulation limit for the run.
		/// </summary>
		internal static Result Execute(ExternalCommandData commandData, ref string message, bool reverse)
		{
			if (CCommandInit.RunInit(commandData.Application) == Result.Failed)
			{
				return Result.Failed;
			}
			CSettingsRef settings = new CSettingsRef();
			CSelectedVehicleRef selectedVehicle = new CSelectedVehicleRef();
			SimulationData data = new SimulationData
			{
				Reverse = reverse,
				Vehicle = selectedVehicle.CurrentVehicle(),
				Library = selectedVehicle.CurrentLibrary(),
				SteeringLock = settings.ROSteeringLockAngle(),
				Articulation = settings.ROArticulatingAngle(),
			};
			Ts.Engine.CAssembly* vehicle = LibraryVehicle(data.Vehicle, data.Library);
			if (vehicle == null)
			{
				message = "The current vehicle is not in the vehicle library.";
				return Result.Failed;
			}
			return reverse ? RunDirected(commandData.Application.ActiveUIDocument, vehicle, data, ref message) : Run(commandData.Application.ActiveUIDocument, vehicle, data, ref message);
		}

		/// <summary>
		/// The library's vehicle of that name read into a new assembly (its details and units), through the vehicle
		/// view's presenter; null when the library lacks it.
		/// </summary>
		internal static Ts.Engine.CAssembly* LibraryVehicle(string name, string libraryName)
		{
			CAtRevitGuiViewRef view = new CAtRevitGuiViewRef();
			std.StdString* vehicle = Module1.NewStdString(name);
			std.StdString* library = Module1.NewStdString(libraryName);
			Ts.Engine.CAssembly* assembly = (Ts.Engine.CAssembly*)Module1.@new(48);
			bool found = Module1.ReadPresenterVehicle((CAtRevitGuiPresenter*)*(int*)((byte*)view.NativeView + 4), vehicle, library, assembly);
			Module1.DeleteStdString(vehicle);
			Module1.DeleteStdString(library);
			view.Dispose();
			if (!found)
			{
				Module1.delete(assembly);
				return null;
			}
			return assembly;
		}
	}
}

namespace AtRevitGuiWrapper
{
	public unsafe partial class CAtRevitGuiViewRef
	{
		internal AtRevitGuiNative.CAtRevitGuiView* NativeView => m_pView;
	}
}
