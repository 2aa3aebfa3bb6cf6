using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AtRevitGuiWrapper;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace AtRevitCommands
{
	/// <summary>
	/// Plain class that does not implement IExternalCommand.
	/// </summary>
	public class CInsertProfile
	{
		public CInsertProfile()
		{
		}

		/// <summary>
		/// Draws the plan profile of the current vehicle (with useCurrentVehicle false, of the vehicle the user chooses
		/// in the vehicle library first) into the active view at the point the user picks, facing along x with the
		/// front pivot on the point: its body, axle and tyre outlines, its connectors and its name, as one group drawn
		/// in one transaction.
		/// </summary>
		public unsafe void Execute(bool useCurrentVehicle)
		{
			if (!useCurrentVehicle)
			{
				ChooseVehicle();
			}
			CAtRevitDoc* activeDoc = CAtRevitApp.getInstance()->getActiveDoc();
			Document doc = (Document)GCHandle.FromIntPtr((IntPtr)(*(int*)activeDoc)).Target;
			XYZ point = new UIDocument(doc).Selection.PickPoint("Pick the point for the vehicle profile");
			string name = new CSelectedVehicleRef().CurrentVehicle();
			Ts.Vehicle.CAsm* vehicle = Module1.LoadCurrentVehicle();
			CGrElementBlock* profile = Module1.GenerateDocumentProfile(vehicle, name, point.X, point.Y);
			Module1.ReleaseVehicle(vehicle);
			var elements = new List<IntPtr>();
			int* members = (int*)((byte*)profile + 176);
			for (int item = members[0]; item != members[1]; item += 4)
			{
				elements.Add((IntPtr)(*(int*)item));
			}
			CPathFollow.DrawGroup(doc, elements, "Vehicle profile", group => group.Name = "Vehicle profile");
			Module1.ReleaseGrElement((CGrElement*)profile);
		}

		/// <summary>The vehicle library's dialog, modal: the vehicle chosen there is the current vehicle after it.</summary>
		private static void ChooseVehicle()
		{
			WPF.VehicleDialog.GetInstance();
			WPF.VehicleDialog.Instance.ShowDialog();
		}
	}
}
