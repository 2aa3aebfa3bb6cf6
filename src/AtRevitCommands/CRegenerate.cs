using System;
using System.Collections.Generic;
using System.Linq;
using AtRevitGuiWrapper;
using Autodesk.Revit.DB;

namespace AtRevitCommands
{
	/// <summary>
	/// Plain class that does not implement IExternalCommand.
	/// </summary>
	public class CRegenerate
	{
		public CRegenerate()
		{
		}

		/// <summary>
		/// Runs each simulation of the document again on its path and replaces its group: every simulation, or (with
		/// changedPaths) those that follow one of the changed path elements. The settings and the vehicle are the
		/// ones each simulation used (a stored vehicle other than the demo vehicle runs as the demo vehicle), or the
		/// current ones where "use current settings" and "use current vehicle" say so. A simulation that cannot run
		/// again stops the regeneration with its error.
		/// </summary>
		public unsafe void Regenerate(Document doc, ICollection<ElementId> changedPaths)
		{
			bool useCurrentSettings, useCurrentVehicle;
			double steeringLock, articulation;
			using (CSettingsRef settings = new CSettingsRef())
			{
				useCurrentSettings = settings.UseCurrentSettings();
				useCurrentVehicle = settings.UseCurrentVehicle();
				steeringLock = settings.ROSteeringLockAngle();
				articulation = settings.ROArticulatingAngle();
			}
			CSelectedVehicleRef selectedVehicle = new CSelectedVehicleRef();
			List<Element> groups = new FilteredElementCollector(doc).OfClass(typeof(Group)).ToList();
			foreach (Element group in groups)
			{
				CPathFollow.SimulationData data = CPathFollow.SimulationData.Read(group);
				if (data == null || (changedPaths != null && !data.Path.Any(changedPaths.Contains)))
				{
					continue;
				}
				if (useCurrentSettings)
				{
					data.SteeringLock = steeringLock;
					data.Articulation = articulation;
				}
				if (useCurrentVehicle)
				{
					data.Vehicle = selectedVehicle.CurrentVehicle();
					data.Library = selectedVehicle.CurrentLibrary();
				}
				else if (data.Vehicle != "VEHICLE" || data.Library != "DEMO")
				{
					// The demo runs only its own vehicle, whatever vehicle the document stored.
					data.Vehicle = "VEHICLE";
					data.Library = "DEMO";
				}
				Ts.Engine.CAssembly* vehicle = CPathFollow.LibraryVehicle(data.Vehicle, data.Library);
				if (vehicle == null)
				{
					throw new InvalidOperationException("The vehicle " + data.Vehicle + " is not in the vehicle library.");
				}
				string message = "";
				if (CPathFollow.Simulate(doc, vehicle, data, group, ref message) != Autodesk.Revit.UI.Result.Succeeded)
				{
					throw new InvalidOperationException(message);
				}
			}
		}
	}
}
